// Stands in for Silverlight's navigation Page (System.Windows.Controls.Page of System.Windows.Controls.Navigation): an ordinary control that any panel can hold and a Frame can show, with its Title and OnNavigatedTo.
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    /// <summary>
    /// The Page that XAML names (sdk:Page, navigation:Page). WPF's Page of the same name accepts no parent but a Window or a
    /// Frame; this one is a UserControl, as Silverlight's was. Code compiled here reaches it as NavigationPage.
    /// </summary>
    public class Page : UserControl
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(Page), new PropertyMetadata(null));

        private static bool _hooked;

        public Page()
        {
            if (_hooked || Application.Current == null) return;
            _hooked = true;
            Application.Current.Navigated += OnApplicationNavigated;
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>Every frame's navigation reaches the application; the page navigated to is told.</summary>
        private static void OnApplicationNavigated(object sender, NavigationEventArgs e)
        {
            var page = e.Content as Page;
            if (page != null) page.OnNavigatedTo(e);
        }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
