/*
 * Shows a "no updates found" window, allowing at most one open at a time through a static flag.
 * Unlike the error windows, the flag is cleared and the callback run inside a Closing handler that
 * is attached even when the callback is null.
 */
using Infragistics.Prototypes.Controls;
using System;
using System.ComponentModel;
using System.Windows;

namespace Infragistics.Prototypes.Updater
{
    public partial class NoUpdatesFound : ExtendedChildWindow
    {
        private static bool _IsInstanceOpen = false;
        public NoUpdatesFound()
        {
            InitializeComponent();
        }

        public static void ShowDialog(Action callback)
        {
            if (!_IsInstanceOpen)
            {
                _IsInstanceOpen = true;
                var notification = new NoUpdatesFound();
                notification.Closing += (object sender, CancelEventArgs args) =>
                    {
                        // Clearing the flag here, on Closing rather than after close, lets a new
                        // ShowDialog open another window as soon as this one begins closing.
                        _IsInstanceOpen = false;
                        if (callback != null)
                            callback();
                    };
                notification.UpdateLayout();
                notification.Show();
            }
            else
            {
                // A second request while a window is open is not queued; its callback runs
                // immediately.
                if (callback != null)
                    callback();
            }

        }

        public void OnOkayClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
