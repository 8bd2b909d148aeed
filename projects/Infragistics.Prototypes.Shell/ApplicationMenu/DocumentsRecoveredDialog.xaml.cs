/*
 * Shows one recovered-documents window at a time and reports back through a callback once the user
 * picks an option. ShowDialog sets a static open flag and OnClosed clears it, so a ShowDialog call
 * while a dialog is open is ignored, callback included. Prepare must run before the crash-report
 * button is used, because that handler reads the static help view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public partial class DocumentsRecoveredDialog : ExtendedChildWindow
    {

        private static HelpAboutViewModel _HelpAboutViewModel;

        /// <summary>
        /// Static so the handlers of the open instance can reach the callback given to ShowDialog;
        /// each accepted ShowDialog call replaces it.
        /// </summary>
        private static Action _Callback;
        private static bool _IsInstanceOpen;
        
        public DocumentsRecoveredDialog()
        {
            InitializeComponent();
            this.AdjustWidth();
        }

        public static void ShowDialog(Action callback)
        {
            if (!_IsInstanceOpen)
            {
                _IsInstanceOpen = true;

                var dialog = new DocumentsRecoveredDialog();
                dialog.Show();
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
            this.Width = 4000;
        }

        private void OnDismissRestoreUnsavedWork(object sender, RoutedEventArgs e)
        {
            this.Close();
            _Callback();
        }

        private void OnSendCrash(object sender, RoutedEventArgs e)
        {
            // Builds a mail link from the report address, a subject and a body made from the help
            // view model's full info text, then closes and notifies the caller as dismiss does.
            HyperlinkLoader.OpenMailUrl(SR.ErrorDialog_ReportMail, SR.AutoRecover_SendCrashSubject,
                                        SR.AutoRecover_SendCrashBody(_HelpAboutViewModel.AllInfo));
            this.Close();
            _Callback();
        }
    }
}
