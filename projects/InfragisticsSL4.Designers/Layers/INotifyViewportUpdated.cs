using System.Windows;
using Infragistics.Designers.Input;

namespace Infragistics.Designers.Layers
{
    /// <summary>
    /// Provides contract for notifying implementors about viewport updates.
    /// </summary>
    public interface INotifyViewportUpdated
    {
        /// <summary>
        /// Notifies the implementor about change in viewport (zoom, pan or resizing).
        /// </summary>
        /// <param name="center">The center of the viewport.</param>
        /// <param name="zoom">The zoom scalar value.</param>
        /// <param name="realSize">The real size of the viewport.</param>
        void ViewportUpdated(Point center, double zoom, Size realSize);
    }
}
