/*
 * Navigation page that only loads its XAML content; arriving at it does nothing more.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;

namespace CALTADEX.Maps
{
    public partial class Overview : Page
    {
        public Overview()
        {
            InitializeComponent();
        }


        // Выполняется, когда пользователь переходит на эту страницу.

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
