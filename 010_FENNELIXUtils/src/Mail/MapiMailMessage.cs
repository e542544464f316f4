using System;
using System.Runtime.InteropServices;
using System.Net.Mail;
using System.Collections.Generic;
using System.Collections;

namespace FENNELIX.Utils.Mail
{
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
		/// Without a display name the address goes into Name and Address is left unset. With a
		/// display name, both fields are filled.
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
			// The RecipientType enum value is passed through as the numeric MAPI recipient class.
			interopRecipient.RecipientClass = (int)RecipientType;
			return interopRecipient;
		}
	}

	/// <summary>
	/// Provides a strongly-typed collection of recipient instances for a MAPI mail message.
	/// </summary>
	public class RecipientCollection : System.Collections.CollectionBase
	{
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
			/// Builds one contiguous unmanaged block holding Count structs in collection order. For
			/// example, 3 recipients of N bytes each use a 3*N byte block.
			/// </summary>
			public InteropRecipientCollection(RecipientCollection outer) {
				_count = outer.Count;
				// An empty collection allocates nothing and exposes a zero handle. Dispose then
				// has nothing to free.
				if (_count == 0) {
					_handle = IntPtr.Zero;
					return;
				}
				int interopRecipientSize = Marshal.SizeOf(typeof(MapiMailMessage.MAPIHelperInterop.MapiRecipDesc));

				_handle = Marshal.AllocHGlobal(_count * interopRecipientSize);
				long ptr = _handle.ToInt64();
				foreach (Recipient r in outer) {
					MapiMailMessage.MAPIHelperInterop.MapiRecipDesc interopRecipient = r.GetInteropRepresentation();
					// fDeleteOld is false because the block is freshly allocated and holds no
					// earlier structures to free.
					Marshal.StructureToPtr(interopRecipient, (IntPtr)ptr, false);
					ptr += interopRecipientSize;
				}
			}

			public IntPtr Handle {
				get { return _handle; }
			}

			#region IDisposable Members

			/// <summary>
			/// Each struct is destroyed before the block is freed, so the strings marshalled into
			/// it are released too. This is a struct, so copies share one block. Only the disposed
			/// copy gets its handle reset; a second Dispose on that copy does nothing.
			/// </summary>
			public void Dispose() {
				if (_handle != IntPtr.Zero) {
					Type t = typeof(MapiMailMessage.MAPIHelperInterop.MapiRecipDesc);
					int interopAttachSize = Marshal.SizeOf(t);
					long ptr = _handle.ToInt64();
					for (int i = 0; i < _count; i++) {
						Marshal.DestroyStructure((IntPtr)ptr, t);
						ptr += interopAttachSize;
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
