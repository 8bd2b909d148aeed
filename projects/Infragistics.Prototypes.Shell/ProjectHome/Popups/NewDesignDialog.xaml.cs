/*
 * New-design popup that uses a static slot so only one can be open, and a second Show is ignored.
 * Dismissal, CloseCurrent and the new-design click all end in MessageClose, which stores the
 * result, closes the window, clears the slot and then raises MessageClosed. Results are two shared
 * instances of NewDesignDialogResultEventArgs, told apart by reference.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ProjectHome.Popups
{
    public partial class NewDesignDialog : ExtendedChildWindow
    {
        private static NewDesignDialog _CurrentMessage;
        private NewDesignDialogResultEventArgs _result;

        public NewDesignDialog()
        {
            InitializeComponent();
            // Cancel is the default, so Result reports Cancel unless a design was chosen.
            _result = NewDesignDialogResultEventArgs.Cancel;
        }

        public static bool IsShowing { get { return _CurrentMessage != null; } }
        public NewDesignDialogResultEventArgs Result { get { return _result; } }

        public static void CloseCurrent()
        {
            _CurrentMessage.MessageClose(NewDesignDialogResultEventArgs.Cancel);
        }

 
        public static void Show(IShellServices services, Action<NewDesignDialogResultEventArgs> callback)
        {
            if (_CurrentMessage != null)
                return;

            _CurrentMessage = new NewDesignDialog();
            if (callback != null)
                _CurrentMessage.MessageClosed += (sender, args) => callback(args);

            _CurrentMessage.Show();
            // The panel receives the shell services only after the window has been shown.
            _CurrentMessage.NewDesignPanel.Prepare(services);
        }

        protected override void OnDismiss(DismissEventArgs e)
        {
            base.OnDismiss(e);
            // If dismissed through mouse down outside message, raise cancel.
            MessageClose(NewDesignDialogResultEventArgs.Cancel);
        }

        private void MessageClose(NewDesignDialogResultEventArgs result)
        {
            _result = result;
            Close();
            // The slot is cleared before the event is raised, so a callback can open the dialog
            // again.
            _CurrentMessage = null;

            if (MessageClosed != null)
                MessageClosed(this, _result);
        }

        private void OnNewDesignClick(object sender, EventArgs e)
        {
            // This is the only path that produces DesignSelected; every other close reports
            // Cancel.
            MessageClose(NewDesignDialogResultEventArgs.DesignSelected);
        }

        public event EventHandler<NewDesignDialogResultEventArgs> MessageClosed;
    }

    public class NewDesignDialogResultEventArgs : EventArgs
    {
        /// <summary>
        /// The private constructor limits the possible values to the two static instances below.
        /// </summary>
        private NewDesignDialogResultEventArgs() { }

        private static readonly NewDesignDialogResultEventArgs _DesignSelected = new NewDesignDialogResultEventArgs();
        public static NewDesignDialogResultEventArgs DesignSelected { get { return _DesignSelected; } }

        private static readonly NewDesignDialogResultEventArgs _Cancel = new NewDesignDialogResultEventArgs();
        public static NewDesignDialogResultEventArgs Cancel { get { return _Cancel; } }

        /// <summary>
        /// Identity checks are enough because only these two instances are ever created.
        /// </summary>
        public bool IsDesignSelected { get { return ReferenceEquals(this, _DesignSelected); } }
        public bool IsCancel { get { return ReferenceEquals(this, _Cancel); } }
    }
}
