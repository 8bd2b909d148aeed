/*
 * Control that carries no logic of its own and only declares styling values as dependency
 * properties: a fill brush, an animate flag, and the height, width, corner radius,
 * render-transform origin and horizontal alignment of a segment. Each wrapper property simply
 * reads or writes its registered dependency property, so the values can be set from styles or
 * bindings and read by whatever template the control is given.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    public class ActivityIndicator : Control
    {
        /// <summary>
        /// Registered with null metadata, so each property starts at its type's default: false
        /// here, a null brush for Fill, 0.0 for the segment sizes and corner radius, Point(0,0) for
        /// the origin and HorizontalAlignment.Left for the alignment.
        /// </summary>
        public static readonly DependencyProperty AnimatesProperty = DependencyProperty.Register("Animates", typeof(bool), typeof(ActivityIndicator), null);

        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(ActivityIndicator), null);

        public static readonly DependencyProperty SegmentHeightProperty = DependencyProperty.Register("SegmentHeight", typeof(double), typeof(ActivityIndicator), null);

        public static readonly DependencyProperty SegmentCornerRadiusProperty = DependencyProperty.Register("SegmentCornerRadius", typeof(double), typeof(ActivityIndicator), null);

        public static readonly DependencyProperty SegmentWidthProperty = DependencyProperty.Register("SegmentWidth", typeof(double), typeof(ActivityIndicator), null);

        /// <summary>
        /// Point value, so it can be applied as the RenderTransformOrigin of each segment, in
        /// relative coordinates.
        /// </summary>
        public static readonly DependencyProperty SegmentRenderTransformOriginProperty = DependencyProperty.Register("SegmentRenderTransformOrigin", typeof(Point), typeof(ActivityIndicator), null);

        public static readonly DependencyProperty SegmentHorizontalAlignmentProperty = DependencyProperty.Register("SegmentHorizontalAlignment", typeof(HorizontalAlignment), typeof(ActivityIndicator), null);

        public HorizontalAlignment SegmentHorizontalAlignment
        {
            get { return (HorizontalAlignment)this.GetValue(SegmentHorizontalAlignmentProperty); }
            set { this.SetValue(SegmentHorizontalAlignmentProperty, value); }
        }

        public Point SegmentRenderTransformOrigin
        {
            get { return (Point)this.GetValue(SegmentRenderTransformOriginProperty); }
            set { this.SetValue(SegmentRenderTransformOriginProperty, value); }
        }

        /// <summary>
        /// Only a stored flag; nothing in this class starts or stops anything when it changes.
        /// </summary>
        public bool Animates
        {
            get { return (bool)this.GetValue(AnimatesProperty); }
            set { this.SetValue(AnimatesProperty, value); }
        }

        /// <summary>
        /// Null unless set, since no default brush is registered.
        /// </summary>
        public Brush Fill
        {
            get { return (Brush)this.GetValue(FillProperty); }
            set { this.SetValue(FillProperty, value); }
        }

        public double SegmentHeight
        {
            get { return (double)this.GetValue(SegmentHeightProperty); }
            set { this.SetValue(SegmentHeightProperty, value); }
        }

        public double SegmentCornerRadius
        {
            get { return (double)this.GetValue(SegmentCornerRadiusProperty); }
            set{ this.SetValue(SegmentCornerRadiusProperty, value); }
        }

        public double SegmentWidth
        {
            get { return (double)this.GetValue(SegmentWidthProperty); }
            set { this.SetValue(SegmentWidthProperty, value); }
        }
    }
}
