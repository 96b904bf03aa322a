using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace SearchLibrary.Common
{
	/// <summary>
	/// Icons from the Windows shell.
	/// </summary>
	public class FileIcon
	{
		private const uint SHGFI_ICON=0x100;
		private const uint SHGFI_SMALLICON=0x1;
		
		[DllImport("shell32.dll")]
		private static extern uint ExtractIconEx(string file, int index, IntPtr[] largeIcons, IntPtr[] smallIcons, uint icons);
		
		[DllImport("shell32.dll")]
		private static extern IntPtr SHGetFileInfo(string path, uint attributes, ref SHFILEINFO info, uint size, uint flags);
		
		/// <summary>
		/// The small icon at that index in the file, or null.
		/// </summary>
		public static Icon getIconFromFile(string file, uint index)
		{
			IntPtr[] smallIcons=new IntPtr[1];
			if (ExtractIconEx(file, (int)index, null, smallIcons, 1)==0 || smallIcons[0]==IntPtr.Zero)
			{
				return null;
			}
			return Icon.FromHandle(smallIcons[0]);
		}
		
		/// <summary>
		/// The shell's small icon for the file, or null.
		/// </summary>
		public static Icon getSmallIcon(string file)
		{
			SHFILEINFO info=new SHFILEINFO();
			SHGetFileInfo(file, 0, ref info, (uint)Marshal.SizeOf(info), SHGFI_ICON | SHGFI_SMALLICON);
			if (info.hIcon==IntPtr.Zero)
			{
				return null;
			}
			return Icon.FromHandle(info.hIcon);
		}
	}
}
