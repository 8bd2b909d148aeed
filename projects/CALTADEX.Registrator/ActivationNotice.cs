/*
 * Page shown after a successful registration; it only loads its markup and does nothing on
 * navigation.
 */
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace CALTADEX.Registrator
{
	public partial class ActivationNotice : Page
	{
		public ActivationNotice()
		{
			InitializeComponent();
		}

		protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
		{
		}
	}
}
