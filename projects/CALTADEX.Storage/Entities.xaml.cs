/*
 * A WPF page whose code-behind loads its XAML layout and takes no action when navigated to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace CALTADEX.Storage
{
    public partial class Entities : Page
    {
        /// <summary>Конструктор
        /// </summary>
        public Entities()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
