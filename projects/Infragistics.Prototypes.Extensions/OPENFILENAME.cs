/*
 * Managed copy of the Win32 OPENFILENAME structure for the common file dialogs. CharSet.Auto with
 * LPTStr marshals every string as Unicode on current Windows, and sequential layout keeps the
 * native field order.
 */
using System;
using System.Runtime.InteropServices;

namespace Infragistics.Prototypes.Extensions
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct OPENFILENAME
    {
        /// <summary>
        /// Win32 requires this to hold the structure's size, for example from Marshal.SizeOf,
        /// before the call.
        /// </summary>
        public int lStructSize;
        public IntPtr hwndOwner;
        public int hInstance;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpstrFilter;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpstrCustomFilter;

        public int nMaxCustFilter;
        public int nFilterIndex;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpstrFile;

        /// <summary>
        /// Size of the lpstrFile buffer in characters.
        /// </summary>
        public int nMaxFile;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpstrFileTitle;

        public int nMaxFileTitle;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpstrInitialDir;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpstrTitle;

        public int Flags;
        public short nFileOffset;
        public short nFileExtension;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpstrDefExt;

        public int lCustData;

        /// <summary>
        /// Hook delegate marshalled as a native function pointer.
        /// </summary>
        public NativeMethods.OpenFileNameHookCallback lpfnHook;

        [MarshalAs(UnmanagedType.LPTStr)]
        public string lpTemplateName;

        public int pvReserved;
        public int dwReserved;
        public int FlagsEx;
    }
}
