/*
 * Shows a modal-style connectivity error window and makes sure at most one is open at a time
 * through a static flag shared by all instances. ShowDialog opens a new window only while the flag
 * is clear, and hooks the caller's callback to the window's Closing event. OnClosed clears the
 * flag again and raises DialogClosed.
 */
using Infragistics.Prototypes.Controls;
using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Prototypes.Updater
{
    public partial class ConnectivityError : ExtendedChildWindow
    {
        /// <summary>
        /// Set by ShowDialog before the window is shown and cleared only in OnClosed, so a second
        /// ShowDialog call in between does not open a second window.
        /// </summary>
        private static bool _IsInstanceOpen = false;
        public ConnectivityError()
        {
            InitializeComponent();
        }

        public static void ShowDialog(Action callback)
        {
            if (!_IsInstanceOpen)
            {
                _IsInstanceOpen = true;
                var notification = new ConnectivityError();
                if(callback != null)
                {
                    notification.Closing += (object sender, CancelEventArgs args) =>
                        {
                            callback();
                        };
                }
                notification.UpdateLayout();
                notification.Show();
            }
            else
            {
                // With a window already open, the callback runs at once instead of waiting for the
                // open window to close.
                if (callback != null)
                    callback();
            }

        }

        public void OnOkayClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        public event EventHandler DialogClosed;

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Cleared after the base close handling; until this runs, any further ShowDialog call
            // skips opening a window.
            _IsInstanceOpen = false;
            if (DialogClosed != null)
                DialogClosed(this, System.EventArgs.Empty);
        }
    }
}
