/*
 * Code-behind for the jam areas page: the constructor only loads the XAML content, and navigating
 * to the page adds no further behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    public partial class JamAreas : Page
    {
        public JamAreas()
        {
            InitializeComponent();
        }

        // Выполняется при переходе на эту страницу
        protected override void OnNavigatedTo(NavigationEventArgs e)
        { }
    }
}
