/*
 * Describes a rendered connector from a source node to a target node, with arrow placement, arrow
 * style and a secondary flag; INode lists its connectors.
 */
using Infragistics.Prototypes.Documents.Controls;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public interface IEdge : IRenderedElement
    {
        bool IsSecondary { get; set; }

        INode Source { get; }

        INode Target { get; }

        ArrowSource ArrowSource { get; set; }

        ArrowType ArrowType { get; set; }
    }
}
