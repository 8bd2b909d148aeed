namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public interface IGraphLayout
    {
        /// <summary>
        /// The horizontal spacing between states.
        /// </summary>
        int StateHorizontalSpacing { get; set; }

        /// <summary>
        /// The vertical spacing between states.
        /// </summary>
        int StateVerticalSpacing { get; set; }

        /// <summary>
        /// Lays out the given graph using the state spacing values above.
        /// </summary>
        void Layout(IGraph flow);
    }
}
