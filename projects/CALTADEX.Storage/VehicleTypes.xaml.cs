using System.Windows.Controls;
using CALTADEX.GUI;

namespace CALTADEX.Storage
{
    /// <summary>
    /// Список типов транспортных средств
    /// </summary>
    public partial class VehicleTypes : Page
    {
        public VehicleTypes()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This list page has no handling when it is navigated to.
        /// </summary>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Функция запускается при навигации по страницам
        }
    }
}
