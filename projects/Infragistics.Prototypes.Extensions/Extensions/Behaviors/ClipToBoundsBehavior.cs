/*
 * Clips a FrameworkElement to its own bounds, either as a rectangle (optionally with uniform
 * RadiusX/RadiusY rounding) or as a path with a separate radius per corner. Size changes and
 * changes to IsEnabled, RadiusX, RadiusY or CornerRadius each call UpdateClip, which rebuilds the
 * clip geometry from the current actual size. Nothing is built at attach time, so the first clip
 * appears on the first size change or property change after attaching.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class ClipToBoundsBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Margin is read only by the per-corner path branch of UpdateClip and has no change
        /// callback, so a new value shows up at the next size change or change of another clip
        /// property.
        /// </summary>
        public static readonly DependencyProperty MarginProperty = DependencyProperty.Register("Margin", typeof(Thickness), typeof(ClipToBoundsBehavior), new PropertyMetadata(new Thickness()));

        public Thickness Margin
        {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }

        /// <summary>
        /// Defaults to true. Turning it off sets the element's Clip to null, which clears any clip
        /// on the element, including one set by other code.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register("IsEnabled", typeof(bool), typeof(ClipToBoundsBehavior), new PropertyMetadata(true, OnPropertyChanged));

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        /// <summary>
        /// RadiusX and RadiusY round the corners only while every CornerRadius corner is zero.
        /// Otherwise the path branch does not read them.
        /// </summary>
        public static readonly DependencyProperty RadiusXProperty = DependencyProperty.Register("RadiusX", typeof(double), typeof(ClipToBoundsBehavior), new PropertyMetadata(0.0, OnPropertyChanged));

        public double RadiusX
        {
            get { return (double)GetValue(RadiusXProperty); }
            set { SetValue(RadiusXProperty, value); }
        }

        public static readonly DependencyProperty RadiusYProperty = DependencyProperty.Register("RadiusY", typeof(double), typeof(ClipToBoundsBehavior), new PropertyMetadata(0.0, OnPropertyChanged));

        public double RadiusY
        {
            get { return (double)GetValue(RadiusYProperty); }
            set { SetValue(RadiusYProperty, value); }
        }

        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(ClipToBoundsBehavior), new PropertyMetadata(new CornerRadius(), OnPropertyChanged));

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        protected override void OnAttached()
        {
            AssociatedObject.SizeChanged += AssociatedObjectSizeChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SizeChanged -= AssociatedObjectSizeChanged;
        }

        /// <summary>
        /// Shared callback for every clip property. It can fire from XAML-set values before the
        /// behavior is attached, and UpdateClip's null check covers that case.
        /// </summary>
        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ClipToBoundsBehavior)d).UpdateClip();
        }

        private void AssociatedObjectSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateClip();
        }

        /// <summary>
        /// True only when all four corners are exactly zero, which selects the plain rectangle
        /// branch.
        /// </summary>
        private bool EmptyCornerRadius()
        {
            return CornerRadius.BottomLeft == 0d && CornerRadius.BottomRight == 0d && CornerRadius.TopLeft == 0d && CornerRadius.TopRight == 0d;
        }
        
        private void UpdateClip()
        {
            if (AssociatedObject == null)
            {
                return;
            }

            if (!IsEnabled)
            {
                AssociatedObject.Clip = null;
                return;
            }

            // Rectangle branch: it covers the full ActualWidth by ActualHeight from the origin,
            // and Margin is not applied.
            if (EmptyCornerRadius())
            {
                AssociatedObject.Clip = new RectangleGeometry() { Rect = new Rect(0, 0, AssociatedObject.ActualWidth, AssociatedObject.ActualHeight), RadiusX = RadiusX, RadiusY = RadiusY };
            }
            else
            {
                var cr = this.CornerRadius;
                // Width and height shrink by the two opposite margins and are clamped at 0, so the
                // Rect never gets a negative size.
                var width = Math.Max(0, AssociatedObject.ActualWidth - (this.Margin.Left + this.Margin.Right));
                var height = Math.Max(0, AssociatedObject.ActualHeight - (this.Margin.Top + this.Margin.Bottom));
                var newBorderOwnerRect = new Rect(Margin.Left, Margin.Top, width, height);
                var geometry = new PathGeometry();
                var figure = new PathFigure();
                geometry.Figures.Add(figure);
                // The figure runs clockwise. It starts just past the top-left curve, then follows
                // the top edge, the top-right quarter arc, the right edge and so on, ending with
                // the top-left arc back at the start; each arc's size equals its corner radius.
                // For a 100 by 40 element with no margin and all radii 10, the points are (10,0),
                // (90,0), an arc to (100,10), then (100,30), an arc to (90,40), then (10,40), an
                // arc to (0,30), then (0,10) and an arc to (10,0).
                figure.StartPoint = new Point(newBorderOwnerRect.Left + cr.TopLeft, newBorderOwnerRect.Top);
                figure.Segments.Add(new LineSegment() { Point = new Point(newBorderOwnerRect.Right - cr.TopRight, newBorderOwnerRect.Top) });
                figure.Segments.Add(new ArcSegment() { Point = new Point(newBorderOwnerRect.Right, newBorderOwnerRect.Top + cr.TopRight), RotationAngle = 90d, IsLargeArc = false, Size = new Size(cr.TopRight, cr.TopRight), SweepDirection = SweepDirection.Clockwise });
                figure.Segments.Add(new LineSegment() { Point = new Point(newBorderOwnerRect.Right, newBorderOwnerRect.Bottom - cr.BottomRight) });
                figure.Segments.Add(new ArcSegment() { Point = new Point(newBorderOwnerRect.Right - cr.BottomRight, newBorderOwnerRect.Bottom), RotationAngle = 90d, IsLargeArc = false, Size = new Size(cr.BottomRight, cr.BottomRight), SweepDirection = SweepDirection.Clockwise });
                figure.Segments.Add(new LineSegment() { Point = new Point(newBorderOwnerRect.Left + cr.BottomLeft, newBorderOwnerRect.Bottom) });
                figure.Segments.Add(new ArcSegment() { Point = new Point(newBorderOwnerRect.Left, newBorderOwnerRect.Bottom - cr.BottomLeft), RotationAngle = 90d, IsLargeArc = false, Size = new Size(cr.BottomLeft, cr.BottomLeft), SweepDirection = SweepDirection.Clockwise });
                figure.Segments.Add(new LineSegment() { Point = new Point(newBorderOwnerRect.Left, newBorderOwnerRect.Top + cr.TopLeft) });
                figure.Segments.Add(new ArcSegment() { Point = new Point(newBorderOwnerRect.Left + cr.TopLeft, newBorderOwnerRect.Top), RotationAngle = 90d, IsLargeArc = false, Size = new Size(cr.TopLeft, cr.TopLeft), SweepDirection = SweepDirection.Clockwise });
                figure.IsClosed = true;
                AssociatedObject.Clip = geometry;
            }
        }
    }
}
