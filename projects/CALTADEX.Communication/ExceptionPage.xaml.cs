/*
 * Overlay page that CommunicationRequest places over its panel after a failed request. Once
 * loaded, the page binds to itself so its markup can show ErrorDescription and pick a button from
 * the two visibility properties. A WebException counts as retryable: it shows a localized
 * can't-connect message naming the host and a Try Again button. Any other exception shows its full
 * text and a Continue button. Both buttons pass the page to AcceptPage.Do, and the request's
 * handler then reads CanRetry to decide whether to resend or report.
 */
using System;
using System.Net;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using CALTADEX.GUI;
using Infragistics.Controls.Menus;

namespace CALTADEX.Communication
{
	public partial class ExceptionPage : Page
	{
		public CommunicationRequest Request;
        public Exception Exception;

        public Boolean SetException(Exception Ex)
        {
            this.Exception = Ex;
            if (Ex is WebException) return true;
            return false;
        }
        public String ErrorDescription
        {
            get
            {
				if (Exception is WebException)
				{
					var Ub = new Uri(Request.Url, UriKind.Absolute);
					return String.Format(Localization.Localize("CantConnectError"), Ub.Host);
				}
				else
				{
					return Exception.ToString();
				}
            }
        }
        public Visibility TryAgainVisibility
        {
            get
            {
                return CanRetry ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        public Visibility ContinueVisibility
        {
            get
            {
				return CanRetry ? Visibility.Collapsed : Visibility.Visible;
            }
        }
		/// <summary>
		/// Uses the same test as SetException, so it is true exactly when the exception is a
		/// WebException.
		/// </summary>
		public Boolean CanRetry
		{
			get
			{
				if (Exception is WebException) return true;
				return false;
			}
		}

		public ExceptionPage()
		{
			InitializeComponent();
			Loaded += new RoutedEventHandler(ExceptionPage_Loaded);
		}

		void ExceptionPage_Loaded(object sender, RoutedEventArgs e)
		{
			// The DataContext is set on Loaded, so bindings resolve against this page's
			// properties.
			DataContext = this;
		}

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
		}

        private void TryAgainButton_Click_1(object sender, System.EventArgs e)
        {
            AcceptPage.Do(this);
        }

        private void ContinueButton_Click_1(object sender, System.EventArgs e)
        {
            AcceptPage.Do(this);
        }
    }
}
