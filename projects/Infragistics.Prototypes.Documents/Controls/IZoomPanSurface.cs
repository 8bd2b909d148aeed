using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Infragistics.Prototypes.Documents.Controls
{
    /// <summary>
    /// A surface that can be zoomed (in percent) and panned: a design surface or a plain
    /// element. The zoom-pan box and the mouse move helpers drive it through this interface.
    /// </summary>
    public interface IZoomPanSurface
    {
        /// <summary>True while the surface can't be rendered yet; renders are queued until it turns false.</summary>
        bool MustQueueRender { get; }

        int ZoomMinimum { get; }

        int ZoomMaximum { get; }

        int Zoom { get; set; }

        Point ViewportCenter { get; set; }

        Size ViewportRealSize { get; }

        /// <summary>The visible part of the content, in content coordinates.</summary>
        Rect Viewport { get; }

        Rect ContentBounds { get; }

        Size RenderSize { get; }

        bool IsZoomEnabled { get; }

        bool IsPanEnabled { get; }

        bool ZoomHandlerEnabled { get; set; }

        void ZoomAt(int newZoom, Point hostPosition);

        void FitToContents(int margin = 10, bool zoomInIfSmallerThanViewport = false);

        WriteableBitmap RenderContentToBitmap(Size size, Transform transform);

        event EventHandler<EventArgs> ZoomMinimumChanged;

        event EventHandler<EventArgs> ZoomMaximumChanged;

        event EventHandler<EventArgs> ViewportChanged;

        event EventHandler<EventArgs> ContentChanged;

        event EventHandler<ScaleChangedEventArgs> ScaleChanged;
    }
}
