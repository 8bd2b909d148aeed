/*
 * Shows one NoUpdatesFound window at a time, with an OK button, and calls back when the window
 * closes. A static flag marks an open window. While the flag is set, ShowDialog shows nothing and
 * runs the callback at once. The Closing handler clears the flag before it calls back, so the
 * callback itself may open the dialog again.
 */
namespace Infragistics.Prototypes.Updater.Dialogs
{
    using System;
    using System.Windows;
    using Infragistics.Prototypes.Updater.Controls;

    public partial class NoUpdatesFound : ExtendedChildWindow
    {
        private static bool _IsInstanceOpen;

        public NoUpdatesFound()
        {
            InitializeComponent();
        }
        
        public static void ShowDialog(Action callback)
        {
            if (!_IsInstanceOpen)
            {
                _IsInstanceOpen = true;
                NoUpdatesFound dialog = new NoUpdatesFound();

                // The open flag is cleared as the window closes, so the next call can show a
                // dialog again.
                dialog.Closing += (sender, args) =>
                {
                    _IsInstanceOpen = false;
                    if (callback != null)
                        callback();
                };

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
    }
}
