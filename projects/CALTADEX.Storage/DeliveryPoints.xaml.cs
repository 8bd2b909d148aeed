/*
 * Code-behind for a navigation Page in CALTADEX.Storage; the constructor builds the XAML-declared
 * content through InitializeComponent, and OnNavigatedTo overrides the base hook.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Navigation;
using Wintellect.Sterling;
using CALTADEX.Data;
using CALTADEX.Maps;
using CALTADEX.GUI;
using CALTADEX.Communication;

namespace CALTADEX.Storage
{
public partial class DeliveryPoints : Page
{
	public DeliveryPoints()
	{
		InitializeComponent();
	}

	protected override void OnNavigatedTo(NavigationEventArgs e)
	{
	}
}
}
