/*
 * Draws snap guide visuals over the design surface and places each one at the adorner-layer
 * position of the bounds it is given. Only one snap visual is shown at a time, because showing a
 * new one clears the layout root first. Any viewport change, or disposal of the adorner, also
 * clears it.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Adorners
{
    public partial class SnapAdorner : BaseUserControlAdorner
    {
        public SnapAdorner(DesignerServices services)
            : base(services, false)
        {
            InitializeComponent();
            // Snap positions are converted to adorner-layer coordinates once, when they are drawn,
            // so a pan or zoom would leave them misplaced; clearing them on every viewport change
            // avoids that.
            Services.ViewportServices.ViewportChanged += ViewportServicesViewportChanged;
            // The guides are purely visual, so they must not take mouse input from the elements
            // being moved or resized underneath.
            IsHitTestVisible = false;
            SetZIndex(AdornerIndex.Second);
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
        }

        public void ShowSnaps(UIElement snaps, Bounds newBounds)
        {
            ClearSnaps();
            Plot(snaps, newBounds);
        }

        public void ClearSnaps()
        {
            LayoutRoot.Children.Clear();
        }

        protected override void OnAdornerDisposed()
        {
            base.OnAdornerDisposed();
            LayoutRoot.Children.Clear();
        }

        private void Plot(UIElement snaps, Bounds newBounds)
        {
            // Bounds arrive in model-view coordinates; only the top-left corner is transformed,
            // and the snap visual is pinned there on the canvas with its own size.
            Point locationInAdornerLayer = Services.LayerServices.ModelViewToAdornerLayerTransformation.Transform
                 (new Point(newBounds.Left, newBounds.Top));

            Canvas.SetLeft(snaps, locationInAdornerLayer.X);
            Canvas.SetTop(snaps, locationInAdornerLayer.Y);

            LayoutRoot.Children.Add(snaps);
        }

        private void ViewportServicesViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            ClearSnaps();
        }
    }
}
