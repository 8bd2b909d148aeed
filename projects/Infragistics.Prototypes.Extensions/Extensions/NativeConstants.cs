namespace Infragistics.Prototypes.Extensions
{
	using System;

	/// <summary>
	/// Class that contains interop values for interop'ing with native code
	/// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "Project convention")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1311:StaticReadonlyFieldsMustBeginWithUpperCaseLetter", Justification = "Constant value to reduce casting casting clutter")]
	public class NativeConstants
	{
		#region Common File constants

		/// <summary>
		/// Key read only constant
		/// </summary>
		public const int KeyRead = 131097;

		/// <summary>
		/// Enables the hook function specified in the lpfnHook member
		/// </summary>
		public const int OFN_ENABLEHOOK = 0x00000020;

		/// <summary>
		/// Use the Explorer-style user interface
		/// </summary>
		public const int OFN_EXPLORER = 0x00080000;

		/// <summary>
		/// File must exist
		/// </summary>
		public const int OFN_FILEMUSTEXIST = 0x00001000;

		/// <summary>
		/// Hides the read only checkbox
		/// </summary>
		public const int OFN_HIDEREADONLY = 0x00000004;

		/// <summary>
		/// Prompts before creating a file
		/// </summary>
		public const int OFN_CREATEPROMPT = 0x00002000;

		/// <summary>
		/// Do not test whether file exists before returning
		/// </summary>
		public const int OFN_NOTESTFILECREATE = 0x00010000;

		/// <summary>
		/// Prompts before overwriting a file
		/// </summary>
		public const int OFN_OVERWRITEPROMPT = 0x00000002;

		/// <summary>
		/// Path must exist
		/// </summary>
		public const int OFN_PATHMUSTEXIST = 0x00000800;
		#endregion

		#region Win32 numeric constants

		/// <summary>
		/// SetWindowPos flag: Don't change size
		/// </summary>
		public const int SWP_NOSIZE = 0x0001;

		/// <summary>
		/// SetWindowPos flag: Don't change movement
		/// </summary>
		public const int SWP_NOMOVE = 0x0002;

		/// <summary>
		/// SetWindowPos flag: Don't change zorder
		/// </summary>
		public const int SWP_NOZORDER = 0x0004;

		/// <summary>
		/// Init dialog window messages
		/// </summary>
		public const int WM_INITDIALOG = 0x0110;

		/// <summary>
		/// Window destruction message
		/// </summary>
		public const int WM_DESTROY = 0x0002;

		/// <summary>
		/// Set font window message
		/// </summary>
		public const int WM_SETFONT = 0x30;

		/// <summary>
		/// Get current font window message
		/// </summary>
		public const int WM_GETFONT = 0x31;

		/// <summary>
		/// Combo box style: a drop-down list with no edit field.
		/// </summary>
		public const int CBS_DROPDOWNLIST = 0x0003;

		/// <summary>
		/// Combo box style: the list stores the strings it displays.
		/// </summary>
		public const int CBS_HASSTRINGS = 0x0200;

		/// <summary>
		/// Message that appends a string to a combo box list.
		/// </summary>
		public const int CB_ADDSTRING = 323;

		/// <summary>
		/// Message that selects a combo box item by index.
		/// </summary>
		public const int CB_SETCURSEL = 334;

		/// <summary>
		/// Message that returns the index of the selected combo box item.
		/// </summary>
		public const int CB_GETCURSEL = 327;

		/// <summary>
		/// Window style that makes the window visible on creation.
		/// </summary>
		public const uint WS_VISIBLE = 0x10000000;

		/// <summary>
		/// Window style that makes the window a child of its parent.
		/// </summary>
		public const uint WS_CHILD = 0x40000000;

		/// <summary>
		/// Window style that lets the window receive focus through the Tab key.
		/// </summary>
		public const uint WS_TABSTOP = 0x00010000;

		/// <summary>
		/// Notification: file specified
		/// </summary>
		public const int CDN_FILEOK = -606;

		/// <summary>
		/// Window notification message
		/// </summary>
		public const int WM_NOTIFY = 0x004E;

		/// <summary>
		/// User message number
		/// </summary>
		public const int WM_USER = 0x400;

		/// <summary>
		/// Notification: Browse folder initialized
		/// </summary>
		public const int BFFM_INITIALIZED = 0x0001;

		/// <summary>
		/// Browse folder selection was changed
		/// </summary>
		public const int BFFM_SELCHANGED = 0x0002;

		/// <summary>
		/// Notification: the typed folder name failed validation (ANSI form).
		/// </summary>
		public const int BFFM_VALIDATEFAILEDA = 0x0003;

		/// <summary>
		/// Notification: the typed folder name failed validation (Unicode form).
		/// </summary>
		public const int BFFM_VALIDATEFAILEDW = 0x0004;

		/// <summary>
		/// Notification: COM object intialized
		/// </summary>
		public const int BFFM_IUNKNOWN = 0x0005;

		/// <summary>
		/// Notification: Set status text
		/// </summary>
		public const int BFFM_SETSTATUSTEXTA = (WM_USER + 100);

		/// <summary>
		/// Notification: Enable ok button
		/// </summary>
		public const int BFFM_ENABLEOK = (WM_USER + 101);

		/// <summary>
		/// Notification: Set browse folder path selection
		/// </summary>
		public const int BFFM_SETSELECTIONA = (WM_USER + 102);

		/// <summary>
		/// Notification: Set browse folder path selection
		/// </summary>
		public const int BFFM_SETSELECTIONW = (WM_USER + 103);

		/// <summary>
		/// Notification: Set browse folder status text
		/// </summary>
		public const int BFFM_SETSTATUSTEXTW = (WM_USER + 104);

		/// <summary>
		/// Notification: Set ok text
		/// </summary>
		public const int BFFM_SETOKTEXT = (WM_USER + 105);

		/// <summary>
		/// Notification: Set expanded
		/// </summary>
		public const int BFFM_SETEXPANDED = (WM_USER + 106);

		/// <summary>
		/// Flag to limit the dialog to file system directories
		/// </summary>
		public const uint BIF_RETURNONLYFSDIRS = 0x00000001;

		/// <summary>
		/// Flag to limit dialog to things in the domain
		/// </summary>
		public const uint BIF_DONTGOBELOWDOMAIN = 0x00000002;

		/// <summary>
		/// Flag to include a status area
		/// </summary>
		public const uint BIF_STATUSTEXT = 0x00000004;

		/// <summary>
		/// Flag to return non-fs dirs
		/// </summary>
		public const uint BIF_RETURNFSANCESTORS = 0x00000008;

		/// <summary>
		/// Flag to include an edit control to type the folder name poroperly
		/// </summary>
		public const uint BIF_EDITBOX = 0x00000010;

		/// <summary>
		/// Flag to validate the edit control typed by the user
		/// </summary>
		public const uint BIF_VALIDATE = 0x00000020;

		/// <summary>
		/// Flag to use the new dialog style
		/// </summary>
		public const uint BIF_NEWDIALOGSTYLE = 0x00000040;

		/// <summary>
		/// Flag to use the new dialog style and the edit box on it
		/// </summary>
		public const uint BIF_USENEWUI = BIF_NEWDIALOGSTYLE | BIF_EDITBOX;

		/// <summary>
		/// Flag to return URLs and other information
		/// </summary>
		public const uint BIF_BROWSEINCLUDEURLS = 0x00000080;

		/// <summary>
		/// Flag to display static help
		/// </summary>
		public const uint BIF_UAHINT = 0x00000100;

		/// <summary>
		/// Flag to take out the new folder button
		/// </summary>
		public const uint BIF_NONEWFOLDERBUTTON = 0x00000200;

		/// <summary>
		/// Flag to not do the COM thing and just pass back the pidl
		/// </summary>
		public const uint BIF_NOTRANSLATETARGETS = 0x00000400;

		/// <summary>
		/// Flag to restrict the results to computers
		/// </summary>
		public const uint BIF_BROWSEFORCOMPUTER = 0x00001000;

		/// <summary>
		/// Flag to restrict the results to printers
		/// </summary>
		public const uint BIF_BROWSEFORPRINTER = 0x00002000;

		/// <summary>
		/// Flag to include files in the view
		/// </summary>
		public const uint BIF_BROWSEINCLUDEFILES = 0x00004000;

		/// <summary>
		/// Flag to display a way for the user to create shares that can be subsequently chosen
		/// </summary>
		public const uint BIF_SHAREABLE = 0x00008000;
		#endregion

		#region Predefined registry keys
		/// <summary>
		/// HKEY_LOCAL_MACHINE registry key
		/// </summary>
		public static readonly UIntPtr HkeyLocalMachine = new UIntPtr(0x80000002);

		/// <summary>
		/// HKEY_CURRENT_USER registry key
		/// </summary>
		public static readonly UIntPtr HkeyCurrentUser = new UIntPtr(0x80000001);
		#endregion
	}
}
