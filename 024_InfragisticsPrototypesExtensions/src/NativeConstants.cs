using System;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Defines an interface to a number of native constants
    /// </summary>
    public class NativeConstants
    {
        /// <summary>
        /// Predefined registry root handles, passed to RegOpenKeyEx as the root key.
        /// </summary>
        public static readonly UIntPtr HkeyLocalMachine = new UIntPtr(0x80000002);
        public static readonly UIntPtr HkeyCurrentUser = new UIntPtr(0x80000001);

        /// <summary>
        /// KEY_READ access rights.
        /// </summary>
        public const Int32 KeyRead = 0x20019;

        public const Int32 OFN_ENABLEHOOK = 0x00000020;
        public const Int32 OFN_EXPLORER = 0x00080000;
        public const Int32 OFN_FILEMUSTEXIST = 0x00001000;
        public const Int32 OFN_HIDEREADONLY = 0x00000004;
        public const Int32 OFN_CREATEPROMPT = 0x00002000;
        public const Int32 OFN_NOTESTFILECREATE = 0x00010000;
        public const Int32 OFN_OVERWRITEPROMPT = 0x00000002;
		public const Int32 OFN_PATHMUSTEXIST   = 0x00000800;

        public const Int32 SWP_NOSIZE = 0x0001;
        public const Int32 SWP_NOMOVE = 0x0002;
        public const Int32 SWP_NOZORDER = 0x0004;

        public const Int32 WM_INITDIALOG = 0x110;
        public const Int32 WM_DESTROY = 0x2;
        public const Int32 WM_SETFONT = 0x30;
        public const Int32 WM_GETFONT = 0x31;
        public const Int32 CBS_DROPDOWNLIST = 0x3;
        public const Int32 CBS_HASSTRINGS = 0x200;
        public const Int32 CB_ADDSTRING = 0x143;
        public const Int32 CB_SETCURSEL = 0x14E;
        public const Int32 CB_GETCURSEL = 0x147;
        public const UInt32 WS_VISIBLE = 0x10000000;
        public const UInt32 WS_CHILD = 0x40000000;
        public const UInt32 WS_TABSTOP = 0x00010000;

        /// <summary>
        /// Notification code sent in WM_NOTIFY when the user confirms a file in a hooked dialog.
        /// </summary>
        public const Int32 CDN_FILEOK = -606;

        public const Int32 WM_NOTIFY = 0x4E;
        public const Int32 WM_USER = 0x400;


        public const int BFFM_INITIALIZED = 1;
        public const int BFFM_SELCHANGED = 2;
        public const int BFFM_VALIDATEFAILEDA = 3;
        public const int BFFM_VALIDATEFAILEDW = 4;
        public const int BFFM_IUNKNOWN = 5; // provides IUnknown to client. lParam: IUnknown*
        /// <summary>
        /// The browse-dialog messages are defined as offsets from WM_USER.
        /// </summary>
        public const int BFFM_SETSTATUSTEXTA = (WM_USER + 100);
        public const int BFFM_ENABLEOK = (WM_USER + 101);
        public const int BFFM_SETSELECTIONA = (WM_USER + 102);
        public const int BFFM_SETSELECTIONW = (WM_USER + 103);
        public const int BFFM_SETSTATUSTEXTW = (WM_USER + 104);
        public const int BFFM_SETOKTEXT = (WM_USER + 105); // Unicode only
        public const int BFFM_SETEXPANDED = (WM_USER + 106); // Unicode only

        public const uint BIF_RETURNONLYFSDIRS = 0x00000001;  // For finding a folder to start document searching
        public const uint BIF_DONTGOBELOWDOMAIN = 0x00000002;  // For starting the Find Computer
        public const uint BIF_STATUSTEXT = 0x00000004;   // Top of the dialog has 2 lines of text for BROWSEINFO.lpszTitle and one line if
        // this flag is set.  Passing the message BFFM_SETSTATUSTEXTA to the hwnd can set the
        // rest of the text.  This is not used with BIF_USENEWUI and BROWSEINFO.lpszTitle gets
        // all three lines of text.
        public const uint BIF_RETURNFSANCESTORS = 0x00000008;
        public const uint BIF_EDITBOX = 0x00000010;   // Add edit box to the dialog
        public const uint BIF_VALIDATE = 0x00000020;   // insist on valid result (or CANCEL)

        public const uint BIF_NEWDIALOGSTYLE = 0x00000040;   // Use the new dialog layout with the ability to resize
        // Caller needs to call OleInitialize() before using this API

        public const uint BIF_USENEWUI = (BIF_NEWDIALOGSTYLE | BIF_EDITBOX);

        public const uint BIF_BROWSEINCLUDEURLS = 0x00000080;   // Allow URLs to be displayed or entered. (Requires BIF_USENEWUI)
        public const uint BIF_UAHINT = 0x00000100;   // Add a UA hint to the dialog, in place of the edit box. May not be combined with BIF_EDITBOX
        public const uint BIF_NONEWFOLDERBUTTON = 0x00000200;   // Do not add the "New Folder" button to the dialog.  Only applicable with BIF_NEWDIALOGSTYLE.
        public const uint BIF_NOTRANSLATETARGETS = 0x00000400;   // don't traverse target as shortcut

        public const uint BIF_BROWSEFORCOMPUTER = 0x00001000;   // Browsing for Computers.
        public const uint BIF_BROWSEFORPRINTER = 0x00002000;   // Browsing for Printers
        public const uint BIF_BROWSEINCLUDEFILES = 0x00004000;   // Browsing for Everything
        public const uint BIF_SHAREABLE = 0x00008000;   // sharable resources displayed (remote shares, requires BIF_USENEWUI)
    };
}
