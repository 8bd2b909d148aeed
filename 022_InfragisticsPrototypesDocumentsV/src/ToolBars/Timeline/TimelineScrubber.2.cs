/*
 * Places a marker on a canvas at CurrentMilliseconds × PixelsPerSecond / 1000 and lets the user
 * drag it to set that time, snapped to SnapMilliseconds. OnApplyTemplate finds the "Marker" and
 * "ScrubberCanvas" parts, keeps the marker as tall as the canvas, and listens for presses on the
 * marker. A press captures the mouse and subscribes the move, release and capture-loss handlers.
 * Release or capture loss removes them all. Each move turns the pointer's X into a snapped time
 * and writes CurrentMilliseconds. UpdatePosition moves the marker, and it also runs whenever the
 * time or the scale changes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    public class TimelineScrubber : Control
    {

        /// <summary>
        /// No default is given, so PixelsPerSecond starts at 0 and the marker sits at the left edge
        /// until it is set.
        /// </summary>
        public static readonly DependencyProperty PixelsPerSecondProperty =
            DependencyProperty.Register("PixelsPerSecond", typeof (int), typeof (TimelineScrubber),
                                        new PropertyMetadata(PixelPerSecondOrCurrentMillisecondsChanged));

        /// <summary>
        /// Registered without a default, so it starts at 0. It shares the change callback with
        /// PixelsPerSecond, so setting it moves the marker.
        /// </summary>
        public static readonly DependencyProperty CurrentMillisecondsProperty =
            DependencyProperty.Register("CurrentMilliseconds", typeof (long), typeof (TimelineScrubber),
                                        new PropertyMetadata(PixelPerSecondOrCurrentMillisecondsChanged));

        /// <summary>
        /// Drag results are rounded to multiples of this interval, 50 ms by default. It has no
        /// change callback, so changing it never moves the marker by itself.
        /// </summary>
        public static readonly DependencyProperty SnapMillisecondsProperty =
            DependencyProperty.Register("SnapMilliseconds", typeof (int), typeof (TimelineScrubber),
                                        new PropertyMetadata(50));

        private static readonly ILog _Log = LogFactory.GetLogger(typeof (TimelineScrubber));
        /// <summary>
        /// Stays null when the template has no "Marker" part; UpdatePosition then does nothing.
        /// </summary>
        private FrameworkElement _marker;
        /// <summary>
        /// Drag positions are measured relative to this canvas, so its left edge is time zero.
        /// </summary>
        private Canvas _markerCanvas;

        public int SnapMilliseconds
        {
            get { return (int)GetValue(SnapMillisecondsProperty); }
            set { SetValue(SnapMillisecondsProperty, value); }
        }

        public int PixelsPerSecond
        {
            get { return (int)GetValue(PixelsPerSecondProperty); }
            set { SetValue(PixelsPerSecondProperty, value); }
        }

        public long CurrentMilliseconds
        {
            get { return (long)GetValue(CurrentMillisecondsProperty); }
            set { SetValue(CurrentMillisecondsProperty, value); }
        }

        #region EPI overrides

        /// <summary>
        /// The marker is not positioned here; its first placement happens when the time or scale
        /// next changes, or on a drag.
        /// </summary>
        public override void OnApplyTemplate()
        {
            _marker = GetTemplateChild("Marker") as FrameworkElement;

            _markerCanvas = GetTemplateChild("ScrubberCanvas") as Canvas;
            if (_markerCanvas != null)
            {
                _markerCanvas.SizeChanged += MarkerCanvasSizeChanged;
                if (_marker != null)
                {
                    // ActualHeight can still be 0 before layout; the SizeChanged handler sets the
                    // real height later.
                    _marker.Height = _markerCanvas.ActualHeight;
                }
            }
            if (_marker != null)
            {
                _marker.MouseLeftButtonDown += TimelineScrubberMouseLeftButtonDown;
            }
        }

        /// <summary>
        /// Registration names TimelineScrubber as owner, so s is always one; both properties route
        /// here.
        /// </summary>
        private static void PixelPerSecondOrCurrentMillisecondsChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            var timelineScrubber = (TimelineScrubber)s;
            timelineScrubber.UpdatePosition();
        }

        #endregion EPI overrides

        #region Drag handling

        private void MarkerCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            _marker.Height = e.NewSize.Height;
        }

        /// <summary>
        /// Move tracking starts only after a press on the marker, so hovering never changes the
        /// time. Capturing on the scrubber keeps move and release events arriving after the pointer
        /// leaves it.
        /// </summary>
        private void TimelineScrubberMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MouseMove += TimelineScrubberMouseMove;
            this.CaptureMouse();
            this.LostMouseCapture += TimelineScrubberLostMouseCapture;
            MouseLeftButtonUp += TimelineScrubberMouseLeftButtonUp;
        }

        private void TimelineScrubberMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            UnregisterMouseMove();

        }

        private void TimelineScrubberLostMouseCapture(object sender, MouseEventArgs e)
        {
            UnregisterMouseMove();

        }

        /// <summary>
        /// Shared teardown for release and capture loss. If releasing capture raises
        /// LostMouseCapture, the nested call only removes handlers again, which does nothing for
        /// delegates no longer subscribed.
        /// </summary>
        private void UnregisterMouseMove()
        {
            this.MouseMove -= TimelineScrubberMouseMove;
            this.ReleaseMouseCapture();
            this.LostMouseCapture -= TimelineScrubberLostMouseCapture;
            this.MouseLeftButtonUp -= TimelineScrubberMouseLeftButtonUp;
        }


        private void TimelineScrubberMouseMove(object sender, MouseEventArgs e)
        {

            // Points left of the canvas origin are ignored, so dragging never yields a negative
            // time.
            Point currentPoint = e.GetPosition(_markerCanvas);
            if (currentPoint.X < 0)
            {
                return;
            }

            // Pixels per snap interval. Example: 50 ms at 80 px/s gives 4 px. X = 10 gives 10 / 4
            // = 2.5, which Math.Round (ties to even) turns into 2, so the time is 100 ms.
            double step = (SnapMilliseconds / 1000.0) * PixelsPerSecond;

            double snappedPointX = Math.Round(currentPoint.X / step);

            // This assignment already runs UpdatePosition through the property callback when the
            // value changes; the explicit call below repeats it.
            this.CurrentMilliseconds = (int)(snappedPointX * SnapMilliseconds);
            this.UpdatePosition();
        }

        #endregion Drag handling

        /// <summary>
        /// Converts time to pixels. Example: 1500 ms at 80 px/s gives 1.5 × 80 = 120.
        /// </summary>
        private void UpdatePosition()
        {
            if (_marker == null)
            {
                return;
            }

            double currentPosition = ((CurrentMilliseconds) / 1000.0) * PixelsPerSecond;

            // A negative offset leaves the marker at its previous Left instead of moving it.
            if (currentPosition < 0)
            {
                return;
            }
            // Canvas.Left only takes effect when the marker's parent is a Canvas.
            Canvas.SetLeft(_marker, currentPosition);
        }
    }
}
