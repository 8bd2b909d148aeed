/*
 * Startup licensing view that expects a LicensingViewModel as its DataContext. When the view
 * loads, it records an analytics event if the trial has expired and key storage is available.
 * Clicking the expired-license notice runs the view model's Reset command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Infragistics.Prototypes.Services.Analytics;

namespace Infragistics.Prototypes.Shell.Licensing
{
    public partial class LicensingStartup : UserControl
    {
        public LicensingStartup()
        {
            InitializeComponent();

            Loaded += LicensingStartup_Loaded;
        }

        private void LicensingStartup_Loaded(object sender, RoutedEventArgs e)
        {
            // This is a direct cast, so a DataContext of another type throws here, and a null
            // DataContext fails on the next line.
            var viewModel = (LicensingViewModel)DataContext;
            if (viewModel.IsKeyStorageEnabled && viewModel.IsTrialExpired)
            {
                AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AStartWithTrialExpired);
            }
        }

        void OnLicenseExpiredClick(object sender, MouseButtonEventArgs e)
        {
            var licensingViewModel = (LicensingViewModel)DataContext;
            // Reset only has an effect in development versions, as OnReset checks.
            licensingViewModel.Reset.Execute();
        }
    }
}
