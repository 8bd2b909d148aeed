/*
 * A page with one button that, on click, reapplies its CommandButtonStyle and replaces the root
 * Grid's content with a StartPage.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using CALTADEX.GUI;
using CALTADEX.Storage;

namespace CALTADEX.Client
{
	public partial class Page1:Page
	{
		TimerEx Timer;

		public Page1()
		{
			InitializeComponent();
			BT.Style=Application.Current.Resources["CommandButtonStyle"] as Style;
		}

		protected override void OnNavigatedTo(NavigationEventArgs e)
		{
		}

		private void BT_Click(object sender, RoutedEventArgs e)
		{
			BT.Style=null;
			BT.Style=Application.Current.Resources["CommandButtonStyle"] as Style;

			// The swap is queued to run after the click handler returns; RootVisual must be a
			// Grid, or stk is null.
			Dispatcher.BeginInvoke(delegate()
			{
				Grid stk=Application.Current.RootVisual as Grid;
				stk.Children.Clear();
				stk.Children.Add(new StartPage());
			});
		}
	}
}
