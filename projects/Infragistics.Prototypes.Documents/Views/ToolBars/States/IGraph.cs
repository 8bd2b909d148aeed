/*
 * Describes a graph reached through its root nodes, with a settable bounding rectangle.
 */
using System.Collections.Generic;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public interface IGraph
    {
        IEnumerable<INode> RootItems { get; }

        Rect Bounds { get; set; }
    }
}
