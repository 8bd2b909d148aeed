#if NETFX_CORE
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media.Animation;
#else
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
#endif

namespace CALTADEX.Storage
{
	public partial class DeliveryRoutePointOverlay : UserControl
	{
		public DeliveryRoutePointOverlay()
		{
			InitializeComponent();
		}
	}
}
