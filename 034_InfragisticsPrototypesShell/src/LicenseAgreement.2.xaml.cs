/*
 * Presents the license agreement in a child window and reports whether the user accepted it. It
 * also adds the profile check that decides when the agreement must be shown. ShowDialog builds a
 * window that a click or Escape cannot dismiss, seeds the feedback checkbox, and passes the chosen
 * result to the callback while the window is closing. The accept and cancel handlers record the
 * result before closing, so the callback sees it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Shell.Controls;

namespace Infragistics.Prototypes.Shell
{
    public partial class LicenseAgreement : ExtendedChildWindow
    {
        private YesNoResultEventArgs _result;
        
        private IShellServices _services;

        public LicenseAgreement()
        {
            InitializeComponent();
        }

        public static void ShowDialog(IShellServices services, bool collectAnonymousFeedback, Action<YesNoResultEventArgs> callback)
        {
            var licenseAgreement = new LicenseAgreement { DismissOnClick = false, DismissOnEsc = false };

            licenseAgreement.CollectInfo.IsChecked = collectAnonymousFeedback;
            licenseAgreement._services = services;
            var instance = licenseAgreement;

            if (EnvironmentHelper.IsWin)
            {
                // On Windows the feedback option is hidden, and OnAcceptClick saves it only on
                // Mac.
                instance.CollectInfo.Visibility = Visibility.Collapsed;
            }

            instance.AcceptButton.Focus();
            instance.AgreementLink.NavigateUri = new Uri(SR.UrlLicenseTermsAndConditions);
            if (callback != null)
            {
                instance.Closing += (sender, args) => callback.Invoke(instance._result);
            }
            instance.UpdateLayout();
            instance.Show();
        }

        public void OnAcceptClick(object sender, RoutedEventArgs e)
        {
            _result = YesNoResultEventArgs.Yes;
            if (EnvironmentHelper.IsMac)
            {
                // An indeterminate checkbox counts as not agreeing to collect feedback.
                _services.UpdateUserProfile(CollectInfo.IsChecked ?? false, null, null);
            }
            Close();
        }

        public void OnCancelClick(object sender, RoutedEventArgs e)
        {
            _result = YesNoResultEventArgs.No;
            Close();
        }
    }

    public static class UserRootExtensions
    {
        public static bool ShouldAcceptLicenseAgreement(this UserRoot userRoot)
            {
            // With the constant at 1, a profile that accepted version 0 gets true, and a stored
            // version of 1 or higher gets false.
            return userRoot.Profile.LicenseAgreementVersionAccepted < AppConfig.LicenseAgreementVersion;
            }
    }
}
