/*
 * Page built from its XAML markup; being navigated to runs no extra code.
 */
using System.Windows.Controls;
using System.Windows.Navigation;

namespace CALTADEX.Client
{
	public partial class Logo : Page  
	{ 
		public Logo()
		{  
            	// Creates the page's elements from the markup, so they exist before use.
            	this.InitializeComponent();
	    	} 
		protected override void OnNavigatedTo(NavigationEventArgs e) 
		{
	    	} 
	}  
	
}
