using System;
using System.Text;
using System.Runtime.InteropServices;

namespace Infragistics.Prototypes.Extensions
{
    /// <summary>
    /// Wrapper class for BrowseForFolder dialog
    /// </summary>
    public class NativeBrowseFolderDialog
    {
        /// <summary>
        /// Is folder dialog initialized
        /// </summary>
        private bool _isInitialized;

        /// <summary>
        /// Initial path for the dialog
        /// </summary>
        public string InitialPath { get; set; }

        /// <summary>
        /// Title of the dialog
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Select folder
        /// </summary>
        /// <param name="parentHandle">Parent window handle</param>
        /// <returns>Selected folder</returns>
        [AllowReversePInvokeCalls]
        public string SelectFolder(IntPtr parentHandle)
        {
            // Each call runs one modal folder dialog. InitialPath is used as the preselected
            // folder and is updated to the folder last selected in the dialog.
            IntPtr folderPtr = IntPtr.Zero;
            // SHGetPathFromIDList expects a buffer of MAX_PATH (260) characters, and this one
            // holds 260.
            StringBuilder stringBuilder = new StringBuilder(260);

            BROWSEINFO browseInfo = new BROWSEINFO();
            browseInfo.hwndOwner = parentHandle;

            //Root stays empty - starting node of the browse dialog must remain desktop
            browseInfo.pidlRoot = IntPtr.Zero;

            browseInfo.pszDisplayName = new string('\0', 260); // receives the display name
            browseInfo.lpszTitle = Title; //optional
            // 0x40 is BIF_NEWDIALOGSTYLE, the resizable layout, which requires OLE to be
            // initialized on the calling thread.
            browseInfo.ulFlags = 0x40;
            browseInfo.lParam = IntPtr.Zero;
            browseInfo.iImage = 0;

            // The callback delegate must stay alive for the whole call; the local struct reference
            // keeps it reachable until SHBrowseForFolder returns.
            browseInfo.lpfn = OnBrowseEvent;

            folderPtr = NativeMethods.SHBrowseForFolder(ref browseInfo);

            // On cancel the returned pointer is zero and this fails, so null is returned. The
            // returned ID list is not freed.
            if (!NativeMethods.SHGetPathFromIDList(folderPtr, stringBuilder))
            {
                _isInitialized = false;
                return null;
            }

            // The flag is reset so that a later call ignores selection changes made before its own
            // BFFM_INITIALIZED.
            _isInitialized = false; 
            
            return stringBuilder.ToString();
        }

        /// <summary>
        /// Callback to browse dialog messages
        /// </summary>
        /// <param name="hWnd">Dialog window</param>
        /// <param name="msg">Message id</param>
        /// <param name="lp">Message parameter</param>
        /// <param name="lpData">Data</param>
        /// <returns>Operation result</returns>
        [AllowReversePInvokeCalls]
        public int OnBrowseEvent(IntPtr hWnd, int msg, IntPtr lp, IntPtr lpData)
        {
            StringBuilder stringBuilder;

            switch (msg)
            {
                case NativeConstants.BFFM_INITIALIZED:
                    // Selection changes before initialization are not copied, so the dialog's
                    // initial selection does not overwrite InitialPath before it is applied.
                    _isInitialized = true;
                    // wParam 1 means lParam is a path string rather than an ID list.
                    NativeMethods.SendMessage(hWnd, NativeConstants.BFFM_SETSELECTIONW, 1, InitialPath);
                    break;
                case NativeConstants.BFFM_SELCHANGED:
                    stringBuilder = new StringBuilder(260);
                    if (NativeMethods.SHGetPathFromIDList(lp, stringBuilder))
                    {
                        if (_isInitialized)
                        {
                            InitialPath = stringBuilder.ToString();
                        }

                        NativeMethods.SendMessage(hWnd, NativeConstants.BFFM_SETSTATUSTEXTW, 0, stringBuilder.ToString());
                    }
                    break;
            }
            
            // The dialog expects zero from this callback for these messages.
            return 0;
        }
    }
}
