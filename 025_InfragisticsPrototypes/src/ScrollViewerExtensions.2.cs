using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Infragistics.Prototypes {
	/// <summary>
	/// Extension methods for ScrollViewer.
	/// </summary>
	public static class ScrollViewerExtensions {

		/// <summary>
		/// A scroll viewer extension to make a child element in scrollable content visible within the ScrollViewer (make sure you've measured the child before using.)
		/// </summary>
		public static void ScrollIntoView(this ScrollViewer scrollViewer, System.Windows.FrameworkElement element) {
			try {

				// only scroll if the element is not in view.

				if (element.IsInVisualTree(true)) {
					// Get coordinates of element relative to ScrollViewer
					GeneralTransform transform = element.TransformToVisual(scrollViewer);
					Point selectedItemOrigin = transform.Transform(new Point(0, 0));

					// The element's top, measured from the top of the viewport. Negative means it
					// lies above the visible area.
					double newUpperOffset = selectedItemOrigin.Y;

					// Scrolls only when the element is partly or fully outside the viewport. An
					// element taller than the viewport always scrolls.
					if (newUpperOffset < 0 || newUpperOffset + element.ActualHeight > scrollViewer.ViewportHeight) {
						// Changes the viewport-relative position into a content offset.
						double verticalOffset = newUpperOffset + scrollViewer.VerticalOffset;

						if (verticalOffset > scrollViewer.ViewportHeight / 2) {
							// Puts the element's top at the middle of the viewport. Example:
							// viewport 400, offset 100, element at 500 gives 600, minus 200, so
							// the new offset is 400.
							verticalOffset = verticalOffset - (scrollViewer.ViewportHeight / 2);
						} else {
							// Near the start of the content, centring would need a negative
							// offset, so the offset is clamped to 0.
							verticalOffset = 0;
						}

						// Skips scrolling when the change is under 0.001, which avoids needless
						// layout passes.
						if (Math.Abs(scrollViewer.VerticalOffset - verticalOffset) > .001) {
							scrollViewer.ScrollToVerticalOffset(verticalOffset);
						}
					}

					double upperOffset = selectedItemOrigin.X;

					// Same centring rule as the vertical case, using the viewport width.
					if (upperOffset < 0 || upperOffset + element.ActualWidth > scrollViewer.ViewportWidth) {
						double horizontalOffset = upperOffset + scrollViewer.HorizontalOffset;

						if (horizontalOffset > scrollViewer.ViewportWidth / 2) {
							horizontalOffset = horizontalOffset - (scrollViewer.ViewportWidth / 2);
						} else {
							horizontalOffset = 0;
						}

						if (Math.Abs(scrollViewer.HorizontalOffset - horizontalOffset) > .001) {
							scrollViewer.ScrollToHorizontalOffset(horizontalOffset);
						}
					}
				}
			} catch (Exception) {
				//Ignore exceptions that were thrown by the ScrollViewer in SL5 but didn't happen in SL4
			}

		}
	}
}
