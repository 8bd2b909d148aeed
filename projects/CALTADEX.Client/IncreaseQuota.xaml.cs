/*
 * This confirmation page raises the isolated-storage quota to NewQuota, which the caller sets
 * before showing it. The page is accepted whether or not the increase succeeded.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using CALTADEX.GUI;

namespace CALTADEX.Client
{
    public partial class IncreaseQuota : Page
    {
        /// <summary>
        /// This is the absolute target size in bytes, not an increment.
        /// </summary>
        public long NewQuota;

        public IncreaseQuota()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // Calling this inside the button click meets IncreaseQuotaTo's requirement of
                    // a user-initiated event. A refusal or failure is swallowed.
                    store.IncreaseQuotaTo(NewQuota);
                }
            }
            catch (Exception)
            {
            }
            AcceptPage.Do(this);
        }
    }
}
