/*
 * Warning dialog that takes two callbacks. Whichever button is pressed closes the window first and
 * then runs only its own action: confirm or cancel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public partial class OpenProjectVersionWarning : ExtendedChildWindow
    {
        private readonly Action _cancel;
        private readonly Action _confirm;

        public OpenProjectVersionWarning(Action confirm, Action cancel)
        {
            _confirm = confirm;
            _cancel = cancel;

            InitializeComponent();
        }

        // \brief opens the dialog
        public static void ShowDialog(Action confirm, Action cancel)
        {
            var dialog = new OpenProjectVersionWarning(confirm, cancel);
            dialog.Show();
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            // The window closes before the callback runs, so anything the callback opens appears
            // after this dialog is gone.
            Close();
            _cancel();
        }

        private void OnConfirm(object sender, RoutedEventArgs e)
        {
            Close();
            _confirm();
        }
    }
}
