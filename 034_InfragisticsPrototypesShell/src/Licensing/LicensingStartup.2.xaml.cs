/*
 * Startup licensing page that reports to analytics when it loads with an expired trial, and lets a
 * click on the expired-license area run the view model's Reset command, which acts only in a
 * development version.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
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

        /// <summary>
        /// DataContext must already be a LicensingViewModel when Loaded fires; the direct cast
        /// throws otherwise.
        /// </summary>
        void LicensingStartup_Loaded(object sender, RoutedEventArgs e)
        {
            LicensingViewModel vm = (LicensingViewModel)DataContext;
            if (vm.IsTrialExpired)
            {
                AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AStartWithTrialExpired);
            }
        }

        private void OnLicenseExpiredClick(object sender, MouseButtonEventArgs e)
        {
            LicensingViewModel vm = (LicensingViewModel)DataContext;
            vm.Reset.Execute();
        }
    }
}
