/*
 * Base for canvas overlays above elements: it skips hit testing, leaves sizing to subclasses and
 * moves to the element's top-left corner, collapsing while the element is outside the visual tree.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.Runner.InteractionAdorners {
	public class InteractionAdorner : UserControl {
		public InteractionAdorner() {
			// Without this the overlay would take clicks and hovers meant for the element beneath
			// it.
			this.IsHitTestVisible = false;
		}

		public virtual void UpdateAdornerSize(FrameworkElement visual) {
		}

		public virtual void UpdateAdornerPosition(FrameworkElement visual, Canvas canvas) {
			if (visual.IsInVisualTree(true) == false) {
				this.Visibility = Visibility.Collapsed;
				return;
			}

			this.Visibility = Visibility.Visible;

			Point p = visual.TransformToVisual(canvas).Transform(new Point());
			Canvas.SetLeft(this, p.X);
			Canvas.SetTop(this, p.Y);
		}

		/// <summary>
		/// Both arguments are ignored, and the result always holds one hover adorner.
		/// </summary>
		internal static List<InteractionAdorner> GetAdornersFor(IList<DataEvent> dataEvents, DataObject obj) {
			List<InteractionAdorner> adorners = new List<InteractionAdorner>();

			adorners.Add(new HoverInteractionAdorner());

			return adorners;
		}
	}
}
