using Infragistics.Prototypes.Model.Flows;

namespace Infragistics.Prototypes.Documents.Flows.Tasks
{
    /// <summary>
    /// Extension methods for the <see cref="Step"/> class.
    /// </summary>
    public static class StepExtensions
    {
        /// <summary>
        /// Gets the X coordinate of the right edge of a step.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>The X coordinate of the right edge of a step.</returns>
        public static int GetRightX(this Step step)
        {
            // Exclusive edge, because X plus Width is the first column past the step.
            return step.X + step.Width;
        }

        /// <summary>
        /// Gets the Y coordinate of the bottom edge of a step.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>The Y coordinate of the bottom edge of a step.</returns>
        public static int GetBottomY(this Step step)
        {
            return step.Y + step.Height;
        }

        /// <summary>
        /// Gets the X coordinate of the center of a step.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>The X coordinate of the center of a step.</returns>
        public static int GetCenterX(this Step step)
        {
            // Integer division truncates. X 10 with width 75 gives 47, not 47.5.
            return step.X + step.Width / 2;
        }

        /// <summary>
        /// Gets the Y coordinate of the center of a step.
        /// </summary>
        /// <param name="step">The step.</param>
        /// <returns>The Y coordinate of the center of a step.</returns>
        public static int GetCenterY(this Step step)
        {
            // Truncates the same way. Y 0 with height 45 gives 22.
            return step.Y + step.Height / 2;
        }
    }
}
