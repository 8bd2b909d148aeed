using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Injection;
using QuikGraph;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Represents the visual graph of a flow.
    /// </summary>
    public class FlowVisual : IGraph
    {
        /// <summary>
        /// Gets the single root item for this flow.
        /// </summary>
        public IEnumerable<INode> RootItems { get { yield return RootItem; } }

        /// <summary>
        /// Gets or sets the node from which all other nodes spring.
        /// </summary>
        public INode RootItem { get; set; }

        /// <summary>
        /// Gets or sets the color of the selected nodes.
        /// </summary>
        /// <value>
        /// The selection color.
        /// </value>
        public Color SelectedColor { get; set; }

        /// <summary>
        /// Gets or sets the thickness of the selected nodes.
        /// </summary>
        /// <value>
        /// The selection thickness.
        /// </value>
        public int SelectedThickness { get; set; }

        /// <summary>
        /// Gets or sets the bounds of this flow.
        /// </summary>
        public Rect Bounds { get; set; }

        /// <summary>
        /// Gets all the nodes in this flow.
        /// </summary>
        public IEnumerable<INode> Nodes
        {
            // The node set is rebuilt on every read by walking connectors out from RootItem. Nodes
            // that can't be reached from the root are left out.
            get
            {
                var nodes = new HashSet<INode>();
                if(RootItem != null)
                {
                    Visit(RootItem, nodes);
                }
                return nodes;
            }
        }

        void Visit(INode node, HashSet<INode> seen)
        {
            // The HashSet stops cycles from being walked forever. The recursion depth grows with
            // the length of the longest chain of connectors.
            if(seen.Add(node))
            {
                foreach(var edge in node.Connectors)
                {
                    Visit(edge.Target, seen);
                }
            }
        }
    }
}
