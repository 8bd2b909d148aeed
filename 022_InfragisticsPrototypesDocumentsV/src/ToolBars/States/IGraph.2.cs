using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Represents a flow.
    /// </summary>
    public interface IGraph
    {
        /// <summary>
        /// Gets the root elements.
        /// </summary>
        IEnumerable<INode> RootItems
        {
            // Only the roots are exposed; the other nodes are reached through INode.Connectors.
            get;
        }

        /// <summary>
        /// Gets or sets the bounds.
        /// </summary>
        Rect Bounds
        {
            // Settable, so a layout pass can write back the extent it computed.
            get; set;
        }
    }
}
