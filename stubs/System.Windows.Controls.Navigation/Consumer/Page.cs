// Stands in for Silverlight's navigation Page (System.Windows.Controls.Page with OnNavigatedTo). Compiled into each project whose XAML
// roots are navigation Pages: the XAML compiler writes the base class as System.Windows.Controls.Page, and only a type compiled in the
// project itself takes that name over WPF's Page (warning CS0436), so the pages' OnNavigatedTo overrides bind. XAML still resolves Page
// to WPF's through the forward in System.Windows.Controls.Navigation, which this class derives from.
namespace System.Windows.Controls
{
    public class Page : System.Windows.Navigation.NavigationPage
    {
    }
}
