/*
 * A WPF page whose code-behind loads its XAML layout; its navigation and grid-loaded handlers
 * perform no work.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
    public partial class Drivers : Page
    {
        /// <summary>Конструктор
        /// </summary>
        public Drivers()
        {
            InitializeComponent();
        }

        /// <summary>
        /// No data is loaded on navigation.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// The grid's Loaded event currently leaves it unchanged.
        /// </summary>
        private void EntityGrid_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
