// Stands in for Silverlight's navigation Page under a name of its own: System.Windows.Controls.Page (Page.cs) is WPF's name too.
using System.Windows.Controls;

namespace System.Windows.Navigation
{
    /// <summary>
    /// The name by which code compiled here derives from the navigation Page (Page.cs): each project with pages compiles
    /// Consumer/Page.cs, whose System.Windows.Controls.Page derives from this class, and CALTADEX.GUI's helpers take it.
    /// </summary>
    public class NavigationPage : Page
    {
    }
}
