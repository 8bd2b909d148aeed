/*
 * Clips a FrameworkElement so that only a band of the given Padding around its edges stays
 * visible. The clip is rebuilt on every size change, on changes to Padding or Multiplier, and on
 * Refresh. It is a GeometryGroup of two rectangles, and the group's default even-odd fill rule
 * leaves the area where the outer and inner rectangles overlap unfilled, so that area is clipped
 * away.
 */
using System;
using System.Windows;
using System.Windows.Interactivity;
using System.Windows.Media;

namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public class PaddingClipBehavior : Behavior<FrameworkElement>
    {
        public static readonly DependencyProperty PaddingProperty = DependencyProperty.Register("Padding", typeof(Thickness), typeof(PaddingClipBehavior), new PropertyMetadata(new Thickness(), OnPropertyChanged));
        /// <summary>
        /// Scales every Padding side. The default of 1.0 uses Padding as given.
        /// </summary>
        public static readonly DependencyProperty MultiplierProperty = DependencyProperty.Register("Multiplier", typeof(double), typeof(PaddingClipBehavior), new PropertyMetadata(1.0, OnPropertyChanged));

        public double Multiplier
        {
            get { return (double)GetValue(MultiplierProperty); }
            set { SetValue(MultiplierProperty, value); }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        public void Refresh()
        {
            UpdateClip();
        }

        protected override void OnAttached()
        {
            AssociatedObject.SizeChanged += AssociatedObjectSizeChanged;
        }

        protected override void OnDetaching()
        {
            if (AssociatedObject != null)
            {
                AssociatedObject.SizeChanged -= AssociatedObjectSizeChanged;
            }
        }

        private static void OnPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((PaddingClipBehavior)d).UpdateClip();
        }

        private void AssociatedObjectSizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateClip();
        }

        private void UpdateClip()
        {
            if (AssociatedObject == null)
            {
                return;
            }

            // With no area there is nothing to clip, so any existing clip is removed instead of
            // building a geometry.
            if (AssociatedObject.ActualHeight == 0 || AssociatedObject.ActualWidth == 0)
            {
                AssociatedObject.Clip = null;
                return;
            }

            var clip = new GeometryGroup();
            clip.Children.Add(new RectangleGeometry { Rect = new Rect(0, 0, AssociatedObject.ActualWidth, AssociatedObject.ActualHeight) });

            var geom = clip.Children;
            // Inner rectangle: its offsets are Padding times Multiplier, and its size shrinks by
            // both opposite sides, clamped at 0. For a 100 by 50 element with Padding 10 and
            // Multiplier 2, the inner Rect is (20, 20, 60, 10), leaving a visible band 20 wide on
            // every side.
            geom.Add(new RectangleGeometry
            {
                Rect =
                    new Rect(
                    Padding.Left * Multiplier, Padding.Top * Multiplier,
                    Math.Max(0, AssociatedObject.ActualWidth - (Padding.Left + Padding.Right) * Multiplier),
                    Math.Max(0, AssociatedObject.ActualHeight - (Padding.Top + Padding.Bottom) * Multiplier))
            });

            AssociatedObject.Clip = clip;
        }
    }
}
