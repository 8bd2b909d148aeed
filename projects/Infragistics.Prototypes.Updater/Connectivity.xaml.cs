/*
 * Shows one connectivity error window at a time and reports back through a callback when that
 * window closes. A static flag blocks a second window: while one is open, ShowDialog shows nothing
 * and runs the callback at once. OnClosed clears the flag and then raises DialogClosed.
 */
namespace Infragistics.Prototypes.Updater
{
    using System;
    using System.Windows;
    using Infragistics.Prototypes.Updater.Controls;

    public partial class ConnectivityError : ExtendedChildWindow
    {
        /// <summary>
        /// Shared by every instance; it is true from ShowDialog until OnClosed runs.
        /// </summary>
        private static bool _IsInstanceOpen;

        public ConnectivityError()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Occurs when Dialog closes
        /// </summary>
        public event EventHandler DialogClosed;
        public static void ShowDialog(Action callback)
        {
            if (!_IsInstanceOpen)
            {
                _IsInstanceOpen = true;
                ConnectivityError dialog = new ConnectivityError();

                if (callback != null)
                {
                    // The callback is attached to both Closing and DialogClosed and runs on the
                    // first of them only.
                    var invoked = false;
                    Action once = () => { if (!invoked) { invoked = true; callback(); } };
                    dialog.DialogClosed += (sender, args) => once();
                    dialog.Closing += (sender, args) => once();
                }

                dialog.UpdateLayout();
                dialog.Show();
            }
            else
            {
                callback();
            }
        }

        public void OnOkayClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The flag is cleared before DialogClosed is raised, so a handler or callback run from
        /// that event can open a new dialog.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            _IsInstanceOpen = false;
            if (DialogClosed != null)
            {
                DialogClosed(this, new EventArgs());
            }
        }
    }
}
