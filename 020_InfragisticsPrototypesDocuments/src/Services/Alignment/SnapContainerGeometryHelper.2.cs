using System.Linq;
using Infragistics.Prototypes.Model.Primitives;

using RectExtensions = Infragistics.Prototypes.Model.Primitives.RectExtensions;
using SWRect = System.Windows.Rect;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    /// <summary>
    /// Helper class for code that needs to convert absolute, document based coordinates into ones relative to a provided container's boundaries (and vice versa)
    /// </summary>
    public class SnapContainerGeometryHelper
    {
        /// <summary>
        /// Container bounds are in document coordinates; they are fixed at construction and every
        /// conversion below is offset from them.
        /// </summary>
        private SWRect _container;

        public SnapContainerGeometryHelper(SWRect container)
        {
            this._container = container;
        }

        public SWRect ContainerBounds { get { return this._container; } }

        /// <summary>
        /// Create an absolute <see cref="Bounds"/> instance from a relative <see cref="Bounds"/> instance and a container <see cref="SWRect"/>
        /// </summary>
        public static Bounds MakeAbsolute(Bounds relative, SWRect container)
        {
            // Container offsets are truncated to int before moving, so a container at Left 10.7
            // shifts a relative Bounds by 10, not 11.
            return relative.Move((int)container.Left, (int)container.Top);
        }

        /// <summary>
        /// Create an absolute <see cref="SWRect"/> instance from a relative <see cref="Bounds"/> instance
        /// </summary>
        public SWRect MakeAbsoluteRect(Bounds relative)
        {
            // Unlike MakeAbsolute, this adds the container offsets as doubles, so no truncation
            // happens here.
            return new SWRect(relative.Left + _container.Left,
                relative.Top + _container.Top,
                relative.Width, relative.Height);
        }

        /// <summary>
        /// Gets the absolute distance AWAY from a container's borders.
        /// </summary>
        /// <example>
        /// positive x for empty space between container's left border and element's left border.
        /// negative x for overlapping space
        /// </example>
        public double LeftMargin(SWRect element)
        {
            // The element is taken to be already relative to the container, so its Left is the gap
            // from the container's left border.
            return element.Left;
        }

        /// <summary>
        /// Gets the absolute distance AWAY from a container's borders.
        /// </summary>
        /// <example>
        /// positive x for empty space between container's right border and element's right border.
        /// negative x for overlapping space
        /// </example>
        public double RightMargin(SWRect element)
        {
            // Element must be in container-relative coordinates: container Width 200, element
            // Right 180 gives a margin of 20; Right 210 gives -10 (overlap).
            return (_container.Width - element.Right);
        }

        /// <summary>
        /// Gets the absolute distance AWAY from a container's borders.
        /// </summary>
        /// <example>
        /// positive y for empty space between container's top border and element's top border.
        /// negative y for overlapping space
        /// </example>
        public double TopMargin(SWRect element)
        {
            // The element is taken to be already relative to the container, so its Top is the gap
            // from the container's top border.
            return element.Top;
        }

        /// <summary>
        /// Gets the absolute distance AWAY from a container's borders.
        /// </summary>
        /// <example>
        /// positive y for empty space between container's bottom border and element's bottom border.
        /// negative y for overlapping space
        /// </example>
        public double BottomMargin(SWRect element)
        {
            // Container Height 100, relative element Bottom 90 gives a margin of 10; Bottom 110
            // gives -10.
            return (_container.Height - element.Bottom);
        }

        /// <summary>
        /// Gets the absolute distance AWAY from a container's borders.
        /// </summary>
        /// <example>
        /// positive x for empty space between container's right border and element's right border.
        /// negative x for overlapping space
        /// </example>
        public double RightMargin(Bounds element)
        {
            // Same rule as the rectangle overload, for Bounds in container-relative coordinates.
            return ( _container.Width - element.Right );
        }

        /// <summary>
        /// Gets the absolute distance AWAY from a container's borders.
        /// </summary>
        /// <example>
        /// positive y for empty space between container's bottom border and element's bottom border.
        /// negative y for overlapping space
        /// </example>
        public double BottomMargin(Bounds element)
        {
            return (_container.Height - element.Bottom);
        }

        /// <summary>
        /// Get a rectangle with coordinates relative to the container
        /// </summary>
        public SWRect MakeRelative(SWRect element)
        {
            // Container at (50, 30) turns an element at (60, 40) into (10, 10).
            return element.Move(-_container.Left, -_container.Top);
        }

        /// <summary>
        /// Gets a relative 'x' position relative to the container
        /// </summary>
        public double MakeRelativeX(double x)
        {
            return x - _container.Left;
        }

        /// <summary>
        /// Gets a relative 'y' position relative to the container
        /// </summary>
        public double MakeRelativeY(double y)
        {
            return y - _container.Top;
        }

        /// <summary>
        /// Make a Document absolute <see cref="Bounds"/>
        /// </summary>
        public Bounds MakeAbsolute(Bounds element)
        {
            // Goes through the static overload, so the container offset is truncated to int here
            // too.
            return MakeAbsolute(element, _container);
        }

        #region Shift ( distance )
        /// <summary>
        /// Shifts a 'right' property position towards container's left border (+'right' == -touch; -right == overlap)
        /// </summary>
        /// <returns>left shifted by distance offset</returns>
        public double ShiftRight(double distance)
        {
            // Turns a right margin back into a relative right edge: Width 200 and distance 20 give
            // 180; a negative distance puts the edge past the container.
            return _container.Width - distance;
        }

        /// <summary>
        /// Shifts a 'bottom' property position towards container's top border (+'bottom' == -touch; -bottom == overlap)
        /// </summary>
        /// <returns>top shifted by distance offset</returns>
        public double ShiftBottom(double distance)
        {
            // Height 100 and distance 10 give a relative bottom edge of 90.
            return _container.Height - distance;
        }
        #endregion
    }
}
