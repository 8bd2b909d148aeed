/*
 * When the page loads, it points its inner frame at the entities page, checks isolated storage for
 * at least 50 MB of free space, and, if space is short, queues a dialog offering a larger quota
 * before initialising the storage cache. Any exception during that setup is swallowed, so the page
 * still shows. One button raises the quota by 10 MB directly, and another switches the UI culture
 * to German.
 */
using System;
using System.Globalization;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using CALTADEX.GUI;
using CALTADEX.Storage;

namespace CALTADEX.Client
{
    public partial class Desktop : Page
    {
        public Desktop()
        {
            InitializeComponent();
            Loaded += (sender, args) =>
            {
                MainFrame.Navigate(new Uri("/CALTADEX.Storage.Client;component/Entities.xaml", UriKind.Relative));
                try
                {
                    using (IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication())
                    {
                        // 52428800 bytes is 50 × 1024 × 1024, so 50 MB.
                        long requiredSpace = 52428800L;
                        if (store.AvailableFreeSpace < requiredSpace)
                        {
                            // The proposed quota is an absolute size: the current quota plus twice
                            // the shortfall threshold. For example, a 100 MB quota becomes 200 MB.
                            long newQuota = store.Quota + requiredSpace * 2L;
                            // IncreaseQuotaTo succeeds only from a user-initiated event, so the
                            // increase is left to the dialog's button instead of being requested
                            // here.
                            Deployment.Current.Dispatcher.BeginInvoke(() =>
                            {
                                IncreaseQuota dialog = new IncreaseQuota();
                                dialog.NewQuota = newQuota;
                                CALTADEX.GUI.Desktop.ShowModal(dialog, null, () => { });
                            });
                        }
                        // This runs right after the dialog is queued, before the user has answered
                        // it, so the cache starts with whatever quota exists now.
                        StorageCache.InitDb();
                    }
                }
                catch (Exception)
                {
                }
            };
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
                    // This raises the quota by 10 MB (10 × 1024 × 1024). It is called directly
                    // here because a button click counts as user-initiated.
                    long requiredSpace = 10485760L;
                    if (store.AvailableFreeSpace < requiredSpace)
                    {
                        store.IncreaseQuotaTo(store.Quota + requiredSpace);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            LocalizationManager.ChangeCulture(new CultureInfo("de"));
        }
    }
}
