namespace Infragistics.Prototypes
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Provides extensions and helpers for working with ScrollViewers
    /// </summary>
    public static class ScrollViewerExtensions
    {
        /// <summary>
        /// Read-only dependency property marker and metadata for the ScrollOffsetX attached property
        /// </summary>
        public static readonly DependencyProperty ScrollOffsetXProperty =
            DependencyProperty.RegisterAttached(
            "ScrollOffsetX",
            typeof(double),
            typeof(ScrollViewerExtensions),
            new PropertyMetadata(0.0, OnScrollOffsetXChanged));

        /// <summary>
        /// Read-only dependency property marker and metadata for the ScrollOffsetY attached property
        /// </summary>
        public static readonly DependencyProperty ScrollOffsetYProperty =
            DependencyProperty.RegisterAttached(
            "ScrollOffsetY",
            typeof(double),
            typeof(ScrollViewerExtensions),
            new PropertyMetadata(0.0, OnScrollOffsetYChanged));

        /// <summary>
        /// One easing instance is shared by every scroll animation. EaseOut makes the motion slow
        /// down as it nears the target offset.
        /// </summary>
        private static readonly EasingFunctionBase _Easing;

        static ScrollViewerExtensions()
        {
            _Easing = new QuadraticEase { EasingMode = EasingMode.EaseOut };
        }

        /// <summary>
        /// Gets the horizontal offset of the ScrollViewer
        /// </summary>
        public static double GetScrollOffsetX(ScrollViewer d)
        {
            return (double)d.GetValue(ScrollOffsetXProperty);
        }

        /// <summary>
        /// Sets the horizontal offset of the ScrollViewer
        /// </summary>
        public static void SetScrollOffsetX(ScrollViewer d, double offsetX)
        {
            // This scrolls at once through the change callback, but only when offsetX differs from
            // the stored value. After a manual scroll, setting the same value again does nothing.
            d.SetValue(ScrollOffsetXProperty, offsetX);
        }

        /// <summary>
        /// Gets the vertical offset of the ScrollViewer
        /// </summary>
        public static double GetScrollOffsetY(ScrollViewer d)
        {
            return (double)d.GetValue(ScrollOffsetYProperty);
        }

        /// <summary>
        /// Sets the vertical offset of the ScrollViewer
        /// </summary>
        public static void SetScrollOffsetY(ScrollViewer d, double offsetY)
        {
            d.SetValue(ScrollOffsetYProperty, offsetY);
        }

        /// <summary>
        /// Scrolls the specified element into view
        /// </summary>
        /// <param name="scrollViewer">The ScrollViewer</param>
        /// <param name="element">The element to scroll into view</param>
        /// <param name="duration">The duration for the scroll animation</param>
        public static void ScrollIntoViewAnimated(
            this ScrollViewer scrollViewer, FrameworkElement element, Duration duration)
        {
            // Any failure in the transform or layout lookup is swallowed, and the offsets are then
            // left unchanged.
            try
            {
                if (element.IsInVisualTree(true))
                {
                    // This is the element's top-left corner relative to the visible area. Adding
                    // the current offsets below turns it into content coordinates, the same space
                    // viewport uses.
                    Point point = element.TransformToVisual(scrollViewer).Transform(new Point(0, 0));

                    Rect bounds = new Rect(
                        point.X + scrollViewer.HorizontalOffset,
                        point.Y + scrollViewer.VerticalOffset,
                        element.ActualWidth,
                        element.ActualHeight);

                    Rect viewport = new Rect(
                        scrollViewer.HorizontalOffset,
                        scrollViewer.VerticalOffset,
                        scrollViewer.ViewportWidth,
                        scrollViewer.ViewportHeight);

                    // Is it out of view vertically?
                    if (bounds.Top < viewport.Top ||
                        bounds.Bottom > viewport.Bottom)
                    {
                        double newOffset = 0.0;

                        // Adjust the offset so it's as much in the center as possible
                        // within the possible scroll range
                        if (bounds.Top < viewport.Top + viewport.Height / 2)
                        {
                            // In the upper half, newOffset ends up equal to bounds.Top, so the
                            // element's top edge meets the viewport top. For example, viewport top
                            // 100 and element top 40 give offset 40.
                            double distFromTop = bounds.Top - viewport.Top;
                            newOffset = viewport.Top + distFromTop;
                        }
                        else
                        {
                            // Otherwise newOffset is bounds.Bottom minus the viewport height, so
                            // the element's bottom edge meets the viewport bottom. For example,
                            // viewport 100..300 and element bottom 380 give 100 - (300 - 380) =
                            // 180.
                            double distFromBottom = viewport.Bottom - bounds.Bottom;
                            newOffset = viewport.Top - distFromBottom;
                        }

                        // The tolerance keeps rounding noise from starting a scroll or animation
                        // when the element is already aligned.
                        if (Math.Abs(scrollViewer.VerticalOffset - newOffset) > .001)
                        {
                            // A zero duration jumps straight to the offset instead of building a
                            // storyboard.
                            if (duration.TimeSpan != TimeSpan.Zero)
                            {
                                // From is the live offset rather than the attached value, which
                                // can be stale after the user has scrolled by hand.
                                Animate(scrollViewer, duration, scrollViewer.VerticalOffset, newOffset, ScrollOffsetYProperty);
                            }
                            else
                            {
                                scrollViewer.ScrollToVerticalOffset(newOffset);
                            }
                        }
                    }

                    // Is it out of view horizontally?
                    if (bounds.Left < viewport.Left || bounds.Right > viewport.Right)
                    {
                        double newOffset = 0.0;

                        // Adjust the offset so it's as much in the center as possible
                        // within the possible scroll range
                        if (bounds.Left < viewport.Left + viewport.Width / 2)
                        {
                            // The horizontal rule matches the vertical one. In the left half the
                            // element's left edge meets the viewport left; otherwise its right
                            // edge meets the viewport right.
                            double distFromLeft = bounds.Left - viewport.Left;
                            newOffset = viewport.Left + distFromLeft;
                        }
                        else
                        {
                            double distFromRight = viewport.Right - bounds.Right;
                            newOffset = viewport.Left - distFromRight;
                        }

                        if (Math.Abs(scrollViewer.HorizontalOffset - newOffset) > .001)
                        {
                            if (duration.TimeSpan != TimeSpan.Zero)
                            {
                                Animate(scrollViewer, duration, scrollViewer.HorizontalOffset, newOffset, ScrollOffsetXProperty);
                            }
                            else
                            {
                                scrollViewer.ScrollToHorizontalOffset(newOffset);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Scrolls the specified element into view
        /// </summary>
        /// <param name="scrollViewer">The ScrollViewer</param>
        /// <param name="element">The element to scroll into view</param>
        public static void ScrollIntoView(this ScrollViewer scrollViewer, FrameworkElement element)
        {
            try
            {
                if (element.IsInVisualTree(true))
                {

                    var transform = element.TransformToVisual(scrollViewer);
                    Point point = transform.Transform(new Point(0, 0));

                    // Unlike the animated version, point stays relative to the visible area, so a
                    // negative value means the element starts above it.
                    double offsetY = point.Y;
                    if (offsetY < 0 || offsetY + element.ActualHeight > scrollViewer.ViewportHeight)
                    {
                        // Adjust the offset so the element is as much in the center as
                        // possible while being within the vertical scroll range
                        double newOffset = offsetY + scrollViewer.VerticalOffset;
                        // This puts the element's top at the middle of the viewport. With viewport
                        // height 200, offset 300 and point.Y -150, the content top is 150, which
                        // is over 100, so the offset becomes 50.
                        if (newOffset > scrollViewer.ViewportHeight / 2)
                        {
                            newOffset -= scrollViewer.ViewportHeight / 2;
                        }
                        else
                        {
                            // Elements within the first half-viewport of content scroll to the
                            // very top instead.
                            newOffset = 0.0;
                        }

                        if (Math.Abs(scrollViewer.VerticalOffset - newOffset) > .001)
                        {
                            scrollViewer.ScrollToVerticalOffset(newOffset);
                        }
                    }

                    // Scroll if out of view horizontally
                    double offsetX = point.X;
                    if (offsetX < 0 || offsetX + element.ActualWidth > scrollViewer.ViewportWidth)
                    {
                        // Adjust the offset so the element is as much in the center as
                        // possible while being within the horizontal scroll range
                        double newOffset = offsetX + scrollViewer.HorizontalOffset;
                        // The horizontal rule matches the vertical one. With ViewportWidth 200 and
                        // a content left of 150, the offset becomes 50; a content left of 80 gives
                        // 0.
                        if (newOffset > scrollViewer.ViewportWidth / 2)
                        {
                            newOffset -= scrollViewer.ViewportWidth / 2;
                        }
                        else
                        {
                            newOffset = 0.0;
                        }

                        if (Math.Abs(scrollViewer.HorizontalOffset - newOffset) > .001)
                        {
                            scrollViewer.ScrollToHorizontalOffset(newOffset);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Controls may throw inconsequential exceptions when looking up
                // their bounds or transform if they don't have a parent, etc
            }
        }

        /// <summary>
        /// ScrollViewer offsets are read-only, so animations target these attached properties and
        /// the callbacks forward each new value. Objects other than a ScrollViewer are ignored.
        /// </summary>
        private static void OnScrollOffsetXChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ScrollViewer scrollViewer = d as ScrollViewer;
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToHorizontalOffset((double)e.NewValue);
            }
        }

        private static void OnScrollOffsetYChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ScrollViewer scrollViewer = d as ScrollViewer;
            if (scrollViewer != null)
            {
                scrollViewer.ScrollToVerticalOffset((double)e.NewValue);
            }
        }

        private static void Animate(
            ScrollViewer scrollViewer,
            Duration duration,
            double fromValue,
            double toValue,
            DependencyProperty property)
        {
            // A new storyboard is built per call, so vertical and horizontal animations run side
            // by side on their separate properties.
            Storyboard storyboard = new Storyboard();

            // A zero BeginTime starts the motion as soon as Begin is called.
            DoubleAnimation animation = new DoubleAnimation()
            {
                BeginTime = TimeSpan.Zero,
                Duration = duration,
                From = fromValue,
                To = toValue,
                EasingFunction = _Easing
            };

            Storyboard.SetTarget(animation, scrollViewer);
            Storyboard.SetTargetProperty(animation, new PropertyPath(property));
            storyboard.Children.Add(animation);
            storyboard.Begin();
        }
    }
}
