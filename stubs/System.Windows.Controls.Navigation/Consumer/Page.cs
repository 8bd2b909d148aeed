// Stands in for Silverlight's navigation Page (System.Windows.Controls.Page with OnNavigatedTo). Compiled into each project whose XAML
// roots are navigation Pages: the XAML compiler writes the base class as System.Windows.Controls.Page, and only a type compiled in the
// project itself takes that name over WPF's Page and the stand-in's (warning CS0436), so the pages' OnNavigatedTo overrides bind. XAML
// resolves Page to the stand-in's (System.Windows.Controls.Navigation's Page.cs), which this class derives from through NavigationPage.
namespace System.Windows.Controls
{
    public class Page : System.Windows.Navigation.NavigationPage
    {
    }
}
