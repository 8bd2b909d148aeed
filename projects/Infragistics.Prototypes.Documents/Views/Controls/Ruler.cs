using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Data;
using System.Linq;

namespace Infragistics.Prototypes.Documents.Views.Controls
{
    /// <summary>
    /// The base Ruler class.
    /// </summary>
    [TemplatePart(Name = "RootCanvas", Type = typeof(Canvas))]
    public abstract class Ruler : Control
    {
        /// <summary>
        /// Identifies the Marker1Style dependency property
        /// </summary>
        public static readonly DependencyProperty Marker1StyleProperty =
            DependencyProperty.Register("Marker1Style", typeof(Style), typeof(Ruler), null);

        /// <summary>
        /// Identifies the Marker2Style dependency property
        /// </summary>
        public static readonly DependencyProperty Marker2StyleProperty =
            DependencyProperty.Register("Marker2Style", typeof(Style), typeof(Ruler), null);

        /// <summary>
        /// Identifies the Marker3Style dependency property
        /// </summary>
        public static readonly DependencyProperty Marker3StyleProperty =
            DependencyProperty.Register("Marker3Style", typeof(Style), typeof(Ruler), null);

        /// <summary>
        /// Identifies the MarkerLength dependency property
        /// </summary>
        public static readonly DependencyProperty MarkerLengthProperty =
            DependencyProperty.Register("MarkerLength", typeof(DoubleCollection), typeof(Ruler), null);

        /// <summary>
        /// Identifies the Orientation dependency property
        /// </summary>
        public static readonly DependencyProperty OrientationProperty =
            DependencyProperty.Register("Orientation", typeof(Orientation), typeof(Ruler), new PropertyMetadata(Orientation.Horizontal));

        /// <summary>
        /// Identifies the MaxValue dependency property
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(int), typeof(Ruler), new PropertyMetadata(int.MaxValue));

        /// <summary>
        /// Keyed by marker value, not pixel position, so a marker for a given value is found and
        /// reused across plots when marks are not cleared.
        /// </summary>
        private Dictionary<double, RulerMarker> _markersInPoint = new Dictionary<double, RulerMarker>();
        private List<RulerMarker> _markers = new List<RulerMarker>();
        private Canvas _rootCanvas;

        /// <summary>
        /// The maximum value that this ruler will show.
        /// </summary>
        public int MaxValue
        {
            get { return (int)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        /// <summary>
        /// The ruler orientation. This can be Horizontal or Vertical
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// A collection indicating how many pixel apart consequent markers should be on the ruler. 
        /// Consequent values determine where to place the next level marker.
        /// </summary>
        /// <remarks>
        /// An example: collection containing { 10, 5 , 2, 1 } will set 3 levels of markers up at 1 pixel, 2 pixels 5 pixels and 10 pixels apart.
        /// </remarks>
        public DoubleCollection MarkerLenghts
        {
            get { return (DoubleCollection)GetValue(MarkerLengthProperty); }
            set { SetValue(MarkerLengthProperty, value); }
        }
        
        /// <summary>
        /// The style for First-level markers.
        /// </summary>
        public Style Marker1Style
        {
            get { return (Style)GetValue(Marker1StyleProperty); }
            set { SetValue(Marker1StyleProperty, value); }
        }

        /// <summary>
        /// The style for second-level markers.
        /// </summary>
        public Style Marker2Style
        {
            get { return (Style)GetValue(Marker2StyleProperty); }
            set { SetValue(Marker2StyleProperty, value); }
        }

        /// <summary>
        /// The style for third-level markers.
        /// </summary>
        public Style Marker3Style
        {
            get { return (Style)GetValue(Marker3StyleProperty); }
            set { SetValue(Marker3StyleProperty, value); }
        }

        /// <summary>
        /// Gets either the height or the width of the canvas.
        /// </summary>
        protected double CanvasSize
        {
            get
            {
                // Reads the template canvas directly, so it throws before the template has been
                // applied.
                return Orientation == Orientation.Horizontal ? _rootCanvas.ActualWidth : _rootCanvas.ActualHeight;
            }
        }

        /// <summary>
        /// Get all mark elements.
        /// </summary>
        protected List<RulerMarker> Markers
        {
            get
            {
                return _markers;
            }
        }

        /// <summary>
        /// Indicates to clear existing markers.
        /// </summary>
        protected virtual bool OverrideMarksOnPlot
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// When implemented by derived classes, returns the information of how many markers should be drawn 
        /// and at what offset of each marker, for a specific marker length
        /// </summary>
        /// <param name="markerLength">The length in model units for which to get the marker information.</param>
        /// <param name="markerPixelLength">The length in pixels for which to get the marker information</param>
        /// <param name="visibleAmountOfLinesInViewport">How many markers are to be displayed</param>
        /// <param name="firstMark">The starting mark to plot from.</param>
        /// <param name="initialPosition">The initial offset when adding the first marker and we need to keep adding marks</param>
        protected abstract void GetMarkerPlotValues(double markerLength, double markerPixelLength, out int visibleAmountOfLinesInViewport, out double firstMark, out double initialPosition);

        /// <summary>
        /// Applies the template.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Plotting is driven only by this canvas's SizeChanged; without a RootCanvas part the
            // ruler never draws.
            _rootCanvas = GetTemplateChild("RootCanvas") as Canvas;
            if (_rootCanvas != null)
                _rootCanvas.SizeChanged += new SizeChangedEventHandler(RootCanvasSizeChanged);
        }

        /// <summary>
        /// Plots the items according to the zoom factor, ruler size etc.
        /// </summary>
        protected virtual void Plot()
        {
            if (_rootCanvas == null)
            {
                return;
            }

            // Holds the values already placed in this pass; earlier levels claim a value first, so
            // with lengths {10, 5} the value 10 gets Marker1Style and level two only adds 5, 15,
            // 25 and so on.
            HashSet<double> mapMarkedPixels = new HashSet<double>();
            // When marks are not cleared, existing markers stay in the canvas; those whose value
            // lies beyond the canvas extent are collapsed rather than removed.
            if (this.OverrideMarksOnPlot)
            {
                _markers.Clear();
                _rootCanvas.Children.Clear();
                _markersInPoint.Clear();
            }
            else
            {
                // hide markers that are no longer visible in the viewport
                foreach (double position in _markersInPoint.Keys.Where(position => position > this.CanvasSize))
                {
                    double index = position;
                    _markersInPoint[index].Visibility = Visibility.Collapsed;
                }
            }

            // loop through all the levels
            for (int i = 0; i < MarkerLenghts.Count; i++)
            {
                double markerLength = MarkerLenghts[i];
                double markerLengthInPixels = GetMarkerLengthInPixels(markerLength);
                int visibleAmountOfLinesInViewport;
                double initialValue;
                double initialPixelPosition;
                this.GetMarkerPlotValues(markerLength, markerLengthInPixels, out visibleAmountOfLinesInViewport, out initialValue, out initialPixelPosition);

                // The bound is inclusive, so both ends get a marker: a 100-pixel canvas with
                // length 10 gives values 0 through 100, eleven markers.
                for (int j = 0; j <= visibleAmountOfLinesInViewport; j++)
                {
                    // MaxValue defaults to int.MaxValue, which effectively means no cap.
                    if (initialValue > this.MaxValue)
                    {
                        break;
                    }

                    if (!mapMarkedPixels.Contains(initialValue))
                    {
                        RulerMarker rulerMarker;
                        if (!_markersInPoint.TryGetValue(initialValue, out rulerMarker))
                        {
                            rulerMarker = CreateRulerMarker(i, initialValue);
                            this._markers.Add(rulerMarker);
                            this._markersInPoint.Add(initialValue, rulerMarker);
                            this._rootCanvas.Children.Add(rulerMarker);
                        }
                        else
                        {
                            // A reused marker may have been collapsed by an earlier plot, so it is
                            // shown again.
                            rulerMarker.Visibility = Visibility.Visible;
                        }
                                                                       

                        if (this.Orientation == Orientation.Horizontal)
                        {
                            // Positions are truncated to whole pixels, so 12.7 is placed at 12.
                            Canvas.SetLeft(rulerMarker, (int)initialPixelPosition);
                            Canvas.SetTop(rulerMarker, 0);
                        }
                        else
                        {
                            Canvas.SetLeft(rulerMarker, 0);
                            Canvas.SetTop(rulerMarker, (int)initialPixelPosition);
                        }


                        mapMarkedPixels.Add(initialValue);
                    }

                    // loop to the next one
                    initialValue += markerLength;
                    initialPixelPosition += markerLengthInPixels;
                }
            }
        }

        /// <summary>
        /// Converts the marker length into pixels. The value may be different depending on the scale of the ruler.
        /// </summary>
        /// <param name="markerUnits">The marker units in screen space.</param>
        protected virtual double GetMarkerLengthInPixels(double markerUnits)
        {
            // By default model units and pixels are the same; derived rulers override this to
            // apply a scale.
            return markerUnits;
        }

        private void RootCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Plot();
        }

        private RulerMarker CreateRulerMarker(int styleIndex, double value)
        {
            var rulerMarker = new RulerMarker() { Value = value, Ruler = this };
            // Bound by property name so a later change to a level's style reaches markers that
            // already exist; index 0 binds to Marker1Style.
            rulerMarker.SetBinding(RulerMarker.StyleProperty, new Binding(String.Format("Marker{0}Style", styleIndex + 1)) { Source = this });
            return rulerMarker;
        }
    }
}
