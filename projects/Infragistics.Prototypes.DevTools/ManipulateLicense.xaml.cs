/*
 * Code-behind for a XAML view that only initializes its components.
 */
using System.Windows.Controls;

namespace Infragistics.Prototypes.DevTools
{
	
	public partial class ManipulateLicense
	{
		public ManipulateLicense()
		{
			// Required to initialize variables
			InitializeComponent();
		}

		
	}
}
