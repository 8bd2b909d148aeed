/*
 * Specializes the base ruler to draw a time scale, turning marker spacings given in milliseconds
 * into pixels through PixelsPerSecond. It overrides two hooks of the base ruler: one sizes each
 * marker in pixels, the other decides how many markers fit the visible area and where plotting
 * starts. Any change to PixelsPerSecond calls Plot again, so the ticks follow the zoom level.
 */
using System;
using System.Linq;
using System.Windows;
using Infragistics.Prototypes.Documents.Views.Controls;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    [TemplatePart(Name = "RootCanvas", Type = typeof(Canvas))]
    [TemplatePart(Name = "UsedTimeMarker", Type = typeof(Rectangle))]
    public class TimeRuler : Controls.Ruler
    {


        // Using a DependencyProperty as the backing store for PixelsPerSecond.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PixelsPerSecondProperty =
            DependencyProperty.Register("PixelsPerSecond", typeof(int), typeof(TimeRuler), new PropertyMetadata(80, PixelPerSecondChanged));



        public TimeRuler()
        {
            // The spacings are in milliseconds, because GetMarkerLengthInPixels divides by 1000.
            // That gives one marker set per second, one per 250 ms and one per 50 ms.
            MarkerLenghts = new DoubleCollection() { 1000, 250, 50 };
        }

        public int PixelsPerSecond
        {
            get { return (int)GetValue(PixelsPerSecondProperty); }
            set { SetValue(PixelsPerSecondProperty, value); }
        }

        /// <summary>
        /// Gives the visible extent along the ruler's orientation from the parent's actual size.
        /// With no FrameworkElement parent it falls back to the whole CanvasSize, so everything
        /// counts as visible.
        /// </summary>
        double ViewportSize
        {
            get
            {
                var parent = this.Parent as FrameworkElement;
                if (parent != null)
                {
                    if (this.Orientation == System.Windows.Controls.Orientation.Vertical)
                    {
                        return parent.ActualHeight;
                    }
                    else
                    {
                        return parent.ActualWidth;
                    }
                }
                else
                {
                    return this.CanvasSize;
                }
            }
        }

        protected override void GetMarkerPlotValues(double markerLength, double markerPixelLength, out int visibleAmountOfLinesInViewport, out double firstMark, out double initialPosition)
        {
            // Example: CanvasSize 1000, ViewportSize 400 and 50-pixel markers give 21 lines in
            // total and 9 visible. firstMark becomes 11 × markerLength and initialPosition becomes
            // 550. Math.Max clamps both to 0 when the viewport is as large as the canvas or
            // larger.
            var amountOfLines = (int)(this.CanvasSize / markerPixelLength) + 1;
            visibleAmountOfLinesInViewport = (int)(ViewportSize / markerPixelLength) + 1;
            firstMark = Math.Max(0, markerLength * (amountOfLines - visibleAmountOfLinesInViewport - 1));
            initialPosition = Math.Max(0, markerPixelLength * (amountOfLines - visibleAmountOfLinesInViewport - 1));
        }
        protected override double GetMarkerLengthInPixels(double markerUnits)
        {
            // Example: 80 pixels per second with 50 ms markers gives 4 pixels. At 10 pixels per
            // second the same markers would be 0.5 pixels, which the next line raises to 1, so
            // spacing is never below one pixel.
            var lengthInPixels = (this.PixelsPerSecond * markerUnits) / 1000;

            return lengthInPixels < 1 ? 1 : lengthInPixels;
        }

        private static void PixelPerSecondChanged(DependencyObject timeRuler, DependencyPropertyChangedEventArgs e)
        {
            var ob = (TimeRuler)timeRuler;
            ob.Plot();
        }

        private void RootCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Plot();
        }

    }
}
