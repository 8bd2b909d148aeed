/*
 * Provides a draggable playhead whose horizontal offset on a canvas is CurrentMilliseconds scaled
 * by PixelsPerSecond. A left-button press on the marker captures the mouse and attaches move,
 * release and capture-loss handlers to the control. Each move snaps the pointer's X to a multiple
 * of SnapMilliseconds, writes CurrentMilliseconds and repositions the marker. Setting
 * PixelsPerSecond or CurrentMilliseconds from outside also repositions it. The template supplies
 * parts named Marker and ScrubberCanvas, and positioning does nothing while Marker is absent.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Input;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.Timeline
{
    public class TimelineScrubber : Control
    {
        private FrameworkElement _marker;
        private Canvas _markerCanvas;

        // Using a DependencyProperty as the backing store for PixelsPerSecond.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PixelsPerSecondProperty =
            DependencyProperty.Register("PixelsPerSecond",
                         typeof(int), typeof(TimelineScrubber), new PropertyMetadata(PixelPerSecondOrCurrentMillisecondsChanged));

        /// <summary>
        /// Size of the snapping step in milliseconds while dragging; the default is 50.
        /// </summary>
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

        // Using a DependencyProperty as the backing store for CurrentMilliseconds.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CurrentMillisecondsProperty =
            DependencyProperty.Register("CurrentMilliseconds", typeof(long), typeof(TimelineScrubber), new PropertyMetadata(PixelPerSecondOrCurrentMillisecondsChanged));

        // Using a DependencyProperty as the backing store for SnapMilliseconds.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SnapMillisecondsProperty =
            DependencyProperty.Register("SnapMilliseconds", typeof(int), typeof(TimelineScrubber), new PropertyMetadata(50));

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(TimelineScrubber));
        public long CurrentMilliseconds
        {
            get { return (long)GetValue(CurrentMillisecondsProperty); }
            set { SetValue(CurrentMillisecondsProperty, value); }
        }
        public override void OnApplyTemplate()
        {
            // Both parts are looked up by name and may be null if the template lacks them.
            _marker = GetTemplateChild("Marker") as FrameworkElement;
            _markerCanvas = GetTemplateChild("ScrubberCanvas") as Canvas;
            if (_markerCanvas != null)
            {
                _markerCanvas.SizeChanged += MarkerCanvasSizeChanged;

                if (_marker != null)
                {
                    // Sets the height once at template time; later canvas resizes reach the marker
                    // through MarkerCanvasSizeChanged.
                    _marker.Height = _markerCanvas.ActualHeight;
                }
            }
            if (_marker != null)
            {
                _marker.MouseLeftButtonDown += TimelineScrubberMouseLeftButtonDown;
            }
        }

        /// <summary>
        /// Shared by both PixelsPerSecond and CurrentMilliseconds, since either one changes the
        /// marker's pixel offset.
        /// </summary>
        private static void PixelPerSecondOrCurrentMillisecondsChanged(DependencyObject s, DependencyPropertyChangedEventArgs e)
        {
            var tl = (TimelineScrubber)s;
            tl.UpdatePosition();
        }

        private void MarkerCanvasSizeChanged(object sender, SizeChangedEventArgs e)
        {
            _marker.Height = e.NewSize.Height;
        }

        private void TimelineScrubberMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Move handling exists only during a drag. Capturing the mouse keeps move events
            // coming to this control after the pointer leaves the marker.
            MouseMove += TimelineScrubberMouseMove;
            CaptureMouse();
            LostMouseCapture += TimelineScrubberLostMouseCapture;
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
        /// Common teardown for button release and lost capture. It undoes each subscription made at
        /// drag start; removing a handler that is already gone has no effect.
        /// </summary>
        private void UnregisterMouseMove()
        {
            MouseMove -= TimelineScrubberMouseMove;
            ReleaseMouseCapture();
            LostMouseCapture -= TimelineScrubberLostMouseCapture;
            MouseLeftButtonUp -= TimelineScrubberMouseLeftButtonUp;
        }

        private void TimelineScrubberMouseMove(object sender, MouseEventArgs e)
        {
            var mousePosition = e.GetPosition(_markerCanvas);
            // Pointer positions left of the canvas origin are ignored, which keeps the dragged
            // time at zero or above.
            if (mousePosition.X < 0)
            {
                return;
            }
            // Despite the name, this is the number of pixels per snap step. Example:
            // SnapMilliseconds 50 and PixelsPerSecond 80 give 4, so a pointer at X 103 rounds to
            // step 26, and CurrentMilliseconds becomes 1300.
            var pixelsPerMillisecond = (SnapMilliseconds / 1000.0) * PixelsPerSecond;
            var wholeMake = Math.Round(mousePosition.X / pixelsPerMillisecond);


            CurrentMilliseconds = (int)(wholeMake * SnapMilliseconds);

            UpdatePosition();
        }

        private void UpdatePosition()
        {
            if (_marker == null)
            {
                return;
            }

            var milliseconds = CurrentMilliseconds;
            // Example: 1300 ms at 80 pixels per second places the marker at 104 pixels.
            var left = (milliseconds / 1000.0) * PixelsPerSecond;

            // A negative offset leaves the marker where it already is.
            if (left < 0)
            {
                return;
            }

            Canvas.SetLeft(_marker, left);
        }
    }
}
