namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// All coordinates are unscaled integers. The start, end and size values are each settable, so
    /// they must be kept consistent with each other. For example, an X of 10 with a Width of 40
    /// puts EndX at 50.
    /// </summary>
    public interface IRenderedElement
    {
        /// <summary>
        /// The unscaled width of an element.
        /// </summary>
        int Width { get; set; }

        /// <summary>
        /// The unscaled height of an element.
        /// </summary>
        int Height { get; set; }

        /// <summary>
        /// The unscaled X of the element's top left corner.
        /// </summary>
        int X { get; set; }

        /// <summary>
        /// The unscaled Y of the element's top left corner
        /// </summary>
        int Y { get; set; }

        /// <summary>
        /// The unscaled X coordinate of the element's bottom right corner
        /// </summary>
        int EndX { get; set; }

        /// <summary>
        /// The unscaled Y coordinate of the element's bottom right corner.
        /// </summary>
        int EndY { get; set; }
    }
}
