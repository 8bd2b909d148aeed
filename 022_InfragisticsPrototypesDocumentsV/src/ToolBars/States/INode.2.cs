using System.Collections.Generic;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Represents a state model.
    /// </summary>
    public interface INode : IRenderedElement
    {
        /// <summary>
        /// Gets the connectors.
        /// </summary>
        IEnumerable<IEdge> Connectors
        {
            // Edges hang off nodes, so a graph is walked from RootItems through Connectors.
            get;
        }
    }
}
