namespace Infragistics.Prototypes.Model.Design
{
    /// <summary>
    /// The point of the dragged toolbox item that follows the pointer.
    /// </summary>
    public enum ToolboxDraggingPositions
    {
        // Drag position relative to center of item
        Center = 0,

        // Relative to the center of width and bottom of item
        CenterBottom = 1,
    }
}
