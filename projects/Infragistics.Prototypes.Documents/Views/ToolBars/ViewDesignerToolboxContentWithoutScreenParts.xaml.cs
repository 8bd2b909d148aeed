/*
 * Code-behind for a XAML user control; the constructor only calls InitializeComponent, which loads
 * the markup and connects its named elements.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace Infragistics.Prototypes.Documents.Views.ToolBars {
	public partial class ViewDesignerToolboxContentWithoutScreenParts : UserControl {
		public ViewDesignerToolboxContentWithoutScreenParts() {
			// Required to initialize variables
			InitializeComponent();
		}
	}
}
