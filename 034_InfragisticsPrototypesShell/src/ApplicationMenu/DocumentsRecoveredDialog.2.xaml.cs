/*
 * Shows one dialog after unsaved work has been recovered and reports the user's choice through a
 * callback. All state is static, so ShowDialog ignores calls, callbacks included, while a dialog
 * is already open, and OnClosed clears the flag so the next call can open one. Prepare must supply
 * the view model before the crash-report button is used.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class DocumentsRecoveredDialog : ExtendedChildWindow
    {
        private static HelpAboutViewModel _HelpAboutViewModel;
        private static Action _Callback;
        private static bool _IsInstanceOpen;

        public DocumentsRecoveredDialog()
        {
            InitializeComponent();
            AdjustWidth();
        }

        public static void ShowDialog(Action callback)
        {
            if (!_IsInstanceOpen)
            {
                _IsInstanceOpen = true;

                var popup = new DocumentsRecoveredDialog();
                popup.Show();

                // The callback is stored after Show. Both buttons close the window and then invoke
                // it, so it must be non-null.
                _Callback = callback;
            }
        }

        public static void Prepare(HelpAboutViewModel helpAboutViewModel)
        {
            _HelpAboutViewModel = helpAboutViewModel;
        }

        protected override void OnClosed(EventArgs e)
        {
            _IsInstanceOpen = false;
        }

        private void AdjustWidth()
        {
            Width = 4000;
        }

        private void OnDismissRestoreUnsavedWork(object sender, RoutedEventArgs e)
        {
            Close();
            _Callback();
        }

        private void OnSendCrash(object sender, RoutedEventArgs e)
        {
            // Builds a mail link from path-encoded resources for the recipient, subject and body.
            // The body includes the diagnostic text from the view model passed to Prepare.
            HyperlinkLoader.Open(new Uri("mailto:" + SR.ErrorDialog_ReportMail.PathEncode() +
                                         "?subject=" + SR.AutoRecover_SendCrashSubject.PathEncode() +
                                         "&body=" + SR.AutoRecover_SendCrashBody(_HelpAboutViewModel.AllInfo).PathEncode()));
            Close();
            _Callback();
        }
    }
}
