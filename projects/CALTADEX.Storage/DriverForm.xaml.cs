/*
 * A WPF page whose code-behind loads its XAML-defined layout in the constructor and does nothing
 * more.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using CALTADEX.Data;
using CALTADEX.Optimizer;

namespace CALTADEX.Storage
{
    public partial class DriverForm : Page
    {
        /// <summary>Конструктор
        /// </summary>
        public DriverForm()
        {
            InitializeComponent();
        }

     

        /// <summary>
        /// Navigating to this page triggers no loading or refresh.
        /// </summary>
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
