/*
 * Shows one snap or guideline visual on the adorner layer during an interaction. Each ShowSnaps
 * call first removes the previous visual. It then converts the top-left corner of the target
 * bounds from model-view to adorner-layer coordinates and places the visual at that point on the
 * root canvas. A viewport change or disposal removes the visual.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Adorners {
	/// <summary>
	/// Displays the snap-points or guidelines used in an interaction
	/// </summary>
	public partial class SnapAdorner : BaseUserControlAdorner {
		public SnapAdorner(DesignerServices services) : base(services, false) {
			InitializeComponent();
			// The position is computed once, when the visual is plotted. Clearing on every
			// viewport change keeps a visual placed for the old viewport from staying on screen.
			Services.ViewportServices.ViewportChanged += ViewportServicesViewportChanged;
		}

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual) { }

		public void ShowSnaps(UIElement snaps, Bounds newBounds) {
			ClearSnaps();
			Plot(snaps, newBounds);
		}

		public void ClearSnaps() { LayoutRoot.Children.Clear(); }

		protected override void OnAdornerDisposed() {
			base.OnAdornerDisposed();
			LayoutRoot.Children.Clear();
		}

		private void Plot(UIElement snaps, Bounds newBounds) {
			// Only the top-left corner is transformed, and the visual keeps its own size. For
			// example, bounds with Left 10 and Top 20 put the visual wherever the transform maps
			// the point (10, 20).
			var targetLoc = Services.LayerServices.ModelViewToAdornerLayerTransformation.Transform(new Point(newBounds.Left, newBounds.Top));
			Canvas.SetLeft(snaps, targetLoc.X);
			Canvas.SetTop(snaps, targetLoc.Y);
			LayoutRoot.Children.Add(snaps);
		}

        void ViewportServicesViewportChanged(object sender, ViewportChangedEventArgs e) {
            ClearSnaps();
        }
	}
}
