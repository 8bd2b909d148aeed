/*
 * Message page with OK and Cancel that reports the chosen button through the OnComplete callback.
 * The static Show finds the page containing a given element and passes it, with the text and
 * callback, to MessagePage.ShowMessage. The Escape key reports Cancel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace CALTADEX.GUI
{
    public partial class Message : Page
    {
        /// <summary>
        /// Receives the button that closed the message. Every caller checks it for null first.
        /// </summary>
        public Action<Buttons> OnComplete;
        /// <summary>
        /// Explicit values 1 and 2.
        /// </summary>
        public enum Buttons { OK = 1, Cancel = 2 }

        private string _Text;
        /// <summary>
        /// Plain field-backed property without change notification. Bindings see whatever value is
        /// present when they are evaluated, after Loaded sets the DataContext.
        /// </summary>
        public string Text { get => _Text; set => _Text = value; }


        public static void Show(UIElement Base, string Text, Action<Buttons> OnComplete)
        {
            // Base must sit somewhere under a Page, because the page found here is what
            // MessagePage receives.
            Page Page = Base.FindParentOfType<Page>();
            MessagePage.ShowMessage(Page, Text, OnComplete);
        }

        public Message()
        {
            InitializeComponent();
            Loaded += (Sender, Args) =>
            {
                DataContext = this;
                // Taking focus lets this page receive the key events handled below.
                Focus();
            };
            KeyDown += new KeyEventHandler(Message_KeyDown);
            KeyUp += new KeyEventHandler(Message_KeyUp);
        }

        /// <summary>
        /// Escape on key press reports Cancel.
        /// </summary>
        void Message_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (OnComplete != null)
                {
                    OnComplete(Buttons.Cancel);
                }
            }
        }

        /// <summary>
        /// Escape on key release reports Cancel as well.
        /// </summary>
        void Message_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (OnComplete != null)
                {
                    OnComplete(Buttons.Cancel);
                }
            }
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// The OK button reports Buttons.OK.
        /// </summary>
        private void OKButton_Click_1(object sender, EventArgs e)
        {
            if (OnComplete != null)
            {
                OnComplete(Buttons.OK);
            }
        }

        /// <summary>
        /// The Cancel button reports Buttons.Cancel.
        /// </summary>
        private void CancelButton_Click_1(object sender, EventArgs e)
        {
            if (OnComplete != null)
            {
                OnComplete(Buttons.Cancel);
            }
        }

    }
}
