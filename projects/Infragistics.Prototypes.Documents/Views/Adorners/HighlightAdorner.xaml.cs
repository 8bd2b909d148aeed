/*
 * User-control adorner that draws a rectangle over an adorned visual, optionally with an
 * alternative stroke color. It keeps its canvas position and rectangle size matched to the
 * visual's bounds in adorner-layer coordinates.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    public partial class HighlightAdorner : BaseUserControlAdorner
    {
        public HighlightAdorner(HighlightAdornerProvider provider, bool useAlternativeColor = false)
            : base(provider, false)
        {
            InitializeComponent();

            if (useAlternativeColor)
            {
                Rectangle.Stroke = new SolidColorBrush(Color.FromArgb(255, 255, 166, 0));
            }
        }

        public override void UpdateRelativeProperties(Models.Data.DataObject model, FrameworkElement visual)
        {
            // The visual's full local rectangle is mapped through the layer's element-to-adorner
            // transform, which puts it in the same space as this adorner's canvas position.
            var bounds = Services.LayerServices.ElementToAdornerTransformation(AdornedVisual).TransformBounds(new Rect(0, 0, AdornedVisual.ActualWidth, AdornedVisual.ActualHeight));
            var previousBounds = new Rect(Canvas.GetLeft(this), Canvas.GetTop(this), Width, Height);

            // Returning early when the bounds match skips the repositioning and the bounds-changed
            // notification.
            if (bounds == previousBounds)
            {
                return;
            }

            Canvas.SetLeft(this, bounds.X);
            Canvas.SetTop(this, bounds.Y);

            Rectangle.Width = bounds.Width;
            Rectangle.Height = bounds.Height;

            // Listeners receive both the old and the new bounds.
            NotifyBoundsChanged(previousBounds, bounds);
        }
    }
}
