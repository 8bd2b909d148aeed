/*
 * A delivery point page whose only code-behind work is to put the Name editor into editing mode
 * once the page has loaded.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace CALTADEX.Storage
{
    public partial class DeliveryPointForm : Page
    {
        public DeliveryPointForm()
        {
            InitializeComponent();
            this.Loaded += new System.Windows.RoutedEventHandler(DeliveryPointForm_Loaded);
        }

        void DeliveryPointForm_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            Name.IsEditing = true;
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
        }
    }
}
