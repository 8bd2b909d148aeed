using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using Coordinates = System.Windows.Point;
using Coordinate = System.Double;
using Ds = Infragistics.Prototypes.Documents.Services;

namespace Infragistics.Prototypes.IOS.Design.Alignment
{
    /// <summary>
    /// Helper class with functions related IOS Docking process.
    /// </summary>
    public static partial class IOSDockingHelper
    {
        /// <summary>
        /// How far outside the docking rectangle an edge may be and still dock to a corner.
        /// </summary>
        private const Coordinate CornerMissMargin = 5;

        /// <summary>
        /// How far inside the docking rectangle an edge may be and still dock to a corner.
        /// </summary>
        private const Coordinate CornerRange = 20;

        /// <summary>
        /// Defines the corners on a wrapper control.
        /// </summary>
        public enum Corner
        {
            /// <summary>
            /// Value used when there is no enought space for a corner docking.
            /// </summary>
            None,

            /// <summary>
            /// Occurs when the value is TopLeft.
            /// </summary>
            TopLeft,

            /// <summary>
            /// Occurs when the value is TopRight.
            /// </summary>
            TopRight,

            /// <summary>
            /// Occurs when the value is BottomLeft.
            /// </summary>
            BottomLeft,

            /// <summary>
            /// Occurs when the value is BottomRight.
            /// </summary>
            BottomRight
        }

        public static bool IsInsideRepeater(DataObjectTreeNode element)
        {
            // The loop stops before the root, so a root node that is itself list item content is
            // not detected.
            while (element.Parent != null)
            {
                if (element.Model is ListItemContent)
                {
                    return true;
                }

                element = element.Parent;
            }

            return false;
        }

        public static Content GetContent(DataObjectTreeNode element)
        {
            Content content = null;
            var parent = element.Parent;
            // The search starts at the parent, so the element itself is never returned even when
            // it is a Content; null means no Content ancestor.
            while (content == null && parent != null)
            {
                content = parent.Model as Content;
                parent = parent.Parent;
            }

            return content;
        }

        public static bool IsIPhoneLandscape(Page page)
        {
            // A null page counts as not landscape, so callers get the default height.
            return page != null && page.Device.Orientation == DeviceOrientation.Landscape && DeviceInfo.IsIphone(page.Device.Id);
        }

        public static Corner PerformCornerDocking(Rect movingRect, Rect dockRect, out Coordinate leftCorrection, out Coordinate topCorrection, out int x, out int y)
        {
            // Each edge may lie 5 outside or up to 20 inside the dock rectangle. For example, with
            // dock left at 100, a left edge from 95 to 120 qualifies.
            var leftX = InBetween(movingRect.Left, dockRect.Left - CornerMissMargin, dockRect.Left + CornerRange);
            var rightX = InBetween(movingRect.Right, dockRect.Right - CornerRange, dockRect.Right + CornerMissMargin);
            var topY = InBetween(movingRect.Top, dockRect.Top - CornerMissMargin, dockRect.Top + CornerRange);
            var bottomY = InBetween(movingRect.Bottom, dockRect.Bottom - CornerRange, dockRect.Bottom + CornerMissMargin);

            // TopLeft <= X <= DockRange, TopLeft <= Y <= DockRange   
            if (leftX && topY)
            {
                leftCorrection = System.Math.Abs(movingRect.Left - dockRect.Left);
                topCorrection = System.Math.Abs(movingRect.Top - dockRect.Top);
                x = (int)dockRect.Left;
                y = (int)dockRect.Top;
                return Corner.TopLeft;
            }

            // TopLeft <= X <= DockRange, TopLeft >= DockRange,
            // BottomRight - DockRange >= Y >= BottomRight
            if (leftX && bottomY)
            {
                leftCorrection = System.Math.Abs(movingRect.Left - dockRect.Left);
                // topCorrection measures distance to the dock bottom for bottom corners, the
                // distance actually moved.
                topCorrection = System.Math.Abs(movingRect.Bottom - dockRect.Bottom);
                x = (int)dockRect.Left;
                y = (int)(dockRect.Bottom - movingRect.Height);
                return Corner.BottomLeft;
            }

            // TopRight >= X >= TopRight - DockRange
            // TopRight >= y >= TopRight - DockRange
            if (rightX && topY)
            {
                leftCorrection = System.Math.Abs(movingRect.Right - dockRect.Right);
                topCorrection = System.Math.Abs(movingRect.Top - dockRect.Top);
                x = (int)(dockRect.Right - movingRect.Width);
                y = (int)dockRect.Top;
                return Corner.TopRight;
            }

            // TopRight >= X >= TopRight - DockRange
            // BottomRight - DockRange >= Y >= BottomRight
            if (rightX && bottomY)
            {
                leftCorrection = System.Math.Abs(movingRect.Right - dockRect.Right);
                topCorrection = System.Math.Abs(movingRect.Bottom - dockRect.Bottom);
                x = (int)(dockRect.Right - movingRect.Width);
                y = (int)(dockRect.Bottom - movingRect.Height);
                return Corner.BottomRight;
            }

            leftCorrection = 0;
            topCorrection = 0;
            x = 0;
            y = 0;
            return Corner.None;
        }

        /// <summary>
        /// Check is the passed in value is in between the min and max value.
        /// </summary>
        /// <param name="value">Value to check</param>
        /// <param name="min">Minimum value</param>
        /// <param name="max">Maximum value</param>
        /// <returns>True if the value is between the min and max values; otherwhise, false.</returns>
        private static bool InBetween(double value, double min, double max)
        {
            return value >= min && value <= max;
        }
    }
}
