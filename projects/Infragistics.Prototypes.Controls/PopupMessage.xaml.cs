/*
 * Shows a modal message with an Ok, Yes/No, Yes/No/Cancel or Yes/Cancel button set, and reports
 * which choice closed it. The static Show, Confirm and ConfirmCancel overloads all funnel into one
 * Show that builds a PopupMessage, keeps it in the static _CurrentMessage and wires an optional
 * callback to MessageClosed. Every way out, a button or a dismissal, goes through MessageClose,
 * which stores the result, closes the window, clears _CurrentMessage and then raises
 * MessageClosed. Only one message can be up at a time: while _CurrentMessage is set, further Show
 * calls return without showing anything or calling their callback.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Infragistics.Prototypes.Controls
{
    public partial class PopupMessage : ExtendedChildWindow
    {
        /// <summary>
        /// The message now on screen, or null; IsShowing and the single-message rule in Show both
        /// depend on it.
        /// </summary>
        private static PopupMessage _CurrentMessage;
        /// <summary>
        /// Defaults to YesNo; its change callback redraws the button set.
        /// </summary>
        public static readonly DependencyProperty MessageTypeProperty = DependencyProperty.Register( "MessageType", typeof ( PopupMessageType ), typeof ( PopupMessage ), new PropertyMetadata( PopupMessageType.YesNo, OnMessageTypeChanged ) );
        /// <summary>
        /// Defaults to empty; its change callback copies the value into MessageTextBlock.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register( "Text", typeof ( String ), typeof ( PopupMessage ), new PropertyMetadata( String.Empty, OnTextChanged ) );
        
        private PopupMessageResultEventArgs _result;
        public event EventHandler<PopupMessageResultEventArgs> MessageClosed;

        public PopupMessage()
        {
            InitializeComponent();
            
            // Cancel is the result until a button or a dismissal sets another one.
            this._result = PopupMessageResultEventArgs.Cancel;
            this.OkButton.Click += ( sender, args ) => MessageClose( PopupMessageResultEventArgs.Ok );
            this.YesButton.Click += ( sender, args ) => MessageClose( PopupMessageResultEventArgs.Yes );
            this.NoButton.Click += ( sender, args ) => MessageClose( PopupMessageResultEventArgs.No );
            this.CancelButton.Click += ( sender, args ) => MessageClose( PopupMessageResultEventArgs.Cancel );

            // Needed for the default MessageType: the change callback fires only when the value
            // differs, so a message left at YesNo would otherwise keep the buttons' template
            // visibility.
            this.UpdateVisualState();
        }

        public static Boolean IsShowing
        {
            get { return _CurrentMessage != null; }
        }

        public PopupMessageType MessageType
        {
            get { return (PopupMessageType)GetValue( MessageTypeProperty ); }
            set { SetValue( MessageTypeProperty, value ); }
        }

        public String Text
        {
            get { return (String)GetValue( TextProperty ); }
            set { SetValue( TextProperty, value ); }
        }

        public PopupMessageResultEventArgs Result
        {
            get { return this._result; }
        }

        public static void CloseCurrent()
        {
            // Closes the current message as if cancelled, so its callback receives Cancel.
            PopupMessage._CurrentMessage.MessageClose( PopupMessageResultEventArgs.Cancel );
        }

        public static void Show( String text )
        {
            PopupMessage.Show( text, String.Empty, null );
        }

        public static void Show( String text, Action<PopupMessageResultEventArgs> callback )
        {
            PopupMessage.Show( text, String.Empty, callback );
        }

        public static void Show( String text, String title, Action<PopupMessageResultEventArgs> callback )
        {
            // A plain message gets an empty title by default and a single Ok button.
            PopupMessage.Show( text, title, PopupMessageType.Ok, callback );
        }

        public static void Confirm( String text, Action<PopupMessageResultEventArgs> callback )
        {
            PopupMessage.Confirm( text, String.Empty, callback );
        }

        public static void Confirm( String text, String title, Action<PopupMessageResultEventArgs> callback )
        {
            // Confirm always uses YesNo.
            PopupMessage.Show( text, title, PopupMessageType.YesNo, callback );
        }

        public static void ConfirmCancel( String text, Action<PopupMessageResultEventArgs> callback, bool includeNo = true )
        {
            PopupMessage.ConfirmCancel( text, String.Empty, callback, includeNo);
        }

        public static void ConfirmCancel( String text, String title, Action<PopupMessageResultEventArgs> callback, bool includeNo = true )
        {
            // includeNo picks YesNoCancel when true and YesCancel when false.
            PopupMessage.Show( text, title, includeNo ? PopupMessageType.YesNoCancel : PopupMessageType.YesCancel, callback );
        }

        public static void Show( String text, String title, PopupMessageType messageType, Action<PopupMessageResultEventArgs> callback )
        {
            if ( PopupMessage._CurrentMessage != null )
            {
                // A second request while one message is open is dropped silently, callback
                // included.
                return;
            }
            
            PopupMessage._CurrentMessage = new PopupMessage {
                Text = text,
                Title = title,
                MessageType = messageType,
            };

            if ( callback != null )
            {
                PopupMessage._CurrentMessage.MessageClosed += ( sender, args ) => {
                    callback( args );
                };
            }

            // Returns as soon as the window is shown; the answer arrives later through the
            // callback, not as a return value.
            PopupMessage._CurrentMessage.Show();
        }

        protected override void OnDismiss( DismissEventArgs e )
        {
            base.OnDismiss( e );
            // A dismissal counts as Cancel.
            this.MessageClose( PopupMessageResultEventArgs.Cancel );
        }

        private static void OnTextChanged( DependencyObject sender, DependencyPropertyChangedEventArgs args )
        {
            ( (PopupMessage)sender ).MessageTextBlock.Text = (String)args.NewValue;
        }

        private static void OnMessageTypeChanged( DependencyObject sender, DependencyPropertyChangedEventArgs args )
        {
            ( (PopupMessage)sender ).UpdateVisualState();
        }

        private void MessageClose( PopupMessageResultEventArgs result )
        {
            _result = result;            
            this.Close();
            // Cleared before MessageClosed is raised so a callback may show a follow-up message
            // without being turned away by the single-message check.
            PopupMessage._CurrentMessage = null;
            
            if ( this.MessageClosed != null )
            {
                this.MessageClosed( this, this._result );
            }
        }

        private void UpdateVisualState()
        {
            // Each case sets all four buttons, so switching types never leaves a button from the
            // previous set visible.
            switch ( this.MessageType )
            {
                case PopupMessageType.Ok:
                    this.OkButton.Visibility = Visibility.Visible;
                    this.YesButton.Visibility = Visibility.Collapsed;
                    this.NoButton.Visibility = Visibility.Collapsed;
                    this.CancelButton.Visibility = Visibility.Collapsed;
                    break;
                case PopupMessageType.YesNo:
                    this.OkButton.Visibility = Visibility.Collapsed;
                    this.YesButton.Visibility = Visibility.Visible;
                    this.NoButton.Visibility = Visibility.Visible;
                    this.CancelButton.Visibility = Visibility.Collapsed;
                    break;
                case PopupMessageType.YesNoCancel:
                    this.OkButton.Visibility = Visibility.Collapsed;
                    this.YesButton.Visibility = Visibility.Visible;
                    this.NoButton.Visibility = Visibility.Visible;
                    this.CancelButton.Visibility = Visibility.Visible;
                    break;
                case PopupMessageType.YesCancel:
                    this.OkButton.Visibility = Visibility.Collapsed;
                    this.YesButton.Visibility = Visibility.Visible;
                    this.NoButton.Visibility = Visibility.Collapsed;
                    this.CancelButton.Visibility = Visibility.Visible;
                    break;
            }
        }
    }
}
