/*
 * An empty page: it only loads its XAML and ignores navigation.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace CALTADEX.Client
{
	public partial class Page3:Page
	{
		public Page3()
		{
			InitializeComponent();
		}

    protected override void OnNavigatedTo(NavigationEventArgs e) {}
	}
}
