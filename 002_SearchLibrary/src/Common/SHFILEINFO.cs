/*
 * Sequential layout with inline strings fixed at 260 and 80 characters mirrors the Windows shell's
 * SHFILEINFO structure, so it can be marshaled to native calls.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SearchLibrary.Common
{
	[StructLayout(LayoutKind.Sequential)]
		public struct SHFILEINFO
		{
		public IntPtr hIcon;
		public int iIcon;
		public uint dwAttributes;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string szTypeName;
	};
}
