/*
 * Attaches a Zoom value to ZoomLevelCanvas elements and, when that value changes, rescales the
 * canvas by a power of two around its ZoomingCenter. The change callback reads ApplyZoom,
 * BasicZoomLevel and ZoomingCenter from the canvas, so those fields must be set before the value
 * changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
namespace CALTADEX.Maps
{
    public static class Zoom
    {
        public static readonly DependencyProperty ZoomProperty = DependencyProperty.RegisterAttached("Zoom", typeof(double), typeof(ZoomLevelCanvas), new PropertyMetadata(0.0, (d, e) =>
        {
            (d as FrameworkElement).InvalidateMeasure();
            OnZoomChanged(d, e);

        }));
        private static void OnZoomChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var element = d as ZoomLevelCanvas;
            if (element == null) return;
            if (!element.ApplyZoom) return;
            var zoom = (double)e.NewValue;
            // Each zoom step doubles the scale: zoom 12 over BasicZoomLevel 10 gives 2^2 = 4.
            var modScaleFactor = Math.Pow(2, (zoom - element.BasicZoomLevel) / 1);

            var T = new TransformGroup();
            // Shift, scale, then shift back keeps the ZoomingCenter fixed. With Left 100 and
            // center X 300 the offset is -200, so local x 200 maps to (200-200)*s+200 = 200.
            T.Children.Add(new TranslateTransform { X = Canvas.GetLeft(element) - element.ZoomingCenter.X, Y = Canvas.GetTop(element) - element.ZoomingCenter.Y });
            T.Children.Add(new ScaleTransform { ScaleX = modScaleFactor, ScaleY = modScaleFactor });
            T.Children.Add(new TranslateTransform { X = -(Canvas.GetLeft(element) - element.ZoomingCenter.X), Y = -(Canvas.GetTop(element) - element.ZoomingCenter.Y) });
            element.RenderTransform = T;
        }
        public static void Set(ZoomLevelCanvas element, double value)
        {
            element.SetValue(Zoom.ZoomProperty, value);
        }
        public static double Get(ZoomLevelCanvas element)
        {
            return (double)element.GetValue(Zoom.ZoomProperty);
        }
    }
    public class ZoomLevelCanvas : Canvas
    {
        public Point ZoomingCenter;
        public bool ApplyZoom;
        public double BasicZoomLevel;
        public ZoomLevelCanvas()
            : base()
        {
        }
    }
}
