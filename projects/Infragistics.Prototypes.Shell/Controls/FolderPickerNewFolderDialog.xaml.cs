/*
 * Shows a small dialog that asks for a new folder name and reports it through a callback: Ok
 * carries the typed name, and Cancel is reported on the Cancel button or on dismissal. ShowDialog
 * returns at once after opening the window, so the caller only learns the result inside the
 * callback. Enter in the text box or the Create button both go through Create, which refuses an
 * empty name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls.Primitives;
using Infragistics.Prototypes.Controls;
using Infragistics.UX.Logging;
using Infragistics.Prototypes.Services.Events;

namespace Infragistics.Prototypes.Shell.Controls
{
    public partial class FolderPickerNewFolderDialog : ExtendedChildWindow
    {
        #region members

        /// <summary>
        /// Replaced by each ShowDialog call; Create reads the name from this latest instance.
        /// </summary>
        static FolderPickerNewFolderDialog _Instance;

        Action<FolderPickerResultEventArgs> _callback;

        #endregion

        #region ctor

        public FolderPickerNewFolderDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region methods

        public static void ShowDialog( Action<FolderPickerResultEventArgs> callback)
        {
            // Show does not block, so the callback is the only way the result reaches the caller.
            _Instance = new FolderPickerNewFolderDialog { _callback = callback };
            _Instance.Show();
        }

        public void OnCancelButtonClick(object sender, RoutedEventArgs e)
        {
            Cancel();
        }

        public void OnCreateButtonClick(object sender, RoutedEventArgs e)
        {
            Create();
        }

        public void OnFolderTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            // Enter behaves like the Create button, including the empty-name check.
            if (e.Key == Key.Enter)
            {
                Create();
            }
        }

        #endregion

        #region overrides

        protected override void OnOpened()
        {
            // Focus is moved to the text box once the window is open, so the user can type
            // straight away.
            base.OnOpened();
            // Select the text box
            Folder.Focus();
        }

        protected override void OnDismiss(DismissEventArgs e)
        {
            Cancel();
        }

        #endregion

        #region private

        void Cancel()
        {
            // Closes the window through DialogResult and reports Cancel.
            DialogResult = true;
            _callback(FolderPickerResultEventArgs.Cancel);
        }

        void Create()
        {
            // Make sure we dont make a folder with a blank name
            if (string.IsNullOrEmpty(_Instance.Folder.Text))
            {
                // Tell the user the folder name is required
                PopupMessage.Show(SR.FolderPicker_FolderNameCannotBeEmpty, x => Folder.Focus());

                // The dialog stays open after the message, and focus goes back to the text box.
                return;
            }
            DialogResult = true;
            // Only the bare name is reported; the caller joins it to the parent path.
            _callback(FolderPickerResultEventArgs.Ok(Folder.Text));
        }
        #endregion
    }
}
