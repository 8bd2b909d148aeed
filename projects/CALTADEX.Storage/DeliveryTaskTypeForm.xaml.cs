/*
 * Page for editing a delivery task type; once loaded, it puts its Name field straight into edit
 * mode.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Media.Animation;
using CALTADEX.Data;

namespace CALTADEX.Storage
{
   public partial class DeliveryTaskTypeForm : Page
   {
      public DeliveryTaskTypeForm()
      {
         InitializeComponent();
         Loaded += DeliveryTaskTypeForm_Loaded;
      }

      private void DeliveryTaskTypeForm_Loaded(object sender, RoutedEventArgs e)
      {
         Name.IsEditing = true;
      }

      protected override void OnNavigatedTo(NavigationEventArgs e)
      {
      }
   }
}
