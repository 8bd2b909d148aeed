/*
 * Lists where an edge's arrow starts on a node; IEdge stores one per edge.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public enum ArrowSource
    {
        Right,
        Bottom,
        Center,
        Top
    }
}
