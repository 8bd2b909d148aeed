/*
 * Asks whether screens linked to changed documents should be updated, listing them from a
 * reference count result, and passes the answer to a callback. A static flag allows only one
 * dialog at a time: ShowDialog ignores calls while it is set, and OnClosed clears it. The two
 * choice buttons close the window and report their choice. The close button and a dismiss with the
 * Cancel action both report Canceled.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class UpdateScreensDialog : ExtendedChildWindow
    {
        private static Action<UpdateScreensResult> _Callback;
        private static bool _IsInstanceOpen;

        public UpdateScreensDialog()
        {
            InitializeComponent();
            this.CloseButtonClick += this.OnCloseButtonClick;
        }

        public static void ShowDialog(ReferenceCountResult result, Action<UpdateScreensResult> callback)
        {
            if (!_IsInstanceOpen)
            {
                _IsInstanceOpen = true;

                var dialog = new UpdateScreensDialog()
                                 {
                                     DataContext = new UpdateScreensViewModel(result.Result)
                                 };
                dialog.Show();
                _Callback = callback;
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            _IsInstanceOpen = false;
        }

        protected override void OnDismiss(DismissEventArgs e)
        {
            base.OnDismiss(e);
            // Only a Cancel dismissal is reported here; the button handlers report the other
            // outcomes.
            if (e.DismissAction == DismissAction.Cancel)
            {
                _Callback(UpdateScreensResult.Canceled);
            }
        }

        private void OnDontUpdate(object sender, RoutedEventArgs e)
        {
            this.Close();
            _Callback(UpdateScreensResult.DontUpdateScreens);
        }

        private void OnUpdateAll(object sender, RoutedEventArgs e)
        {
            this.Close();
            _Callback(UpdateScreensResult.UpdateAllScreens);
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {
            _Callback(UpdateScreensResult.Canceled);
        }
    }
}
