/*
 * Confirmation child window built around two caller-supplied callbacks; each button closes the
 * window and then runs its matching callback, so a click runs exactly one of them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Documents;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public partial class OpenProjectVersionWarning : ExtendedChildWindow
    {
        readonly Action _cancel;
        readonly Action _confirm;

        public OpenProjectVersionWarning(Action confirm, Action cancel)
        {
            _confirm = confirm;
            _cancel = cancel;
            InitializeComponent();
        }

        /// <summary>
        /// Constructs and shows the window; the callbacks sit in readonly fields, so each window
        /// keeps the pair it was created with.
        /// </summary>
        public static void ShowDialog(Action confirm, Action cancel)
        {
            OpenProjectVersionWarning dlg = new OpenProjectVersionWarning(confirm, cancel);
            dlg.Show();
        }

        /// <summary>
        /// Closes first and then calls the callback; neither field is checked for null, so callers
        /// must pass non-null actions.
        /// </summary>
        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.Close();
            _cancel();
        }

        private void OnConfirm(object sender, RoutedEventArgs e)
        {
            this.Close();
            _confirm();
        }


    }
}
