// Stands in for the part of Silverlight's navigation Page that WPF's Page lacks: OnNavigatedTo, called when a frame has shown the page.
using System.Windows.Controls;

namespace System.Windows.Navigation
{
    /// <summary>
    /// WPF's Page with Silverlight's OnNavigatedTo. The Page that the code-behind of a Silverlight page derives from is
    /// Consumer/Page.cs, compiled into that project and deriving from this class.
    /// </summary>
    public class NavigationPage : Page
    {
        private static bool _hooked;

        public NavigationPage()
        {
            if (_hooked || Application.Current == null) return;
            _hooked = true;
            Application.Current.Navigated += OnApplicationNavigated;
        }

        /// <summary>Every frame's navigation reaches the application; the page navigated to is told.</summary>
        private static void OnApplicationNavigated(object sender, NavigationEventArgs e)
        {
            var page = e.Content as NavigationPage;
            if (page != null) page.OnNavigatedTo(e);
        }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
