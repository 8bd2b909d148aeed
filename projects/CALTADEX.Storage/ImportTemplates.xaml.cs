/*
 * Code-behind for a WPF page that loads its XAML markup and binds to itself.
 */
using System.Windows.Controls;

namespace CALTADEX.Storage
{
    public partial class ImportTemplates : Page
    {
        public ImportTemplates()
        {
            InitializeComponent();
            // Markup bindings without an explicit source now resolve against this page's own
            // properties.
            DataContext = this;
        }
        
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {

        }
    }
}
