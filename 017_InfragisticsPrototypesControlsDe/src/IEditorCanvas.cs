using System;
using System.Windows;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Used to render elements into a bitmap to (eg.) display a small version of an element.
    /// </summary>
    public interface IEditorCanvas
    {
        /// <summary>
        /// Fires when the canvas is updated asynchronously.
        /// </summary>
        event EventHandler<EventArgs> Updated;

        /// <summary>
        /// Releases the canvas.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Clears off the canvas.
        /// </summary>
        void Clear();

        /// <summary>
        /// Draws the given element onto the canvas.
        /// </summary>
        /// <param name="width">The width to draw it with.</param>
        /// <param name="height">The height to draw the element with.</param>
        /// <param name="element">The element to draw.</param>
        /// <param name="x">The X position to draw it at.</param>
        /// <param name="y">The Y position to draw it at.</param>
        void Draw(FrameworkElement element, double x, double y, double width, double height);
    }
}
