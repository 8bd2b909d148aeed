using System;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Controls
{
    /// <summary>
    /// Content shown on a zoom-pan surface: it gives its bounds and tells when its content or
    /// its bounds change, so the surface and its overview can update.
    /// </summary>
    public interface IContentElement
    {
        Rect Bounds { get; }

        event EventHandler<EventArgs> ContentChanged;

        event EventHandler<EventArgs> BoundsChanged;
    }
}
