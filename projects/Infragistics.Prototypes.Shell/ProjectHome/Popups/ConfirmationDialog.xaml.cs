/*
 * Confirmation popup with a subtitle, a description and two buttons whose texts are dependency
 * properties. Static Show allows only one dialog at a time through _CurrentMessage; a call made
 * while one is open returns without showing anything or invoking its callback. The OK button, the
 * Cancel button and dismissal by clicking outside all go through MessageClose. MessageClose
 * records the result, closes the window, clears the static slot and then raises MessageClosed, to
 * which Show attaches the caller's callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Shell.ProjectHome.Popups
{
    public partial class ConfirmationDialog : ExtendedChildWindow
    {
        private static ConfirmationDialog _CurrentMessage;
        private PopupMessageResultEventArgs _result;

        public static readonly DependencyProperty SubtitleProperty = DependencyProperty.Register("Subtitle", typeof(string), typeof(ConfirmationDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty CancelTextProperty = DependencyProperty.Register("CancelText", typeof(string), typeof(ConfirmationDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty OkTextProperty = DependencyProperty.Register("OkText", typeof(string), typeof(ConfirmationDialog), new PropertyMetadata(null));
        public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register("Description", typeof(string), typeof(ConfirmationDialog), new PropertyMetadata(null));

        public ConfirmationDialog()
        {
            InitializeComponent();
            // Result reads Cancel until a button is pressed.
            _result = PopupMessageResultEventArgs.Cancel;
            OkButton.Click += (sender, args) => MessageClose(PopupMessageResultEventArgs.Ok);
            CancelButton.Click += (sender, args) => MessageClose(PopupMessageResultEventArgs.Cancel);
        }

        public string Subtitle
        {
            set { SetValue(SubtitleProperty, value); }
            get { return (string)GetValue(SubtitleProperty); }
        }

        public string CancelText
        {
            set { SetValue(CancelTextProperty, value); }
            get { return (string)GetValue(CancelTextProperty); }
        }

        public string OkText
        {
            set { SetValue(OkTextProperty, value); }
            get { return (string)GetValue(OkTextProperty); }
        }

        public string Description
        {
            set { SetValue(DescriptionProperty, value); }
            get { return (string)GetValue(DescriptionProperty); }
        }

        public static bool IsShowing { get { return _CurrentMessage != null; } }
        public PopupMessageResultEventArgs Result { get { return _result; } }

        public static void CloseCurrent()
        {
            _CurrentMessage.MessageClose(PopupMessageResultEventArgs.Cancel);
        }

        public static void Show(string title, string description, string okText, string cancelText, Action<PopupMessageResultEventArgs> callback)
        {
            if (_CurrentMessage != null)
                return;

            // The width is fixed at 440 whatever the text length.
            _CurrentMessage = new ConfirmationDialog { Subtitle = title, Description = description, OkText = okText, CancelText = cancelText, Width = 440 };
            // A null callback is allowed; the dialog still shows, but nobody is notified when it
            // closes.
            if (callback != null)
                _CurrentMessage.MessageClosed += (sender, args) => callback(args);

            _CurrentMessage.Show();
        }

        public static void Show(string message, string okText, string cancelText, Action<PopupMessageResultEventArgs> callback)
        {
            // The single message is used as the subtitle, with an empty description.
            Show(message, string.Empty, okText, cancelText, callback);
        }


        protected override void OnDismiss(DismissEventArgs e)
        {
            base.OnDismiss(e);
            // If dismissed through mouse down outside message, raise cancel.
            MessageClose(PopupMessageResultEventArgs.Cancel);
        }

        private void MessageClose(PopupMessageResultEventArgs result)
        {
            _result = result;
            Close();
            // The slot is cleared before the event is raised, so a callback can open a new dialog
            // through Show.
            _CurrentMessage = null;

            if (MessageClosed != null)
                MessageClosed(this, _result);
        }

        public event EventHandler<PopupMessageResultEventArgs> MessageClosed;
    }
}
