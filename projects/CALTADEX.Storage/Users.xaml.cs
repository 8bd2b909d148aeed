using System.Windows.Controls;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    /// <summary>
    /// Список пользователей
    /// </summary>
    public partial class Users : Page
    {
        public Users()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This page has no handling when it is navigated to.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Функция запускается при навигации по страницам
        }
    }
}
