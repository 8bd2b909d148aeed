/*
 * Asks whether to install a ready update and passes a yes/no result to the callback when the
 * window closes. ShowDialog links the content control back to the window and sets its visual state
 * before showing it. A static flag allows one window at a time; while it is set, a further call
 * answers No at once.
 */
namespace Infragistics.Prototypes.Updater.Dialogs
{
    using System;
    using System.Windows;
    using Infragistics.Prototypes.Updater.Controls;

    public partial class UpdatesReady : ExtendedChildWindow
    {
        private static bool _IsInstanceOpen;
        private YesNoResultEventArgs _result;

        public UpdatesReady()
        {
            InitializeComponent();
        }
        
        public static void ShowDialog(UpdateExperience updateExperience, bool restartEnabled, Action<YesNoResultEventArgs> callback)
        {
            if (!_IsInstanceOpen)
            {
                _IsInstanceOpen = true;
                UpdatesReady dialog = new UpdatesReady();
                // The open flag is cleared as the window closes, so the next call can show a
                // dialog again. Closing without a button leaves _result null.
                dialog.Closing += (sender, args) =>
                {
                    // The flag is cleared before the callback runs, so the callback may open the
                    // dialog again.
                    _IsInstanceOpen = false;
                    if (callback != null)
                        callback(dialog._result);
                };

                dialog.WindowContent.ParentWindow = dialog;
                // Values other than these two leave the visual state unchanged.
                switch (updateExperience)
                {
                    case UpdateExperience.UpdateToV2:
                        VisualStateManager.GoToState(dialog.WindowContent, "UpdateToV2", false);
                        break;
                    case UpdateExperience.Normal:
                        VisualStateManager.GoToState(dialog.WindowContent, "Normal", false);
                        break;
                }

                dialog.UpdateLayout();
                dialog.Show();
            }
            else
            {
                callback(YesNoResultEventArgs.No);
            }
        }

        /// <summary>
        /// The result is set before Close so the Closing handler sees it.
        /// </summary>
        public void OnInstallUpdateClick(object sender, RoutedEventArgs e)
        {            
            this._result = YesNoResultEventArgs.Yes;
            this.Close();
        }

        public void OnCancelInstallClick(object sender, RoutedEventArgs e)
        {
            this._result = YesNoResultEventArgs.No;
            this.Close();
        }

    }
}
