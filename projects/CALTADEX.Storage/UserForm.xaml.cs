using System.Windows.Controls;
using CALTADEX.Data;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    /// <summary>
    /// Страница ввода пользователя (TFileStorage.SetUser)
    /// </summary>
    public partial class UserForm : Page
    {
        public UserForm()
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
