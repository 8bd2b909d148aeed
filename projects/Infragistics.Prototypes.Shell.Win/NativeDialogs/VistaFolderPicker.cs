/*
 * Wraps the Windows Forms folder browser behind settable properties. Each ShowDialog call copies
 * those properties into a new dialog and copies the chosen path back only when the user confirms.
 * The enum and constant strings beside it hold shell-level COM values.
 */
namespace Infragistics.Prototypes.Shell.Win.NativeDialogs
{
    /// <summary>
    /// Backed by long so that values above int.MaxValue, such as E_INVALIDARG, fit as written.
    /// </summary>
    internal enum HRESULT : long
    {
        S_FALSE = 1,
        S_OK = 0,
        E_INVALIDARG = 0x80070057,
        E_OUTOFMEMORY = 0x8007000E,
        ERROR_CANCELLED = 0x800704C7
    }

    internal static class CLSIDGuid
    {
        internal const string FileOpenDialog = "DC1C5A9C-E88A-4dde-A5A1-60F82A20AEF7";
        internal const string FileSaveDialog = "C0B4E2F3-BA21-4773-8DBA-335EC946EB8B";
        internal const string KnownFolderManager = "4df0c730-df9d-4ae3-9153-aa6b82e9795a";
        internal const string ProgressDialog = "F8383852-FCD3-11d1-A6B9-006097DF5BD4";
    }
}

namespace Infragistics.Prototypes.Shell.Win.NativeDialogs
{
    using System.Windows.Forms;

    /// <summary>
    /// Lets the user pick a folder; the description becomes the dialog's prompt.
    /// </summary>
    internal class VistaFolderPicker
    {
        public string Description { get; set; }

        public bool UseDescriptionForTitle { get; set; }

        public bool ShowNewFolderButton { get; set; }

        public string SelectedPath { get; set; }

        public DialogResult ShowDialog()
        {
            // A new dialog is made and disposed on each call, and a null SelectedPath is passed in
            // as an empty string. A cancelled dialog leaves SelectedPath unchanged.
            using (var dialog = new FolderBrowserDialog
            {
                Description = Description,
                ShowNewFolderButton = ShowNewFolderButton,
                SelectedPath = SelectedPath ?? string.Empty
            })
            {
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    SelectedPath = dialog.SelectedPath;
                }
                return result;
            }
        }
    }
}
