/*
 * Shows one conflict popup at a time, listing either affected files or screen part references, and
 * reports the user's choice back to the caller. The static Show method builds the dialog, fills in
 * its texts and button visibility, and stores it in a shared static slot. OK, Cancel, dismissal
 * and CloseCurrent all go through MessageClose. MessageClose clears that slot and then raises
 * MessageClosed, which runs the caller's callback. While the slot holds a dialog, further Show
 * calls are ignored.
 */
namespace Infragistics.Prototypes.Shell.ProjectHome.Popups
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Infragistics.Prototypes.Controls;
    using Infragistics.Prototypes.Services;

    public partial class ProjectManagementConflictDialog
    {
        /// <summary>
        /// Shared slot for the dialog currently on screen, null when none. IsShowing and the
        /// re-entry guard in Show both test it.
        /// </summary>
        private static ProjectManagementConflictDialog _CurrentMessage;

        private readonly string _folderName;
        private readonly List<string> _items;
        private EventHandler<PopupMessageResultEventArgs> _messageClosed;
        private PopupMessageResultEventArgs _result;

        public ProjectManagementConflictDialog(
            string folderName,
            List<string> items,
            ReferenceCountResult screenPartReferenceCountResult)
        {
            InitializeComponent();

            _folderName = folderName;
            _result = PopupMessageResultEventArgs.Cancel;
            _items = items;
            
            this.OkButton.Click += delegate
                {
                    MessageClose(PopupMessageResultEventArgs.Ok);
                };

            CancelButton.Click += delegate
                {
                    MessageClose(PopupMessageResultEventArgs.Cancel);
                };

            // Counts referenced screen parts, treating a null result or a null list as zero. A
            // nonzero count selects the screen part view instead of the file list.
            var screenPartCount = screenPartReferenceCountResult != null && screenPartReferenceCountResult.Result != null ? screenPartReferenceCountResult.Result.Count : 0;

            // With no screen parts, the file list is shown, or hidden as well when items is null
            // or empty, leaving only the message text.
            if (screenPartCount == 0)
            {
                ScreenPartsListContainer.Visibility = Visibility.Collapsed;

                if (_items != null && _items.Any())
                {
                    Items.ItemsSource = _items;
                }
                else
                {
                    FilesListContainer.Visibility = Visibility.Collapsed;
                }
            }
            else
            {
                // Screen parts take precedence: the file list stays hidden even if items were also
                // passed.
                ScreenPartsListContainer.Visibility = Visibility.Visible;
                FilesListContainer.Visibility = Visibility.Collapsed;
                ScreenPartsListContainer.DataContext = new ScreenpartsListViewModel(screenPartReferenceCountResult.Result);
            }
        }

        public static readonly DependencyProperty ItemsAreFoldersProperty = DependencyProperty.Register("ItemsAreFolders", typeof(bool), typeof(ProjectManagementConflictDialog), new PropertyMetadata(false));
        public bool ItemsAreFolders
        {
            get { return (bool)GetValue(ItemsAreFoldersProperty); }
            set { SetValue(ItemsAreFoldersProperty, value); }
        }

        public static bool IsShowing
        {
            get { return _CurrentMessage != null; }
        }

        public static void CloseCurrent()
        {
            // Dereferences the slot without a check, so call this only while IsShowing is true.
            _CurrentMessage.MessageClose(PopupMessageResultEventArgs.Cancel);
        }

        /// <summary>
        /// Shows the specified message.
        /// </summary>
        /// <param name="messageText">The message text.</param>
        /// <param name="okText">The ok text.</param>
        /// <param name="cancelText">The cancel text.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="folderName">The folder name.</param>
        /// <param name="items">The items.</param>
        /// <param name="secondaryMessage">The secondary message.</param>
        /// <param name="itemsAreFolders">if set to <c>true</c> [items are folders].</param>
        /// <param name="screenPartReferenceCountResult">The screen part reference count result.</param>
        public static void Show(
            string messageText,
            string okText,
            string cancelText,
            Action<PopupMessageResultEventArgs> callback,
            string folderName,
            List<string> items = null,
            string secondaryMessage = null,
            bool itemsAreFolders = false,
            ReferenceCountResult screenPartReferenceCountResult = null)
        {
            // A second Show while a dialog is open is dropped, and its callback never runs.
            if (_CurrentMessage != null)
            {
                return;
            }

            // The width grows from 468 to 700 only when the reference list has entries, the same
            // case in which the constructor switches to the screen part view.
            _CurrentMessage = new ProjectManagementConflictDialog(folderName, items, screenPartReferenceCountResult)
                {
                    Width = screenPartReferenceCountResult != null && screenPartReferenceCountResult.Result != null && screenPartReferenceCountResult.Result.Any() ? 700 : 468
                };

            _CurrentMessage.Message.Text = messageText;

            // A null or empty text collapses its element, so passing no cancelText gives a
            // single-button dialog.
            _CurrentMessage.SecondaryMessage.Visibility = !string.IsNullOrEmpty(secondaryMessage) ? Visibility.Visible : Visibility.Collapsed;
            _CurrentMessage.SecondaryMessage.Text = secondaryMessage;

            _CurrentMessage.OkButton.Visibility = !string.IsNullOrEmpty(okText) ? Visibility.Visible : Visibility.Collapsed;
            _CurrentMessage.OkButton.Content = okText;

            _CurrentMessage.CancelButton.Visibility = !string.IsNullOrEmpty(cancelText) ? Visibility.Visible : Visibility.Collapsed;
            _CurrentMessage.CancelButton.Content = cancelText;

            _CurrentMessage.ItemsAreFolders = itemsAreFolders;

            if (string.IsNullOrEmpty(cancelText))
            {
                _CurrentMessage.OkButton.Margin = new Thickness(0);
            }

            if (callback != null)
            {
                // Each Show creates a new dialog, so this handler is attached once per instance
                // and handlers do not pile up across calls.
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
            // Dismissal is reported as Cancel, so the callback still runs.
            MessageClose(PopupMessageResultEventArgs.Cancel);
        }

        private void MessageClose(PopupMessageResultEventArgs result)
        {
            // The slot is cleared before handlers run, so a callback may call Show to open a new
            // dialog. Clearing it after the handlers would drop that new dialog from the slot.
            _result = result;
            this.Close();
            _CurrentMessage = null;
            if (_messageClosed != null)
            {
                _messageClosed(this, _result);
            }
        }

        /// <summary>
        /// Occurs when [message closed].
        /// </summary>
        public event EventHandler<PopupMessageResultEventArgs> MessageClosed
        {
            // These accessors forward to the private delegate that MessageClose invokes.
            add
            {
                this._messageClosed += value;
            }

            remove
            {
                this._messageClosed -= value;
            }
        }
    }
}
