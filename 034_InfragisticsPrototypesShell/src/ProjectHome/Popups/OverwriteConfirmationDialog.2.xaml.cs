/*
 * Shows a confirmation popup about overwriting files in a folder, with share or export wording and
 * an optional list of affected files. Show allows one dialog at a time through the static
 * _CurrentMessage. OK, Cancel and dismissal all end in MessageClose, which records the result,
 * closes the window, clears that static reference and raises MessageClosed. Show attaches the
 * caller's callback to that event.
 */
namespace Infragistics.Prototypes.Shell.ProjectHome.Popups
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Ink;
    using System.Windows.Media.Animation;
    using Infragistics.Prototypes.Platform;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Extensions;

    public partial class OverwriteConfirmationDialog : ExtendedChildWindow
    {
        /// <summary>
        /// Non-null while a dialog is open; Show, IsShowing and CloseCurrent all rely on it.
        /// </summary>
        static OverwriteConfirmationDialog _CurrentMessage;

        private readonly string _folderName;        
        private readonly List<string> _files;
        private PopupMessageResultEventArgs _result;

        public OverwriteConfirmationDialog(string folderName, List<string> files)
        {
            InitializeComponent();

            this._folderName = folderName;            
            // Cancel is the default, so a dialog closed without a button choice reports Cancel.
            this._result = PopupMessageResultEventArgs.Cancel;
            this._files = files;

            OkButton.Click += (sender, args) =>
            {
                this.MessageClose(PopupMessageResultEventArgs.Ok);
            };
            CancelButton.Click += (sender, args) =>
            {
                this.MessageClose(PopupMessageResultEventArgs.Cancel);
            };

            //// if we have a  list of files, add it to the dialog
            if (_files != null && _files.Any())
            {                
                filesList.ItemsSource = _files;
            }
            else
            {
                // A null or empty list collapses the files container entirely.
                FilesListContainer.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        public static bool IsShowing
        {
            get
            {
                return _CurrentMessage != null;
            }
        }

        public PopupMessageResultEventArgs Result
        {
            get
            {
                return _result;
            }
        }

        public static void CloseCurrent()
        {
            // Dereferences _CurrentMessage directly, so it needs IsShowing to be true; the
            // reported result is Cancel.
            _CurrentMessage.MessageClose(PopupMessageResultEventArgs.Cancel);
        }

        public static void Show(OvewriteConfirmationMessageType type, Action<PopupMessageResultEventArgs> callback, string folderName, List<string> files = null)
        {
            // A second Show while one is open returns at once, and its callback is never invoked.
            if (_CurrentMessage != null)
            {
                //// only once allowed
                return;
            }
            
            /// create and display confirmation message
            OverwriteConfirmationDialog message = new OverwriteConfirmationDialog(folderName, files);                        
            message.Width = type == OvewriteConfirmationMessageType.Export ? 380 : 380;

            //// share or export messages
            message.ShareMessage.Visibility = type == OvewriteConfirmationMessageType.Export ? System.Windows.Visibility.Collapsed : System.Windows.Visibility.Visible;
            message.ExportMessage.Visibility = type == OvewriteConfirmationMessageType.Export ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;                        

            _CurrentMessage = message;
            if (callback != null)
            {
                // The callback runs through MessageClosed and receives the result recorded by
                // MessageClose.
                _CurrentMessage.MessageClosed += (sender, args) =>
                {
                    callback(args);
                };
            }

            _CurrentMessage.Show();            
        }
        
        protected override void OnDismiss(DismissEventArgs e)
        {
            base.OnDismiss(e);

            // Dismissal counts as Cancel.
            MessageClose(PopupMessageResultEventArgs.Cancel);
        }

        void MessageClose(PopupMessageResultEventArgs result)
        {
            this._result = result;

            Close();
            // The static reference is cleared before MessageClosed is raised, so a callback can
            // open a new dialog without Show returning early.
            _CurrentMessage = null;

            if (MessageClosed != null)
            {
                MessageClosed(this, _result);
            }
        }

        //// Event handlers        
        private void OnFolderClick(object sender, RoutedEventArgs e)
        {
            this._folderName.OpenFolder();
        }

        #region Custom Events

        public event EventHandler<PopupMessageResultEventArgs> MessageClosed;

        #endregion

        public enum OvewriteConfirmationMessageType
        {
            Share,
            Export
        }
    }
}
