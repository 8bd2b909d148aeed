/*
 * Shows an update error window, allowing at most one open at a time through a static flag.
 * ShowDialog opens a window only when the flag is clear and ties the callback to Closing. OnClosed
 * resets the flag and raises DialogClosed for listeners.
 */
using Infragistics.Prototypes.Controls;
using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Prototypes.Updater
{
    public partial class UpdateError : ExtendedChildWindow
    {
        private static bool _IsInstanceOpen = false;
        public UpdateError()
        {
            InitializeComponent();
        }

        public static void ShowDialog(Action callback)
        {
            if (!_IsInstanceOpen)
            {
                _IsInstanceOpen = true;
                var notification = new UpdateError();
                // With no callback, no Closing handler is attached; the flag is still reset
                // through OnClosed.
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
                // When a window is already showing, the caller is not blocked: its callback runs
                // straight away.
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
            // Resetting the flag here reopens the way for the next ShowDialog call.
            _IsInstanceOpen = false;
            if (DialogClosed != null)
                DialogClosed(this, System.EventArgs.Empty);
        }
    }
}
