/*
 * Draws a resize frame sized to the adorned control, with labels for width and height or a
 * column-span label. UpdateRelativeProperties takes the control's model-view bounds from the tree
 * service and maps them into adorner-layer coordinates. Only when these differ from the current
 * adorner bounds does it move the adorner, resize its parts and report the change. UpdateParts
 * uses UsesStretchedMode to choose between a width label and a span label. The labels show model
 * sizes truncated to whole numbers, not sizes in the adorner layer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;
using Common = Infragistics.Prototypes.Model.Views.Primitives;
using System.Globalization;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Bootstrap;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class ResizeAdorner : BaseUserControlAdorner
    {
        public ResizeAdorner()
        {
            InitializeComponent();
        }
        
        private global::Infragistics.Prototypes.Controls.Bootstrap.BootstrapContainer BootstrapParent
        {
            // The cast throws if AdornedModel is not a Control. It is only read in the stretched
            // branch, where UsesStretchedMode has already confirmed a Control inside a Column.
            get { return Services.ToVisual((global::Infragistics.Models.Data.DataObject)((Model.Views.Control)AdornedModel).ParentControl).FromScrollableContainer(); }
        }

        /// <summary>
        /// Updates the position, dimensions, and appearance of the adorner's parts.
        /// </summary>
        /// <param name="model">The DataObject that is being adorned.</param>
        /// <param name="visual">The visual for the current adorner.</param>
        public override void UpdateRelativeProperties(global::Infragistics.Models.Data.DataObject model, FrameworkElement visual)
        {
            // get size of adorned control in view
            var viewSize = Services.Tree.GetBounds(AdornedModel);
            // Empty bounds leave the adorner exactly as it was.
            if (viewSize.IsEmpty)
                return;

            // get location of adorner
            var adornerSize = GetAdornerBounds();

            // get size of adorned control in adorner layer based on viewSize.
            var size = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(viewSize);

            // Unchanged bounds skip layout and notification work.
            if (size != adornerSize)
            {
                Canvas.SetLeft(this, size.X);
                Canvas.SetTop(this, size.Y);
                // The position is still applied when a dimension is NaN, but the parts and the
                // notification are skipped.
                if (double.IsNaN(size.Width) || double.IsNaN(size.Height))
                    return;

                var width = size.Width;
                var height = size.Height;

                UpdateParts(width, height, viewSize);

                NotifyBoundsChanged(adornerSize, size);
            }
        }

        private void UpdateParts(double width, double height, Rect modelSize)
        {
            // The first grid column and row match the adorned size, so the other parts sit around
            // it.
            FirstColumn.Width = new GridLength(width);
            FirstRow.Height = new GridLength(height);

            bool isStretched = UsesStretchedMode();

            // Width is measured in adorner-layer units, but the label prints the model width. At
            // 2x zoom a control 100 units wide is 200 pixels wide and shows "100". Below 10
            // pixels, for example 8, no label is shown.
            if (!isStretched && width < 10)
            {
                SpanLabel.Visibility = Visibility.Collapsed;
                WidthLabel.Visibility = Visibility.Collapsed;
            }
            else if (!isStretched)
            {
                SpanLabel.Visibility = Visibility.Collapsed;
                WidthLabel.Visibility = Visibility.Visible;
                WidthLabel.Text = ((int)modelSize.Width).ToString(CultureInfo.InvariantCulture);
                SetZIndex(AdornerIndex.AdornerControl);
            }
            else
            {
                SpanLabel.Visibility = Visibility.Visible;
                WidthLabel.Visibility = Visibility.Collapsed;
                SpanText.Text = string.Format("Col. span: {0}", BootstrapParent.GetActualColumnSpan(AdornedVisual), CultureInfo.InvariantCulture);
                SpanLabel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
                // The label is measured at unlimited size to get its natural width, then centred.
                // With a width of 200 and a label of 60, its left edge is at 70.
                Canvas.SetLeft(SpanLabel, (int)((width - SpanLabel.DesiredSize.Width) / 2));
                SetZIndex(AdornerIndex.RenderSurfaceAdorner);
            }

            // The height label follows its own 10-pixel threshold in both modes.
            if (height < 10)
            {
                HeightLabel.Visibility = Visibility.Collapsed;
                return;
            }
            HeightLabel.Visibility = Visibility.Visible;
            HeightLabel.Text = ((int)modelSize.Height).ToString(CultureInfo.InvariantCulture);
        }


        private bool UsesStretchedMode()
        {
            var control = AdornedModel as Model.Views.Control;
            // Stretched mode requires a Control whose parent is a Bootstrap Column and whose
            // horizontal alignment is Stretch.
            return control != null && control.ParentControl is Model.Views.Controls.Bootstrap.Column &&
                   Model.Views.Controls.Bootstrap.BootstrapContainer.GetHorizontalAlignment(AdornedModel) == HorizontalAlignment.Stretch;
        }
    }
}
