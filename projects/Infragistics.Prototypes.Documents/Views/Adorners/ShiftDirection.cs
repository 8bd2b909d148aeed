namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    /// <summary>
    /// Defines the enum for shift direction to be used in dragging the elements
    /// </summary>
    public enum ShiftDirection
    {
        /// <summary>
        /// Dragging the element in top direction only
        /// </summary>
        Top,
        
        /// <summary>
        /// Dragging the element in bottom direction only
        /// </summary>
        Bottom,

        /// <summary>
        /// Dragging the element in left direction only
        /// </summary>
        Left,

        /// <summary>
        /// Dragging the element in right direction only
        /// </summary>
        Right,
    }
}
