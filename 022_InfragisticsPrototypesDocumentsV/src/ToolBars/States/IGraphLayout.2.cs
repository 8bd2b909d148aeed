namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Represents a flow layout.
    /// </summary>
    public interface IGraphLayout
    {
        /// <summary>
        /// Gets or sets horizontal spacing (space between each two states).
        /// </summary>
        int StateHorizontalSpacing
        {
            // Spacing is the gap between neighbouring states, not the distance from origin to
            // origin.
            get; set;
        }

        /// <summary>
        /// Gets or sets the vertical spacing (space between each two states).
        /// </summary>
        int StateVerticalSpacing
        {
            get; set;
        }

        /// <summary>
        /// Layouts the specified flow.
        /// </summary>
        /// <param name="flow">The flow.</param>
        void Layout(IGraph flow);
    }
}
