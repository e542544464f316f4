/*
 * Sends a mail to the default mail client through Simple MAPI. Just before MAPISendMail, Subject,
 * Body, Recipients and Files are copied into unmanaged memory. Recipients go into an
 * InteropRecipientCollection, and files into a MapiFileDesc array built by AllocFiles. ShowDialog
 * frees both buffers after the call, even when it throws. Recipient turns one address into a
 * MapiRecipDesc, and RecipientCollection holds Recipients and builds their unmanaged array.
 */
using System;
using System.Runtime.InteropServices;
using System.Net.Mail;
using System.Collections.Generic;
using System.Collections;

namespace FENNELIX.Utils.Mail
{
	/// <summary>
	/// A mail message handed to the mail client through Simple MAPI (MAPISendMail), which shows
	/// it in the client's compose window.
	/// </summary>
	public class MapiMailMessage
	{
		/// <summary>
		/// The MAPI recipient classes.
		/// </summary>
		public enum RecipientType : int
		{
			/// <summary>
			/// These values are written as RecipientClass into each MapiRecipDesc.
			/// </summary>
			To = 1,
			CC = 2,
			BCC = 3
		}

		private const int MAPI_LOGON_UI = 0x1;
		private const int MAPI_DIALOG = 0x8;
		/// <summary>
		/// ShowDialog treats this MAPISendMail result as a user cancel, not an error.
		/// </summary>
		private const int MAPI_USER_ABORT = 1;

		public MapiMailMessage(string subject, string body) {
			Subject = subject;
			Body = body;
			Recipients = new RecipientCollection();
			Files = new List<string>();
		}

		public string Subject { get; set; }
		public string Body { get; set; }
		public RecipientCollection Recipients { get; private set; }
		public List<string> Files { get; private set; }

		/// <summary>
		/// Hands the message to the mail client, which shows it for editing and sending. A user
		/// who cancels is no error; any other MAPI error is thrown.
		/// </summary>
		public void ShowDialog() {
			MAPIHelperInterop.MapiMessage message = new MAPIHelperInterop.MapiMessage();
			message.Subject = Subject;
			message.NoteText = Body;
			// The recipient buffer must stay allocated during MAPISendMail. The using block frees
			// it only after the call returns or throws.
			using (RecipientCollection.InteropRecipientCollection recipients = Recipients.GetInteropRepresentation()) {
				message.RecipientCount = Recipients.Count;
				message.Recipients = recipients.Handle;
				message.FileCount = Files.Count;
				// With no files this is IntPtr.Zero and FileCount is 0.
				message.Files = AllocFiles();
				try {
					// The flags combine MAPI_DIALOG and MAPI_LOGON_UI, and no session or parent
					// window handle is passed.
					int error = MAPIHelperInterop.MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_DIALOG | MAPI_LOGON_UI, 0);
					if (error != 0 && error != MAPI_USER_ABORT)
						throw new ApplicationException("MAPISendMail failed with error " + error);
				}
				finally {
					FreeFiles(message.Files);
				}
			}
		}

		/// <summary>
		/// The descriptors are laid out back to back in one block. With 3 files and descriptor size
		/// s, the block holds 3*s bytes and file i starts at handle + i*s. StructureToPtr allocates
		/// unmanaged copies of Path and Name, which FreeFiles releases.
		/// </summary>
		private IntPtr AllocFiles() {
			if (Files.Count == 0)
				return IntPtr.Zero;
			int size = Marshal.SizeOf(typeof(MAPIHelperInterop.MapiFileDesc));
			IntPtr handle = Marshal.AllocHGlobal(Files.Count * size);
			for (int i = 0; i < Files.Count; i++) {
				MAPIHelperInterop.MapiFileDesc file = new MAPIHelperInterop.MapiFileDesc();
				file.Position = -1;
				file.Path = Files[i];
				// The attachment name is the file name without its directory.
				file.Name = System.IO.Path.GetFileName(Files[i]);
				Marshal.StructureToPtr(file, (IntPtr)(handle.ToInt64() + i * size), false);
			}
			return handle;
		}

		/// <summary>
		/// It walks Files.Count entries, so Files must not change between AllocFiles and this call.
		/// DestroyStructure frees each entry's strings before the block itself is released.
		/// </summary>
		private void FreeFiles(IntPtr handle) {
			if (handle == IntPtr.Zero)
				return;
			int size = Marshal.SizeOf(typeof(MAPIHelperInterop.MapiFileDesc));
			for (int i = 0; i < Files.Count; i++)
				Marshal.DestroyStructure((IntPtr)(handle.ToInt64() + i * size), typeof(MAPIHelperInterop.MapiFileDesc));
			Marshal.FreeHGlobal(handle);
		}

		/// <summary>
		/// The Simple MAPI structures and the call that sends a message.
		/// </summary>
		internal class MAPIHelperInterop
		{
			/// <summary>
			/// It is a class rather than a struct, so MAPISendMail receives it by reference. Its
			/// field order must match the native layout.
			/// </summary>
			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
			public class MapiMessage
			{
				public int Reserved;
				public string Subject;
				public string NoteText;
				public string MessageType;
				public string DateReceived;
				public string ConversationID;
				public int Flags;
				public IntPtr Originator;
				public int RecipientCount;
				public IntPtr Recipients;
				public int FileCount;
				public IntPtr Files;
			}

			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
			public struct MapiRecipDesc
			{
				public int Reserved;
				public int RecipientClass;
				public string Name;
				public string Address;
				public int eIDSize;
				public IntPtr EntryID;
			}

			[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
			public struct MapiFileDesc
			{
				public int Reserved;
				public int Flags;
				public int Position;
				public string Path;
				public string Name;
				public IntPtr Type;
			}

			/// <summary>
			/// Strings are marshalled as ANSI, matching the Ansi structures above.
			/// </summary>
			[DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
			public static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);
		}
	}

	/// <summary>
	/// Represents a recipient within a MAPI mail message.
	/// </summary>
	public class Recipient
	{
		public string Address;
		public string DisplayName;
		public MapiMailMessage.RecipientType RecipientType = MapiMailMessage.RecipientType.To;

		public Recipient(string address) {
			Address = address;
		}

		public Recipient(string address, string displayName) {
			Address = address;
			DisplayName = displayName;
		}

		public Recipient(string address, MapiMailMessage.RecipientType recipientType) {
			Address = address;
			RecipientType = recipientType;
		}

		public Recipient(string address, string displayName, MapiMailMessage.RecipientType recipientType) {
			Address = address;
			DisplayName = displayName;
			RecipientType = recipientType;
		}

		/// <summary>
		/// Without a display name, the address goes into Name and Address stays null. With one,
		/// Name holds the display name and Address holds the address.
		/// </summary>
		internal MapiMailMessage.MAPIHelperInterop.MapiRecipDesc GetInteropRepresentation() {
			MapiMailMessage.MAPIHelperInterop.MapiRecipDesc interopRecipient = new MapiMailMessage.MAPIHelperInterop.MapiRecipDesc();
			if (DisplayName == null) {
				interopRecipient.Name = Address;
			}
			else {
				interopRecipient.Name = DisplayName;
				interopRecipient.Address = Address;
			}
			interopRecipient.RecipientClass = (int)RecipientType;
			return interopRecipient;
		}
	}

	/// <summary>
	/// Provides a strongly-typed collection of recipient instances for a MAPI mail message.
	/// </summary>
	public class RecipientCollection : System.Collections.CollectionBase
	{
		/// <summary>
		/// Only Recipient values enter through these overloads, and the indexer casts each element
		/// back to Recipient.
		/// </summary>
		public void Add(Recipient value) {
			this.List.Add(value);
		}

		public void Add(string address) {
			this.Add(new Recipient(address));
		}

		public void Add(string address, string displayName) {
			this.Add(new Recipient(address, displayName));
		}

		public void Add(string address, MapiMailMessage.RecipientType recipientType) {
			this.Add(new Recipient(address, recipientType));
		}

		public void Add(string address, string displayName, MapiMailMessage.RecipientType recipientType) {
			this.Add(new Recipient(address, displayName, recipientType));
		}

		public Recipient this [int index] {
			get {
				return (Recipient)this.List[index];
			}
		}

		/// <summary>
		/// Encapsulates an unmanaged array of MapiRecipDesc structures. Call Dispose to free memory.
		/// </summary>
		internal InteropRecipientCollection GetInteropRepresentation() {
			return new InteropRecipientCollection(this);
		}

		/// <summary>
		/// Represents unmanaged memory that must be disposed.
		/// </summary>
		internal struct InteropRecipientCollection : IDisposable
		{
			IntPtr _handle;
			int _count;

			/// <summary>
			/// An empty collection allocates nothing and leaves Handle at IntPtr.Zero, which
			/// Dispose skips. Otherwise each recipient is marshalled into consecutive slots of one
			/// block, so 2 recipients take 2 * size bytes.
			/// </summary>
			public InteropRecipientCollection(RecipientCollection outer) {
				_count = outer.Count;
				if (_count == 0) {
					_handle = IntPtr.Zero;
					return;
				}
				int interopRecipientSize = Marshal.SizeOf(typeof(MapiMailMessage.MAPIHelperInterop.MapiRecipDesc));

				_handle = Marshal.AllocHGlobal(_count * interopRecipientSize);
				long ptr = _handle.ToInt64();
				foreach (Recipient r in outer) {
					MapiMailMessage.MAPIHelperInterop.MapiRecipDesc interopRecipient = r.GetInteropRepresentation();
					Marshal.StructureToPtr(interopRecipient, (IntPtr)ptr, false);
					ptr += interopRecipientSize;
				}
			}

			public IntPtr Handle {
				get { return _handle; }
			}

			#region IDisposable Members

			/// <summary>
			/// DestroyStructure frees the strings StructureToPtr allocated for each entry, then the
			/// block is freed. Resetting handle and count makes a repeated Dispose on this struct
			/// copy do nothing.
			/// </summary>
			public void Dispose() {
				if (_handle != IntPtr.Zero) {
					Type t = typeof(MapiMailMessage.MAPIHelperInterop.MapiRecipDesc);
					int interopRecipientSize = Marshal.SizeOf(t);
					long ptr = _handle.ToInt64();
					for (int i = 0; i < _count; i++) {
						Marshal.DestroyStructure((IntPtr)ptr, t);
						ptr += interopRecipientSize;
					}
					Marshal.FreeHGlobal(_handle);
					_handle = IntPtr.Zero;
					_count = 0;
				}
			}

			#endregion
		}
	}
}
