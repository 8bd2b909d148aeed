/*
 * Shows the license agreement as a child window that cannot be dismissed by clicking away or
 * pressing Esc, leaving Accept and Cancel as its buttons. Each button stores a Yes or No result
 * and closes the window, and the Closing handler passes that result to the caller's callback.
 * Outside the full feature set, the anonymous-feedback checkbox is shown, and accepting saves its
 * state to the user profile.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Services;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Shell
{
    public partial class LicenseAgreement : ExtendedChildWindow
    {
        /// <summary>
        /// Holds whatever a button stored before closing, and stays null if the window closes
        /// without either button running.
        /// </summary>
        private YesNoResultEventArgs _result;
        private IShellServices _services;

        public LicenseAgreement()
        {
            InitializeComponent();
        }

        public static void ShowDialog(IShellServices services, bool collectAnonymousFeedback, Action<YesNoResultEventArgs> callback)
        {
            var licenseAgreement = new LicenseAgreement()
            {
                DismissOnClick = false,
                DismissOnEsc = false,
                CollectInfo = { IsChecked = collectAnonymousFeedback },
            };
            licenseAgreement._services = services;
            var item = licenseAgreement;
            // The feedback checkbox is made visible only when the full feature set is not active,
            // which matches the profile update in OnAcceptClick.
            if (!Infragistics.Prototypes.Activation.Features.IsFull())
            {
                item.CollectInfo.Visibility = System.Windows.Visibility.Visible;
            }
            item.AcceptButton.Focus();
            item.AgreementLink.NavigateUri = new System.Uri(SR.UrlLicenseTermsAndConditions);
            if (callback != null)
            {
                // The lambda reads _result when the window closes, so both buttons set it before
                // calling Close.
                licenseAgreement.Closing += (sender, args) => callback(item._result);
            }

            item.UpdateLayout();
            item.Show();
        }

        public void OnAcceptClick(object sender, RoutedEventArgs e)
        {
            _result = YesNoResultEventArgs.Yes;

            if (!Infragistics.Prototypes.Activation.Features.IsFull())
            {
                // Only the feedback choice is passed, and the other three profile arguments are
                // left null.
                _services.UpdateUserProfile(CollectInfo.IsChecked == true, null, null, null);
            }

            Close();
        }

        public void OnCancelClick(object sender, RoutedEventArgs e)
        {
            _result = YesNoResultEventArgs.No;
            Close();
        }
    }
}
