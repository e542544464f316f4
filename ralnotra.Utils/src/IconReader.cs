/*
 * Obtains shell icons through SHGetFileInfo, either for a file name or for a generic folder,
 * choosing small or large size and optional link or open-state flags. Each getter returns a
 * managed copy of the icon and destroys the native handle.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace ralnotra.Utils
{
    public class IconReader
    {
        public enum FolderType
        {
            Open = 0,
            Closed = 1
        }

        public enum IconSize
        {
            Large = 0,
            Small = 1
        }

        /// <summary>
        /// The name is passed with a normal-file attribute and the use-file-attributes flag; the
        /// returned Icon belongs to the caller, who should dispose it.
        /// </summary>
        public static Icon GetFileIcon(string name, IconSize size, bool linkOverlay)
        {
            Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();
            uint flags = NativeConstants.SHGFI_ICON | NativeConstants.SHGFI_USEFILEATTRIBUTES;

            if (linkOverlay)
                flags += NativeConstants.SHGFI_LINKOVERLAY;

            /* Check the size specified for return. */
            if (IconReader.IconSize.Small == size)
                flags += NativeConstants.SHGFI_SMALLICON;
            else flags += NativeConstants.SHGFI_LARGEICON;

            Shell32.SHGetFileInfo(name,
            NativeConstants.FILE_ATTRIBUTE_NORMAL,
                ref shfi,
                (uint)Marshal.SizeOf(shfi),
                flags);

            // Copy (clone) the returned icon to a new object, thus allowing us to clean-up properly
            Icon icon = (Icon)System.Drawing.Icon.FromHandle(shfi.hIcon).Clone();
            User32.DestroyIcon(shfi.hIcon);     // Cleanup
            return icon;
        }

        public static Icon GetFolderIcon(IconSize size, FolderType folderType)
        {
            uint flags = NativeConstants.SHGFI_ICON | NativeConstants.SHGFI_USEFILEATTRIBUTES;

            // Open adds the open-state flag; Closed adds nothing, so the closed folder icon is the
            // shell default.
            if (FolderType.Open == folderType)
            {
                flags += NativeConstants.SHGFI_OPENICON;
            }

            if (IconReader.IconSize.Small == size)
                flags += NativeConstants.SHGFI_SMALLICON;
            else flags += NativeConstants.SHGFI_LARGEICON;


            // Get the folder icon
            Shell32.SHFILEINFO shfi = new Shell32.SHFILEINFO();
            // A null name with the directory attribute asks for the generic folder icon rather
            // than that of a real path.
            Shell32.SHGetFileInfo(null,
                NativeConstants.FILE_ATTRIBUTE_DIRECTORY,
                ref shfi,
                (uint)Marshal.SizeOf(shfi),
                flags);


            System.Drawing.Icon.FromHandle(shfi.hIcon);	// Load the icon from an HICON handle
            Icon icon = (Icon)System.Drawing.Icon.FromHandle(shfi.hIcon).Clone();
            User32.DestroyIcon(shfi.hIcon);     // Cleanup
            return icon;
        }
    }

    public class User32
    {
        /// <summary>
        /// Frees a native icon handle; both getters call it once per lookup, after cloning.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "DestroyIcon")]
        public static extern int DestroyIcon(IntPtr hIcon);
    }
}
