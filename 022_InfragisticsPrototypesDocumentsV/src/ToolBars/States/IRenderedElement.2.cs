namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Represents a rendered element (state or connector)
    /// </summary>
    public interface IRenderedElement
    {
        /// <summary>
        /// Gets or sets the width of the rendered element.
        /// </summary>
        int Width
        {
            // Every dimension and coordinate is an integer, so fractional positions round off when
            // they are stored.
            get; set;
        }

        /// <summary>
        /// Gets or sets the height of the rendered element.
        /// </summary>
        int Height
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the x coordinate of the rendered element.
        /// </summary>
        int X
        {
            get; set;
        }

        /// <summary>
        /// Gets or the y coordinate of the rendered element.
        /// </summary>
        int Y
        {
            get; set;
        }

        /// <summary>
        /// Gets or the x coordinate of the rendered element's end.
        /// </summary>
        int EndX
        {
            // EndX and EndY give the end point. For an edge this is where the connector finishes,
            // which can differ from X plus Width.
            get; set;
        }

        /// <summary>
        /// Gets the y coordinate of the rendered element's end.
        /// </summary>
        int EndY
        {
            get; set;
        }
    }
}
