/*
 * Draws a rectangle matching the adorned element's actual size, and the inherited positioning puts
 * it at the element's top-left corner on the canvas.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;

namespace Infragistics.Prototypes.Documents.Views.Runner.InteractionAdorners {
	public partial class DefaultInteractionAdorner : InteractionAdorner {
		public DefaultInteractionAdorner() {
			this.InitializeComponent();
		}

		public override void UpdateAdornerSize(FrameworkElement visual) {
			Rectangle.Width = visual.ActualWidth;
			Rectangle.Height = visual.ActualHeight;
		}
	}
}
