/*
 * Splits a Rect into four edge values so placement code can work with its sides.
 */
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Designers
{
    public static class RectExtensions
    {
        /// <summary>
        /// The int casts truncate toward zero, so a Top of 10.7 becomes 10; entries come in order
        /// Bottom, Top, Right, Left.
        /// </summary>
        public static IList<RelativeValue> GetPlacements(this Rect rectangle)
        {
            return new List<RelativeValue>
            {
                new RelativeValue((int) rectangle.Bottom, Position.Bottom),
                new RelativeValue((int) rectangle.Top, Position.Top),
                new RelativeValue((int) rectangle.Right, Position.Right),
                new RelativeValue((int) rectangle.Left, Position.Left)
            };
        }
    }
}
