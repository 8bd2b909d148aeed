/*
 * Managed copy of the Win32 BROWSEINFO structure; sequential layout keeps the native field order,
 * and both strings marshal as ANSI.
 */
using System;
using System.Runtime.InteropServices;

namespace Infragistics.Prototypes.Extensions
{
    [StructLayout(LayoutKind.Sequential)]
    public struct BROWSEINFO
    {
        public IntPtr hwndOwner;
        public IntPtr pidlRoot;
        [MarshalAs(UnmanagedType.LPStr)]
        public String pszDisplayName;
        [MarshalAs(UnmanagedType.LPStr)]
        public String lpszTitle;
        public uint ulFlags;
        /// <summary>
        /// Marshalled as a native function pointer.
        /// </summary>
        public NativeMethods.BrowseFolderCallback lpfn;
        public IntPtr lParam;
        public int iImage;
    }
}
