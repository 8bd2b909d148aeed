namespace Infragistics.Reports.Engine.Data
{
    using System;

    /// <summary>
    /// Contains helper methods for integer values kept within a range.
    /// </summary>
    internal static class IntRangeExtensions
    {
        /// <summary>
        /// Checks whether the value lies strictly between the borders.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="leftBorder">The left border.</param>
        /// <param name="rightBorder">The right border.</param>
        /// <returns><c>true</c> if the value is between the borders; otherwise <c>false</c>.</returns>
        public static bool Between(this int value, int leftBorder, int rightBorder)
        {
            // Both borders are exclusive: 3.Between(3, 5) is false and 4.Between(3, 5) is true.
            return leftBorder < value && value < rightBorder;
        }

        /// <summary>
        /// Moves to the specified position, kept within the borders.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="position">The target position.</param>
        /// <param name="leftBorder">The left border.</param>
        /// <param name="rightBorder">The right border.</param>
        /// <returns>The new position.</returns>
        public static int MoveTo(this int value, int position, int leftBorder, int rightBorder)
        {
            // The result depends only on position; the current value plays no part in it.
            DataContract.NotNull(value, "value");
            return Checked(position, leftBorder, rightBorder);
        }

        /// <summary>
        /// Moves the value by the specified amount, kept within the borders.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="amount">The amount to move by.</param>
        /// <param name="leftBorder">The left border.</param>
        /// <param name="rightBorder">The right border.</param>
        /// <returns>The new position.</returns>
        public static int MoveBy(this int value, int amount, int leftBorder, int rightBorder)
        {
            // The sum is taken before clamping, so value + amount can overflow before the borders
            // apply.
            return Checked(value + amount, leftBorder, rightBorder);
        }

        /// <summary>
        /// Clamps the value to the borders.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="leftBorder">The left border.</param>
        /// <param name="rightBorder">The right border.</param>
        /// <returns>The clamped value.</returns>
        public static int Checked(this int value, int leftBorder, int rightBorder)
        {
            // Clamps into the inclusive range: 7.Checked(0, 5) gives 5 and -2.Checked(0, 5) gives
            // 0. If leftBorder is greater than rightBorder, rightBorder always wins.
            return Math.Min(rightBorder, Math.Max(leftBorder, value));
        }
    }
}
