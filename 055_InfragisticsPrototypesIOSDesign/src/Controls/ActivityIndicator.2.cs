/*
 * Declares a templatable control whose state is a set of dependency properties: an on/off
 * animation flag, a fill brush, and the size, corner radius, render-transform origin and
 * horizontal alignment of a segment. The class holds no logic, and nothing in it reads these
 * values. They take effect only through whatever consumes them, such as a style or a template
 * binding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes.IOS.Design.Controls
{
    public class ActivityIndicator : Control
    {
        #region Dependency Properties

        #region AnimatesProperty

        /// <summary>
        /// Registered with null metadata, so there is no change callback and the value is false
        /// until one is set.
        /// </summary>
        public static readonly DependencyProperty AnimatesProperty = DependencyProperty.Register("Animates", typeof(bool), typeof(ActivityIndicator), null);

        public bool Animates
        {
            get { return (bool)GetValue(AnimatesProperty); }
            set { SetValue(AnimatesProperty, value); }
        }

        #endregion

        #region FillProperty

        /// <summary>
        /// Null metadata leaves the default brush null, so nothing is painted with this property
        /// until a brush is assigned.
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(ActivityIndicator), null);

        public Brush Fill
        {
            get { return (Brush)GetValue(FillProperty); }
            set { SetValue(FillProperty, value); }
        }

        #endregion

        #region SegmentHeightProperty

        /// <summary>
        /// The three segment size properties all default to 0.0 because their metadata is null, so
        /// a segment left at the defaults has no height, width or rounding.
        /// </summary>
        public static readonly DependencyProperty SegmentHeightProperty = DependencyProperty.Register("SegmentHeight", typeof(double), typeof(ActivityIndicator), null);

        public double SegmentHeight
        {
            get { return (double)GetValue(SegmentHeightProperty); }
            set { SetValue(SegmentHeightProperty, value); }
        }

        #endregion

        #region SegmentCornerRadiusProperty

        public static readonly DependencyProperty SegmentCornerRadiusProperty = DependencyProperty.Register("SegmentCornerRadius", typeof(double), typeof(ActivityIndicator), null);

        public double SegmentCornerRadius
        {
            get { return (double)GetValue(SegmentCornerRadiusProperty); }
            set { SetValue(SegmentCornerRadiusProperty, value); }
        }

        #endregion

        #region SegmentWidthProperty

        public static readonly DependencyProperty SegmentWidthProperty = DependencyProperty.Register("SegmentWidth", typeof(double), typeof(ActivityIndicator), null);

        public double SegmentWidth
        {
            get { return (double)GetValue(SegmentWidthProperty); }
            set { SetValue(SegmentWidthProperty, value); }
        }

        #endregion

        #region Segment

        #region SegmentRenderTransformOriginProperty

        /// <summary>
        /// Defaults to (0,0), the top-left corner in relative render-transform coordinates, because
        /// no metadata supplies another value.
        /// </summary>
        public static readonly DependencyProperty SegmentRenderTransformOriginProperty = DependencyProperty.Register("SegmentRenderTransformOrigin", typeof(Point), typeof(ActivityIndicator), null);

        public Point SegmentRenderTransformOrigin
        {
            get { return (Point)GetValue(SegmentRenderTransformOriginProperty); }
            set { SetValue(SegmentRenderTransformOriginProperty, value); }
        } 

        #endregion

        #region SegmentHorizontalAlignmentProperty

        /// <summary>
        /// With null metadata the default is the enum's zero value, HorizontalAlignment.Left.
        /// </summary>
        public static readonly DependencyProperty SegmentHorizontalAlignmentProperty = DependencyProperty.Register("SegmentHorizontalAlignment", typeof(HorizontalAlignment), typeof(ActivityIndicator), null);

        public HorizontalAlignment SegmentHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(SegmentHorizontalAlignmentProperty); }
            set { SetValue(SegmentHorizontalAlignmentProperty, value); }
        }

        #endregion

        #endregion

        #endregion
    }
}
