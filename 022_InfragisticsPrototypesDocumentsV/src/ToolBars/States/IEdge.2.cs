namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Represents an edge (a connector between two states).
    /// </summary>
    public interface IEdge : IRenderedElement
    {
        /// <summary>
        /// Gets or sets whether this edge is a secondary flow edge.
        /// </summary>
        bool IsSecondary
        {
            // Settable after construction, so a layout can mark edges as secondary during a pass.
            get; set;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        INode Source
        {
            get;
        }

        /// <summary>
        /// Gets the target (staring with the state model, ignoring the source model).
        /// That way it can correctly process self pointers.
        /// </summary>
        INode Target
        {
            // The target is resolved from the state model rather than from the source, so an edge
            // whose source and target are the same state is still found.
            get;
        }

        /// <summary>
        /// Gets or sets the arrow source.
        /// </summary>
        ArrowSource ArrowSource
        {
            // The arrow source and arrow type are settable, so the layout can choose how each
            // connector is drawn.
            get; set;
        }

        /// <summary>
        /// Gets or sets the arrow kind - can be jagged or straight.
        /// </summary>
        ArrowType ArrowType
        {
            get; set;
        }
    }
}
