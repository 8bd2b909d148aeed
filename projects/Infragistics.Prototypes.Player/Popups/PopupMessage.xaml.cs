using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Player.Popups
{
    /// <summary>
    /// A custom child window for use as a popup message for simple users notification.
    /// </summary>
    /// <remarks>
    /// Based on Silverlight's official MessageBox with some new features.
    /// </remarks>
    public partial class PopupMessage 
    {
        /// <summary>
        /// There is at most one open popup at a time; null means no popup is showing.
        /// </summary>
        private static PopupMessage _CurrentMessage;

        /// <summary>
        /// Identifies the MessageType dependency property.
        /// </summary>
        /// <value>Identifies the MessageType dependency property.</value>
        public static readonly DependencyProperty MessageTypeProperty = 
            DependencyProperty.Register("MessageType", typeof(PopupMessageType), typeof(PopupMessage), new PropertyMetadata(PopupMessageType.YesNo, OnMessageTypeChanged));

        /// <summary>
        /// Identifies the Text dependency property.
        /// </summary>
        /// <value>Identifies the Text dependency property.</value>
        public static readonly DependencyProperty TextProperty = 
            DependencyProperty.Register("Text", typeof(string), typeof(PopupMessage), new PropertyMetadata(string.Empty, OnTextChanged));

        private PopupMessageResultEventArgs _result;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PopupMessage"/> class.
        /// </summary>
        public PopupMessage()
        {
            InitializeComponent();

            // The result starts as Cancel, so a window closed without pressing a button still
            // reports Cancel.
            _result = PopupMessageResultEventArgs.Cancel;
            OkButton.Click += (sender, args) => MessageClose(PopupMessageResultEventArgs.Ok);
            YesButton.Click += (sender, args) => MessageClose(PopupMessageResultEventArgs.Yes);
            NoButton.Click += (sender, args) => MessageClose(PopupMessageResultEventArgs.No);
            CancelButton.Click += (sender, args) => MessageClose(PopupMessageResultEventArgs.Cancel);

            // The button layout is applied here for the default YesNo type, because the change
            // callback never runs for a default value.
            UpdateVisualState();
        }

        /// <summary>
        /// Gets if there is active popup
        /// </summary>
        public static bool IsShowing
        {
            get { return _CurrentMessage != null; }
        }

        /// <summary>
        /// Gets or sets the message type.
        /// </summary>
        /// <value>The type of the message displayed by the <see cref="PopupMessage"/> dialog.  Default is YesNo.</value>
        /// <seealso cref="MessageTypeProperty"/>
        public PopupMessageType MessageType
        {
            get
            {
                return (PopupMessageType)GetValue(MessageTypeProperty);
            }

            set
            {
                SetValue(MessageTypeProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the message text.
        /// </summary>
        /// <value>
        /// The text displayed by the <see cref="PopupMessage"/>
        /// dialog.  The default is an empty string ("").
        /// </value>
        /// <seealso cref="TextProperty"/>
        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }

            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// Message result
        /// </summary>
        public PopupMessageResultEventArgs Result
        {
            get
            {
                return _result;
            }
        }

        /// <summary>
        /// Closes the current dialog box.
        /// </summary>
        public static void CloseCurrent()
        {
            // This throws if no popup is open, so callers check IsShowing first.
            _CurrentMessage.MessageClose(PopupMessageResultEventArgs.Cancel);
        }

        /// <summary>
        /// Shows an Ok message.
        /// </summary>
        /// <param name="text">The messaeg text</param>
        public static void Show(string text)
        {
            Show(text, string.Empty, (Action<PopupMessageResultEventArgs>)null);
        }

        /// <summary>
        /// Shows an Ok message.
        /// </summary>
        /// <param name="text">The messaeg text</param>
        /// <param name="callback">Custom callback for dialog</param>
        public static void Show(string text, Action<PopupMessageResultEventArgs> callback)
        {
            Show(text, string.Empty, callback);
        }

        /// <summary>
        /// Shows an Ok message .
        /// </summary>
        /// <param name="text">The messaeg text</param>
        /// <param name="title">Caption of the popup message. Default is empty string.</param>
        /// <param name="callback">Custom callback for dialog</param>
        public static void Show(string text, string title, Action<PopupMessageResultEventArgs> callback)
        {
            Show(text, title, PopupMessageType.Ok, callback);
        }

        /// <summary>
        /// Shows an Yes/No message .
        /// </summary>
        /// <param name="text">The messaeg text</param>
        /// <param name="callback">Custom callback for dialog</param>
        public static void Confirm(string text, Action<PopupMessageResultEventArgs> callback)
        {
            Confirm(text, string.Empty, callback);
        }

        /// <summary>
        /// Shows an Yes/No message .
        /// </summary>
        /// <param name="text">The messaeg text</param>
        /// <param name="title">Caption of the popup message. Default is empty string.</param>
        /// <param name="callback">Custom callback for dialog</param>
        public static void Confirm(string text, string title, Action<PopupMessageResultEventArgs> callback)
        {
            Show(text, title, PopupMessageType.YesNo, callback);
        }

        /// <summary>
        /// Shows an Yes/No/Cancel message .
        /// </summary>
        /// <param name="text">The messaeg text</param>
        /// <param name="callback">Custom callback for dialog</param>
        public static void ConfirmCancel(string text, Action<PopupMessageResultEventArgs> callback)
        {
            ConfirmCancel(text, string.Empty, callback);
        }

        /// <summary>
        /// Shows an Yes/No/Cancel message .
        /// </summary>
        /// <param name="text">The messaeg text</param>
        /// <param name="title">Caption of the popup message. Default is empty string.</param>
        /// <param name="callback">Custom callback for dialog</param>
        public static void ConfirmCancel(string text, string title, Action<PopupMessageResultEventArgs> callback)
        {
            Show(text, title, PopupMessageType.YesNoCancel, callback);
        }

        /// <summary>
        /// Shows a custom message. 
        /// </summary>
        /// <param name="text">The message box text.</param>
        /// <param name="title">The message box caption.</param>
        /// <param name="messageType">Message type</param>
        /// <param name="callback">Custom callback for dialog</param>
        public static void Show(string text, string title, PopupMessageType messageType, Action<PopupMessageResultEventArgs> callback)
        {
            // A second request while a popup is open is dropped, and its callback never runs.
            if (_CurrentMessage != null)
            {
                return;
            }

            _CurrentMessage = new PopupMessage { Text = text, Title = title, MessageType = messageType };

            if (callback != null)
            {
                // The callback is attached before Show, so even an immediate close reaches it.
                _CurrentMessage.MessageClosed += (sender, args) => callback(args);
            }

            _CurrentMessage.Show();
        }

        /// <summary>
        /// Called by Message Window when clicked.
        /// </summary>
        /// <param name="e">Instance containing the event data</param>
        protected override void OnDismiss(DismissEventArgs e)
        {
            MessageClose(PopupMessageResultEventArgs.Cancel);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Controls.ChildWindow.Closed" /> event
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.RoutedEventArgs" /> that contains the event data</param>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Closing turns the root visual back on; this assumes opening the window disabled it.
            Application.Current.EnableRootVisual();
        }

        private static void OnTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            ((PopupMessage)sender).MessageTextBlock.Text = (string)args.NewValue;
        }

        private static void OnMessageTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            ((PopupMessage)sender).UpdateVisualState();
        }

        private void MessageClose(PopupMessageResultEventArgs result)
        {
            // The result is stored before Close so that it is already set when the close is
            // handled.
            _result = result;

            Close();

            // The slot is cleared before the handlers run, so a callback can open a new popup.
            _CurrentMessage = null;

            if (MessageClosed != null)
            {
                MessageClosed(this, _result);
            }
        }

        private void UpdateVisualState()
        {
            // Any message type not listed here leaves the buttons as they were.
            switch (MessageType)
            {
                case PopupMessageType.Ok:
                    OkButton.Visibility = Visibility.Visible;
                    YesButton.Visibility = Visibility.Collapsed;
                    NoButton.Visibility = Visibility.Collapsed;
                    CancelButton.Visibility = Visibility.Collapsed;
                    break;
                case PopupMessageType.YesNo:
                    OkButton.Visibility = Visibility.Collapsed;
                    YesButton.Visibility = Visibility.Visible;
                    NoButton.Visibility = Visibility.Visible;
                    CancelButton.Visibility = Visibility.Collapsed;
                    break;
                case PopupMessageType.YesNoCancel:
                    OkButton.Visibility = Visibility.Collapsed;
                    YesButton.Visibility = Visibility.Visible;
                    NoButton.Visibility = Visibility.Visible;
                    CancelButton.Visibility = Visibility.Visible;
                    break;
            }
        }

        #region Events
        /// <summary>
        /// Occurs when message is closed
        /// </summary>
        public event EventHandler<PopupMessageResultEventArgs> MessageClosed;
        #endregion
    }
}
