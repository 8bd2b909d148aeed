/*
 * Page for entering a vehicle; its only logic refreshes the data bindings once the page has
 * loaded.
 */
using System.Windows.Controls;
using CALTADEX.Data;
using CALTADEX.GUI;
using System.Windows;
using Infragistics.Controls.Editors;
using Infragistics.Controls.Menus;

namespace CALTADEX.Storage
{
    /// <summary>
    /// Страница ввода транспортного средства (TFileStorage.SetVehicle)
    /// </summary>
    public partial class VehicleForm : Page
    {
        public VehicleForm()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(VehicleForm_Loaded);
        }

        void VehicleForm_Loaded(object sender, RoutedEventArgs e)
        {
            // Setting DataContext to null and back to the same object makes every binding
            // re-evaluate against it.
            object dc = DataContext;
            DataContext = null;
            DataContext = dc;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Функция запускается при навигации по страницам
        }
    }
}
