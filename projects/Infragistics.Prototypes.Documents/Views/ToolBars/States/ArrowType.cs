/*
 * Lists the two drawing styles an edge's arrow can take, stored on each IEdge.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public enum ArrowType
    {
        Jagged,
        Straight
    }
}
