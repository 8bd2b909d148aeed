/*
 * A page whose button puts a fixed string into Txt1; navigation into it does nothing.
 */
using System.Windows;
using System.Windows.Navigation;
using System.Windows.Controls;
using CALTADEX.Storage;
using CALTADEX.GUI;

namespace CALTADEX.Client
{
	public partial class Page2:Page
	{
		public Page2()
		{
			#region Инициализация
			InitializeComponent();
			#endregion
		}
		protected override void OnNavigatedTo(NavigationEventArgs e) { }

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			Txt1.Text="ddd";
		}
	}
}
