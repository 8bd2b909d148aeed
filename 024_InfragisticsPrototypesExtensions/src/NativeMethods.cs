using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Diagnostics;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Defines an interface to a number of native methods
    /// </summary>
    public static class NativeMethods
    {
        /// <summary>
        /// The length is in bytes. Both pointers must cover that many bytes, and overlapping ranges
        /// are allowed.
        /// </summary>
        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
        public static extern void CopyMemory(IntPtr destination, IntPtr source, Int32 length);
        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern IntPtr ShellExecute(IntPtr hwnd, String lpOperation, String lpFile, String lpParameters, String lpDirectory, ShowCommand nShowCmd);

		[DllImport("advapi32.dll", CharSet = CharSet.Unicode)]
        public static extern int RegOpenKeyEx(UIntPtr hKey, string subKey, int ulOptions, int samDesired, out UIntPtr hkResult);

        [DllImport("advapi32.dll", EntryPoint = "RegQueryValueExW", SetLastError = true, CharSet = CharSet.Unicode)]
        public static extern int RegQueryValueEx(UIntPtr hKey, string lpValueName, int lpReserved, out uint lpType, StringBuilder lpData, ref uint lpcbData);

        [DllImport("advapi32.dll")]
        public static extern int RegCloseKey(UIntPtr hKey);

        /// <summary>
        /// Returns null when the key cannot be opened or the value cannot be read. The buffer holds
        /// 1024 characters.
        /// </summary>
        public static string ReadRegKey(UIntPtr rootKey, string keyPath, string valueName)
        {
            UIntPtr openedRootKey;
            if (RegOpenKeyEx(rootKey, keyPath, 0, NativeConstants.KeyRead, out openedRootKey) == 0)
            {
                uint bufferSize = 1024;
                uint keyType;

                string result = null;
                StringBuilder sb = new StringBuilder((int)bufferSize);
                // The size argument is in bytes, but the builder was sized in characters; a value
                // longer than that byte count fails and returns null.
                if (RegQueryValueEx(openedRootKey, valueName, 0, out keyType, sb, ref bufferSize) == 0)
                {
                    result = sb.ToString();
                }

                // The key is closed on both success and failure of the query, so the handle is not
                // leaked.
                RegCloseKey(openedRootKey);
                return result;
            }

            return null;
        }

        /// <summary>
        /// Gets the bounding rectangle of the specified window. The dimensions are given in screen coordinates that are relative to the upper-left corner of the screen.
        /// </summary>
        /// <param name="hWnd">Handle to the window.</param>
        /// <param name="lpRect">Receives the coordinates of the bounding rectangle.</param>
        /// <returns>
        /// If the function succeeds, the return value is true. 
        /// If the function fails, the return value is false. To get extended error information, call GetLastError.
        /// </returns>
        [DllImport("user32.dll")]
        public static extern bool GetWindowRect(int hWnd, ref RECT lpRect);

        /// <summary>
        /// Get the parent window handle.
        /// </summary>
        /// <param name="hWnd">Window handle</param>
        /// <returns>Parent window handle</returns>
        [DllImport("user32.dll")]
        public static extern int GetParent(int hWnd);

        /// <summary>
        /// Destroy window.
        /// </summary>
        /// <param name="hwnd">Window handle</param>
        /// <returns>Operation result</returns>
        [DllImport("user32.dll")]
        public static extern bool DestroyWindow(int hwnd);

        /// <summary>
        /// Creates a Save As dialog box that lets the user specify the file and path names of the file to save.
        /// </summary>
        /// <param name="lpofn">OpenFileName structure</param>
        /// <returns>True when succeded</returns>
        [DllImport("Comdlg32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern bool GetSaveFileName(ref OPENFILENAME lpofn);

        /// <summary>
        /// Gets the error code of the last common dialog function called via P/Invoke
        /// </summary>
        /// <returns>Error code</returns>
        [DllImport("Comdlg32.dll")]
        public static extern int CommDlgExtendedError();

        /// <summary>
        /// Moves the position of a child or top-level window.
        /// </summary>
        /// <param name="hWnd">Handle to window</param>
        /// <param name="hWndInsertAfter">Handle to window to precede the positioned window in the Z order</param>
        /// <param name="x">The New position of the left side of the window, in client coordinates.</param>
        /// <param name="y">The New position of the top of the window, in client coordinates.</param>
        /// <param name="cx">The New width of the window, in pixels.</param>
        /// <param name="cy">The New height of the window, in pixels.</param>
        /// <param name="uFlags">Flags that specify how the window is positioned</param>
        /// <returns>If the function succeeds, the return value is nonzero.</returns>
        [DllImport("user32.dll")]
        public static extern bool SetWindowPos(int hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);

        /// <summary>
        /// Returns identifier of the current process.
        /// </summary>
        /// <returns>Process identifier</returns>
        [DllImport("kernel32.dll")]
        public static extern uint GetCurrentProcessId();

        /// <summary>
        /// Searches for a window with the specified window caption.
        /// </summary>
        /// <param name="ZeroOnly">Must be 0</param>
        /// <param name="lpWindowName">Caption of a window to find</param>
        /// <returns>Returns a window that has this caption.</returns>
        [DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
        public static extern IntPtr FindWindowByCaption(IntPtr ZeroOnly, string lpWindowName);

        /// <summary>
        /// File dialog callback
        /// </summary>
        /// <param name="hdlg">Dialog window handle</param>
        /// <param name="msg">Dialog messages</param>
        /// <param name="wParam">WParam</param>
        /// <param name="lParam">LParam</param>
        /// <returns>Operation succeded</returns>
        public delegate int OpenFileNameHookCallback(int hdlg, int msg, int wParam, int lParam);

        /// <summary>
        /// Enumarates all the top level windows on the screen by passing the handle to each window, in turn, to an application-defined callback function.
        /// </summary>
        /// <param name="callPtr">Pointer to the callback method</param>
        /// <param name="lPar">A wnd message</param>
        /// <returns>Operation result</returns>
        [DllImport("user32.dll")]
        public static extern int EnumWindows(EnumWindowsCallback callPtr, int lPar);

        /// <summary>
        /// Returning false stops the enumeration early.
        /// </summary>
        public delegate bool EnumWindowsCallback(IntPtr hwnd, int lParam);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        /// <summary>
        /// The BrowseFolderDialog callback handler must match this signature.
        /// </summary>
        public delegate int BrowseFolderCallback(IntPtr hwnd, int msg, IntPtr lp, IntPtr wp);

        [DllImport("shell32.dll")]
        public static extern IntPtr SHBrowseForFolder(ref BROWSEINFO lpbi);

        [DllImport("shell32.dll", CharSet = CharSet.Unicode)]
        public static extern bool SHGetPathFromIDList(IntPtr pidl, StringBuilder pszPath);

        /// <summary>
        /// This overload passes a pointer in lParam; the string overload below is used for messages
        /// that take text.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// With CharSet.Auto the string is marshalled as Unicode on NT systems, which is what the W
        /// messages BFFM_SETSELECTIONW and BFFM_SETSTATUSTEXTW expect.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);
    }
}
