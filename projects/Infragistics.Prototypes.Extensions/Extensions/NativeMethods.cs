namespace Infragistics.Prototypes.Extensions
{
	using System;
	using System.Runtime.InteropServices;
	using System.Text;

	/// <summary>
	/// Helper class to simplify native invokers
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "Project convention")]
	public static class NativeMethods
	{
		/// <summary>
		/// Browse folder callback
		/// </summary>
		/// <param name="hwnd">window handle</param>
		/// <param name="msg">Message</param>
		/// <param name="lp">Long parameter</param>
		/// <param name="wp">Number parameter</param>
		/// <returns>Result (unused)</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "Current docs are ok")]
		public delegate int BrowseFolderCallback(IntPtr hwnd, int msg, IntPtr lp, IntPtr wp);

		/// <summary>
		/// whether or not to enum more windows
		/// </summary>
		/// <param name="hwnd">Window handle</param>
		/// <param name="lParam">Extra parameter</param>
		/// <returns>True to continue, false otherwise</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "Current docs are ok")]
		public delegate bool EnumWindowsCallback(IntPtr hwnd, int lParam);

		/// <summary>
		/// Open file dialog hook
		/// </summary>
		/// <param name="hdlg">Dialog window</param>
		/// <param name="msg">message</param>
		/// <param name="wParam">other parameter</param>
		/// <param name="lParam">other parameter</param>
		/// <returns>result</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.DocumentationRules", "SA1611:ElementParametersMustBeDocumented", Justification = "Current docs are ok")]
		public delegate int OpenFileNameHookCallback(int hdlg, int msg, int wParam, int lParam);

		/// <summary>
		/// Moves memory from one location to another
		/// </summary>
		/// <param name="Destination">Destinationlocation</param>
		/// <param name="Source">Source Location</param>
		/// <param name="Length">Length to copy</param>
		[DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory")]
		public static extern void CopyMemory(IntPtr Destination, IntPtr Source, Int32 Length);

		/// <summary>
		/// Launches the application or document associated with a specified file.
		/// </summary>
		/// <param name="hwnd">Window handle</param>
		/// <param name="lpOperation">Operation to perform</param>
		/// <param name="lpFile">File to associate with</param>
		/// <param name="lpParameters">Parameters</param>
		/// <param name="lpDirectory">Directory</param>
		/// <param name="nShowCmd">Viewing mode</param>
		/// <returns>Result of the operation</returns>
		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		public static extern IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, ShowCommand nShowCmd);

		/// <summary>
		/// Opens the specified registry key. Note that key names are not case sensitive.
		/// </summary>
		/// <param name="hKey">Key</param>
		/// <param name="subKey">Subkey</param>
		/// <param name="ulOptions">Reserved, must be 0</param>
		/// <param name="samDesired">Security descriptor</param>
		/// <param name="hkResult">Location to recieve reference</param>
		/// <returns>0 on success, non-zero on failure</returns>
		[DllImport("advapi32.dll", CharSet = System.Runtime.InteropServices.CharSet.Unicode)]
		public static extern int RegOpenKeyEx(UIntPtr hKey, string subKey, int ulOptions, int samDesired, out UIntPtr hkResult);

		/// <summary>
		/// Reads a value in from the given key and places it on the value buffer
		/// </summary>
		/// <param name="hKey">Registry key</param>
		/// <param name="lpValueName">Name of value to read</param>
		/// <param name="lpReserved">Reserved, pass null</param>
		/// <param name="lpType">Type of value to try to read</param>
		/// <param name="lpData">Data</param>
		/// <param name="lpcbData">Data length</param>
		/// <returns>0 on success, non-zero on failure</returns>
		[DllImport("advapi32.dll", EntryPoint = "RegQueryValueExW", CharSet = System.Runtime.InteropServices.CharSet.Unicode, SetLastError = true)]
		public static extern int RegQueryValueEx(UIntPtr hKey, string lpValueName, int lpReserved, out uint lpType, StringBuilder lpData, ref uint lpcbData);

		/// <summary>
		/// Closes a registry key ready for re-use
		/// </summary>
		/// <param name="hKey">Key to release</param>
		/// <returns>0 on success, non-zero on failure</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "RegCloseKey", Justification = "BCL naming convention")]
		[DllImport("advapi32.dll")]
		public static extern int RegCloseKey(UIntPtr hKey);

		/// <summary>
		/// Gets the location of a window in screen coordinates
		/// </summary>
		/// <param name="hWnd">Window to route from</param>
		/// <param name="lpRect">Rectangle to recieve</param>
		/// <returns>True when successful, false otherwise</returns>
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetWindowRect(int hWnd, ref RECT lpRect);

		/// <summary>
		/// Gets a parent window from a window
		/// </summary>
		/// <param name="hWnd">Window to route from</param>
		/// <returns>Parent window, or 0 if there is no Parent</returns>
		[DllImport("user32.dll")]
		public static extern int GetParent(int hWnd);

		/// <summary>
		/// Destroys a window
		/// </summary>
		/// <param name="hwnd">Window to destroy</param>
		/// <returns>True when successful, false otherwise</returns>
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool DestroyWindow(int hwnd);

		/// <summary>
		/// Shows a save dialog
		/// </summary>
		/// <param name="lpofn">Information about what to show</param>
		/// <returns>True on success, false otherwise</returns>
		[DllImport("Comdlg32.dll", CharSet = CharSet.Auto, SetLastError = true)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool GetSaveFileName(ref OPENFILENAME lpofn);

		/// <summary>
		/// Extended error information for file open dialog
		/// </summary>
		/// <returns>Error code</returns>
		[DllImport("Comdlg32.dll")]
		public static extern int CommDlgExtendedError();

		/// <summary>
		/// Sets an absolute window position
		/// </summary>
		/// <param name="hWnd">Window to change</param>
		/// <param name="hWndInsertAfter">Other window that this is relative to</param>
		/// <param name="x">X coordinate</param>
		/// <param name="y">Y coordinate</param>
		/// <param name="cx">New width</param>
		/// <param name="cy">New height</param>
		/// <param name="uFlags">Flags</param>
		/// <returns>True, if successful, false otherwise</returns>
		[DllImport("user32.dll")]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SetWindowPos(int hWnd, int hWndInsertAfter, int x, int y, int cx, int cy, uint uFlags);

		/// <summary>
		/// Gets the current process id
		/// </summary>
		/// <returns>Current process id</returns>
		[DllImport("kernel32.dll")]
		public static extern UInt32 GetCurrentProcessId();

		/// <summary>
		/// Finds a window handle by window name and hwnd
		/// </summary>
		/// <param name="ZeroOnly">ZERO</param>
		/// <param name="lpWindowName">window name</param>
		/// <returns>window handle</returns>
		[DllImport("user32.dll", EntryPoint = "FindWindow", SetLastError = true)]
		public static extern IntPtr FindWindowByCaption(IntPtr ZeroOnly, string lpWindowName);

		/// <summary>
		/// Enumerates windows
		/// </summary>
		/// <param name="callPtr">Callback to use</param>
		/// <param name="lPar">Extra paremeter to pass to callback</param>
		/// <returns>Result of operation</returns>
		[DllImport("user32.dll")]
		public static extern int EnumWindows(EnumWindowsCallback callPtr, int lPar);

		/// <summary>
		/// Gets information about the window thread and who owns it
		/// </summary>
		/// <param name="hWnd">Window to query</param>
		/// <param name="lpdwProcessId">Process ID of process that owns the window</param>
		/// <returns>Thread ID</returns>
		[DllImport("user32.dll", SetLastError = true)]
		public static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

		/// <summary>
		/// Shows the select folder dialog
		/// </summary>
		/// <param name="lpbi">Information about how to display the dialog</param>
		/// <returns>The selected PIDL</returns>
		[DllImport("shell32.dll")]
		public static extern IntPtr SHBrowseForFolder(ref BROWSEINFO lpbi);

		/// <summary>
		/// Gets a file system path from a id list
		/// </summary>
		/// <param name="pidl">folder pidl</param>
		/// <param name="pszPath">Folder path</param>
		/// <returns>True if successful, false otherwise</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SH", Justification = "Windows convention")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "Windows convention")]
		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		[return: MarshalAs(UnmanagedType.Bool)]
		public static extern bool SHGetPathFromIDList(IntPtr pidl, StringBuilder pszPath);

		/// <summary>
		/// Sends a window message to a window
		/// </summary>
		/// <param name="hWnd">Window to send a message to</param>
		/// <param name="Msg">Message to send</param>
		/// <param name="wParam">Extra parameter</param>
		/// <param name="lParam">Extra parameter</param>
		/// <returns>Result value of message processing</returns>
		[DllImport("user32.dll")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1", Justification = "Parameter may be string, but reference decl is object")]
		public static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

		/// <summary>
		/// Sends a window message to a window
		/// </summary>
		/// <param name="hWnd">Window</param>
		/// <param name="msg">Message</param>
		/// <param name="wParam">Parameter</param>
		/// <param name="lParam">STring to convert to pointer</param>
		/// <returns>0</returns>
		[DllImport("user32.dll", CharSet = CharSet.Auto)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Native API style")]
		public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, string lParam);

		/// <summary>
		/// Helper method to read a value from the registry
		/// </summary>
		/// <param name="rootKey">Key to read from</param>
		/// <param name="keyPath">Path from that key to the value in question</param>
		/// <param name="valueName">Value name</param>
		/// <returns>Value, or null if it could not be read</returns>
		public static string ReadRegKey(UIntPtr rootKey, string keyPath, string valueName)
		{
			UIntPtr subKey;
			// The key is closed only when it was opened; a failed open returns null without a
			// close.
			if (RegOpenKeyEx(rootKey, keyPath, 0, NativeConstants.KeyRead, out subKey) == 0)
			{
				// The size is counted in bytes and RegQueryValueEx takes it in bytes. The
				// StringBuilder capacity is in characters, so the 1024-character buffer is twice
				// as large as the byte count reported.
				uint length = 1024;
				uint type;
				string result = null;

				StringBuilder value = new StringBuilder((int)length);
				// When the call fails, including for a value longer than 1024 bytes, the result
				// stays null.
				if (RegQueryValueEx(subKey, valueName, 0, out type, value, ref length) == 0)
				{
					result = value.ToString();
				}

				RegCloseKey(subKey);
				return result;
			}

			return null;
		}
	}
}
