using System;
using System.Windows;

namespace Infragistics.Designers
{
    /// <summary>
    /// Contains event arguments for viewport-related events.
    /// </summary>
    public class ViewportChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Creates a new instance of this type.
        /// </summary>
        /// <param name="center">Center coordinates of the active viewport.</param>
        /// <param name="zoom">Zoom factor of the active viewport.</param>
        /// <param name="realSize">Real viewport size.</param>
        internal ViewportChangedEventArgs(Point center, double zoom, Size realSize)
        {
            // No change: Old and New hold the same center and zoom, and both change flags are
            // false.
            OldCenter = NewCenter = center;
            CenterHasChanged = false;
            OldZoom = NewZoom = zoom;
            ZoomHasChanged = false;
            ViewportRealSize = realSize;
        }

        /// <summary>
        /// Creates a new instance of this type.
        /// </summary>
        /// <param name="oldCenter">Previous center coordinates of the active viewport.</param>
        /// <param name="newCenter">New center coordinates of the active viewport.</param>
        /// <param name="zoom">Zoom factor of the active viewport.</param>
        /// <param name="realSize">Real viewport size.</param>
        internal ViewportChangedEventArgs(Point oldCenter, Point newCenter, double zoom, Size realSize)
        {
            // Pan: only the center differs and only CenterHasChanged is set, so the zoom has no
            // separate old value.
            OldCenter = oldCenter;
            NewCenter = newCenter;
            CenterHasChanged = true;
            OldZoom = NewZoom = zoom;
            ZoomHasChanged = false;
            ViewportRealSize = realSize;
        }

        /// <summary>
        /// Creates a new instance of this type.
        /// </summary>
        /// <param name="center">Center coordinates of the active viewport.</param>
        /// <param name="oldZoom">Previous zoom factor of the active viewport.</param>
        /// <param name="newZoom">New zoom factor of the active viewport.</param>
        /// <param name="realSize">Real viewport size.</param>
        internal ViewportChangedEventArgs(Point center, double oldZoom, double newZoom, Size realSize)
        {
            // Zoom: only the zoom differs and only ZoomHasChanged is set, so the center has no
            // separate old value.
            OldCenter = NewCenter = center;
            CenterHasChanged = false;
            OldZoom = oldZoom;
            NewZoom = newZoom;
            ZoomHasChanged = true;
            ViewportRealSize = realSize;
        }

        /// <summary>
        /// Gets the "old" center coordinates of the active viewport.
        /// </summary>
        public Point OldCenter { get; private set; }

        /// <summary>
        /// Gets the "new" center coordinates of the active viewport.
        /// </summary>
        public Point NewCenter { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the center of the active viewport has been changed.
        /// </summary>
        public bool CenterHasChanged { get; private set; }

        /// <summary>
        /// Gets the "old" zoom factor of the active viewport.
        /// </summary>
        public double OldZoom { get; private set; }

        /// <summary>
        /// Gets the "new" zoom factor of the active viewport.
        /// </summary>
        public double NewZoom { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the zoom factor of the active viewport has been changed.
        /// </summary>
        public bool ZoomHasChanged { get; private set; }

        /// <summary>
        /// Gets the real size of the active viewport.
        /// </summary>
        public Size ViewportRealSize { get; private set; }
    }
}
