/*
 * Shows an adorner whose tooltip lists the data event names joined by commas. It sits at the
 * top-right corner of the element on the canvas and collapses while the element is outside the
 * visual tree.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Documents.Views.Runner.InteractionAdorners {
	public partial class ClickInteractionAdorner : InteractionAdorner {
		private readonly IList<DataEvent> _dataEvents;

		public ClickInteractionAdorner(IList<DataEvent> dataEvents) {
			this.InitializeComponent();

			this._dataEvents = dataEvents;

			string eventNames = string.Join(",", this._dataEvents.Select(de => de.Name).ToArray());
			ToolTipService.SetToolTip(LayoutRoot, eventNames);
		}


		public override void UpdateAdornerPosition(FrameworkElement visual, Canvas canvas) {

			if (visual.IsInVisualTree(true) == false) {
				this.Visibility = Visibility.Collapsed;
				return;
			}

			this.Visibility = Visibility.Visible;

			Point p = visual.TransformToVisual(canvas).Transform(new Point());
			// Example: an element at X 100 with width 80 and a root width of 16 gives a left of
			// 164, flush with the element's right edge.
			Canvas.SetLeft(this, p.X + visual.ActualWidth - this.LayoutRoot.Width);
			Canvas.SetTop(this, p.Y);
		}
	}
}
