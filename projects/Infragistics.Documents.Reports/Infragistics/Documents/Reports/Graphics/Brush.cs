using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Infragistics.Documents.Reports.Graphics
{
    /// <summary>
    /// Provides an abstraction for the object used to fill the interior of a shape.
    /// </summary>
    public abstract class Brush : SealableBase
    {
        /// <summary>
        /// Returns the type of brush.
        /// </summary>
        public abstract BrushType Type { get; }

        /// <summary>
        /// Returns a copy of this Brush.
        /// </summary>
        /// <returns></returns>
        public abstract Brush Clone();

        /// <summary>
        /// Converts to the System.Drawing brush used when drawing.
        /// </summary>
        internal abstract System.Drawing.Brush ToNative();
    }

    /// <summary>
    /// Provides an abstraction for the type of brush that fills an area directly, without requiring bounds.
    /// </summary>
    public abstract class DirectBrush : Brush
    {
    }

    /// <summary>
    /// Provides an abstraction for the type of brush that will fill the entire area based on its bounds.
    /// </summary>
    public abstract class IndirectBrush : Brush
    {
        /// <summary>
        /// Applies the bounds to a copy of this IndirectBrush.
        /// </summary>
        /// <param name="x">The left boundary for the gradient.</param>
        /// <param name="y">The top boundary for the gradient.</param>
        /// <param name="width">The width of the gradient area.</param>
        /// <param name="height">The height of the gradient area.</param>
        /// <returns>A <see cref="DirectBrush"/> that contains a copy of an IndirectBrush with the given bounds.</returns>
        public abstract DirectBrush SetBounds(float x, float y, float width, float height);

        #region Implementation of Abstract Methods

        /// <summary>
        /// An indirect brush has no fill until its bounds are known, so it converts to null. The
        /// DirectBrush returned by SetBounds is what carries the bounds.
        /// </summary>
        internal override System.Drawing.Brush ToNative()
        {
            return null;
        }

        #endregion Implementation of Abstract Methods
    }
}
