namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    /// <summary>
    /// Represents a swipe direction.
    /// </summary>
    public enum SwipeDirection
    {
        /// <summary>
        /// The active partter will shift to the top.
        /// </summary>
        Up,
        /// <summary>
        /// The active partter will shift to the bottom.
        /// </summary>
        Down,
        /// <summary>
        /// The active partter will shift to the left.
        /// </summary>
        Left,
        /// <summary>
        /// The active partter will shift to the right.
        /// </summary>
        Right
    }
}
