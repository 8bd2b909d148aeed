/*
 * Lays TimeRulerMarker controls along a canvas at the intervals in MarkerLenghtsInMilliseconds
 * (1000, 250 and 50 ms by default). Each interval level uses the style at the same index in
 * MarkerStyles. LoadMarkers runs whenever the canvas resizes or PixelsPerSecond changes. It reuses
 * markers already created for a time, creates any missing ones up to MaxTime, and moves every one
 * visited to fit the current scale. A left-button release anywhere on the ruler turns its X into
 * milliseconds and raises MarkerSelected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    [TemplatePart(Name = "RootCanvas", Type = typeof(Canvas))]
    [TemplatePart(Name = "UsedTimeMarker", Type = typeof(Rectangle))]

    public class TimeRuler : Control
    {
        private Canvas _rootCanvas;
        /// <summary>
        /// One marker per time. The first level to reach a time creates it, so shared times such as
        /// 0 or 1000 get the coarsest level's style.
        /// </summary>
        private Dictionary<int, TimeRulerMarker> _markersInTime;
        /// <summary>
        /// Times of every marker created so far. Markers are never removed, so this count makes
        /// later loads still visit and move all of them after the canvas shrinks.
        /// </summary>
        private List<int> _timesWithMarkers;

        /// <summary>
        /// 80 pixels per second by default. Each change re-runs LoadMarkers.
        /// </summary>
        public static readonly DependencyProperty PixelsPerSecondProperty =
            DependencyProperty.Register("PixelsPerSecond", typeof(int), typeof(TimeRuler),
                                        new PropertyMetadata(80, PixelPerSecondChanged));


        public static readonly DependencyProperty Marker1StyleProperty =
            DependencyProperty.Register("Marker1Style", typeof(Style), typeof(TimeRuler), null);


        public static readonly DependencyProperty Marker2StyleProperty =
            DependencyProperty.Register("Marker2Style", typeof(Style), typeof(TimeRuler), null);

        public static readonly DependencyProperty Marker3StyleProperty =
            DependencyProperty.Register("Marker3Style", typeof(Style), typeof(TimeRuler), null);

        /// <summary>
        /// Indexed in step with the interval list, so it needs at least as many entries as there
        /// are intervals, or creating a marker throws.
        /// </summary>
        public static readonly DependencyProperty MarkerStylesProperty =
            DependencyProperty.Register("MarkerStyles", typeof (IList<Style>), typeof (TimeRuler), null);

        /// <summary>
        /// Order matters: coarser intervals first, so the finer levels skip times already taken.
        /// The default list instance in the metadata is shared by every TimeRuler that does not set
        /// its own.
        /// </summary>
        public static readonly DependencyProperty MarkerLengthInMillisecondsProperty =
            DependencyProperty.Register("MarkerLengthInMilliseconds", typeof (List<int>), typeof (TimeRuler),
                                        new PropertyMetadata(new List<int> {1000, 250, 50}));


        /// <summary>
        /// With null metadata the default is 0, so only the marker at time 0 is placed until this
        /// is set.
        /// </summary>
        public static readonly DependencyProperty MaxTimeProperty = DependencyProperty.Register("MaxTime", typeof(int), typeof(TimeRuler), null);


        public int MaxTime
        {
            get { return (int)GetValue(MaxTimeProperty); }
            set { SetValue(MaxTimeProperty, value); }
        }


        public IList<Style> MarkerStyles
        {
            get {return (IList<Style>) GetValue(MarkerStylesProperty); }
            set { SetValue(MarkerStylesProperty, value); }
        }
 
        public IList<int> MarkerLenghtsInMilliseconds
        {
            get {return (IList<int>) GetValue(MarkerLengthInMillisecondsProperty); }
            set { SetValue(MarkerLengthInMillisecondsProperty, value); }       
        }

        public Style Marker1Style
        {
            get { return (Style)GetValue(Marker1StyleProperty); }
            set { SetValue(Marker1StyleProperty, value); }
        }

        public Style Marker2Style
        {
            get { return (Style)GetValue(Marker2StyleProperty); }
            set { SetValue(Marker2StyleProperty, value); }
        }

        public Style Marker3Style
        {
            get { return (Style)GetValue(Marker3StyleProperty); }
            set { SetValue(Marker3StyleProperty, value); }
        }

        public int PixelsPerSecond
        {
            get { return (int)GetValue(PixelsPerSecondProperty); }
            set { SetValue(PixelsPerSecondProperty, value); }
        }

        public TimeRuler()
        {
            DefaultStyleKey = typeof(TimeRuler);
        }

        #region EPI overrides

        /// <summary>
        /// LoadMarkers is not called here; the first layout comes from the canvas's SizeChanged.
        /// </summary>
        public override void OnApplyTemplate()
        {
            _rootCanvas = GetTemplateChild("RootCanvas") as Canvas;

            if (_rootCanvas != null)
            {
                _rootCanvas.SizeChanged += RootCanvasSizeChanged;
            }
            // Copies the three single-style values as they are at this moment. Setting
            // Marker1Style and the others later does not update the list.
            if (MarkerStyles == null)
            {
                MarkerStyles = new List<Style> { Marker1Style, Marker2Style, Marker3Style };
            }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            Point point = e.GetPosition(this);

            // Example: X = 200 at 80 px/s gives 2.5 s, so 2500 ms. The result is truncated by the
            // cast and not snapped to a marker.
            var milliseconds = (int)((point.X / PixelsPerSecond) * 1000);

            // Copying to a local keeps the null check and the invocation on the same delegate.
            var h = MarkerSelected;

            if (h != null)
            {
                h(this, new MarkerSelectedEventArgs(milliseconds));
            }

            // Marks the release handled so parent elements do not process it too.
            e.Handled = true;
        }

        #endregion EPI overrides


        public event EventHandler<MarkerSelectedEventArgs> MarkerSelected;
        

        private static void PixelPerSecondChanged(DependencyObject timeRuler, DependencyPropertyChangedEventArgs e)
        {
            var typedTimeRuler = (TimeRuler)timeRuler;
            typedTimeRuler.LoadMarkers();
        }

        private void RootCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            LoadMarkers();
        }

        /// <summary>
        /// Walks each interval level in order and places markers at multiples of its length until
        /// the canvas width or MaxTime is reached.
        /// </summary>
        private void LoadMarkers()
        {
            if (_rootCanvas == null)
            {
                return;
            }

            if (_markersInTime == null)
            {
                _markersInTime = new Dictionary<int, TimeRulerMarker>();
            }
            if (_timesWithMarkers == null)
            {
                _timesWithMarkers = new List<int>();
            }

            // This can be 0 before layout, which gives no new markers; only existing ones are
            // visited.
            double width = _rootCanvas.ActualWidth;

            // Holds times, not pixels, placed during this pass; finer levels skip them.
            var ocupedPositions = new HashSet<double>();

            var maxTime = MaxTime;

            var markerLengths = MarkerLenghtsInMilliseconds;

            // Example: width 400, 80 px/s, default lengths. The 1000 level steps 80 px and places
            // 0–4000 ms. The 250 level steps 20 px and fills the gaps. The 50 level steps 4 px.
            // MaxTime caps every level.
            for(int i = 0; i < markerLengths.Count; i++)
            {
                int markerLength = markerLengths[i];
                
                // how many pixels is this time marker long
                double markerLengthInPixels = PixelsPerSecond * (markerLength / 1000.0);
                //prevent parasitic situation when markerLengthInPixels < 1
                markerLengthInPixels = markerLengthInPixels < 1 ? 1 : markerLengthInPixels;

                // how many alike markers can we put on the ruler
                double markerCountRaw = width / markerLengthInPixels;

                // how many already-existing markers are there in this layer
                int existingStepMarkers = _timesWithMarkers.Count(t => t % markerLength == 0);

                // choose the biggest of the two
                double stepMarkerCount = Math.Max(markerCountRaw, existingStepMarkers);

                // Time and pixel position advance together, so a marker sits at time ×
                // PixelsPerSecond / 1000, except where the 1-pixel clamp widens the step.
                int markerTime = 0;
                double position = 0;

                // The count is a double, so 5.0 runs j from 0 to 4, and 5.5 runs it from 0 to 5.
                for (int j = 0; j < stepMarkerCount; j ++)
                {
                    // MaxTime is inclusive; a marker exactly at MaxTime is still placed.
                    if (markerTime > maxTime)
                    {
                        break;
                    }

                    if (!ocupedPositions.Contains(markerTime))
                    {
                        TimeRulerMarker timeMarker;

                        // A reused marker keeps the style it was created with, whichever level
                        // reaches it now.
                        if (!_markersInTime.TryGetValue(markerTime, out timeMarker))
                        {
                            timeMarker = new TimeRulerMarker
                                             {
                                                 Style = MarkerStyles[i],
                                                 Time = markerTime
                                             };

                            AddToMarkersInTime(markerTime, timeMarker);
                            
                            // Each marker joins the canvas once; later loads only move it.
                            _rootCanvas.Children.Add(timeMarker);
                        }
                        
                        // Positions are truncated to whole pixels.
                        Canvas.SetLeft(timeMarker, (int)position);

                        ocupedPositions.Add(markerTime);
                    }
                    markerTime += markerLength;
                    position += markerLengthInPixels;
                }
            }
        }

        /// <summary>
        /// Keeps the dictionary and the list in step. Dictionary.Add throws on a duplicate time,
        /// but this runs only after TryGetValue misses.
        /// </summary>
        private void AddToMarkersInTime(int time, TimeRulerMarker marker)
        {
            _markersInTime.Add(time, marker);
            _timesWithMarkers.Add(time);
        }
    }

    /// <summary>
    /// Carries the released time in milliseconds, worked out from X, so it need not equal a
    /// marker's Time.
    /// </summary>
    public class MarkerSelectedEventArgs : EventArgs
    {
        private readonly int _milliseconds;

        public MarkerSelectedEventArgs(int milliseconds)
        {
            _milliseconds = milliseconds;
        }

        public int Milliseconds
        {
            get
            {
                return _milliseconds;
            }
        }
    }
}
