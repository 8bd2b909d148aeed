/*
 * Shows a column's gutter as a Border laid over the column's bounds. A PaddingClipBehavior clips
 * each side by half the container's gutter minus the column's own margin on that side.
 * UpdateRelativeProperties collapses the adorner when the visual is hidden, the gutter is zero or
 * the bounds are empty. It repositions the border only when the transformed bounds differ from the
 * adorner's current bounds.
 */
using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Extensions.Behaviors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    public class GutterAdorner : BaseControlAdorner
    {
        private readonly PaddingClipBehavior _clip;
        private Border _border;

        public GutterAdorner(DesignerServices services) : base(services, false)
        {
            _clip = new PaddingClipBehavior();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _border = GetTemplateChild("Border") as Border;
            // The clip can only be attached once the template supplies the Border.
            _clip.Attach(_border);
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
			// The adorned model must be a Column in a Row in a BootstrapContainer; these casts are
			// used without null checks.
			var column = model as Column;
			var row = column.ParentContainer as Row;
			var container = row.ParentContainer as BootstrapContainer;

            if (!visual.IsVisible())
            {
                Visibility = Visibility.Collapsed;
                return;
            }

            // Skip the visualization if there is no gutter
            if (container.Gutter == 0)
            {
                Visibility = Visibility.Collapsed;
                return;
            }

            var rectangle = Services.Tree.GetBounds(AdornedModel);
            if (rectangle.IsEmpty)
            {
                Visibility = Visibility.Collapsed;
                return;
            }

            var thickness = BootstrapContainer.GetMargin(AdornedModel);

            // Example: gutter 30, left margin 5 and right margin 20 give a left clip of 15-5=10
            // and a right clip of max(15-20,0)=0.
            _clip.Padding = new Thickness(
                System.Math.Max(container.Gutter / 2 - thickness.Left, 0),
                0,
                System.Math.Max(container.Gutter / 2 - thickness.Right, 0),
                0);

            Visibility = Visibility.Visible;

            var adornerBounds = GetAdornerBounds();
            var controlBounds = Services.LayerServices.ModelViewToAdornerLayerTransformation.TransformBounds(rectangle);

            // Unchanged bounds leave the border where it is.
            if (controlBounds != adornerBounds)
            {
                // The clip padding is scaled by the zoom divided by 100, so it matches the zoomed
                // border.
                var multiplier = Services.ViewportServices.Zoom / 100;
                _clip.Multiplier = multiplier;

                Canvas.SetLeft(_border, controlBounds.Left);
                Canvas.SetTop(_border, controlBounds.Top);

                _border.Width = controlBounds.Width;
                _border.Height = controlBounds.Height;
            }
        }
    }
}
