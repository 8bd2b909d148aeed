/*
 * Content control for the UpdatesFound window. Each button handler forwards to ParentWindow, which
 * must be set before any click; UpdateDialogControls sets it.
 */
namespace Infragistics.Prototypes.Updater.Dialogs
{
    using System.Windows;
    using System.Windows.Controls;

    public partial class UpdatesFoundContent : UserControl
    {
        public UpdatesFoundContent()
        {
            this.InitializeComponent();
        }

        public UpdatesFound ParentWindow { get; set; }

        private void OnLearnMoreClick(object sender, RoutedEventArgs e)
        {
            this.ParentWindow.OnUpgradeToV2Click(sender, e);
        }     

        private void OnCancelDownloadClick(object sender, RoutedEventArgs e)
        {
            this.ParentWindow.OnCancelDownloadClick(sender, e);
        }

        private void OnConfirmDownloadClick(object sender, RoutedEventArgs e)
        {
            this.ParentWindow.OnConfirmDownloadClick(sender, e);
        }

        /// <summary>
        /// Reuses the confirm handler, so the PrimaryActionLink rule decides between opening the
        /// link and reporting Yes.
        /// </summary>
        private void OnDownloadV2Click(object sender, RoutedEventArgs e)
        {
            this.ParentWindow.OnConfirmDownloadClick(sender, e);
        }
    }
}
