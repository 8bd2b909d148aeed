/*
 * Lists the highlight roles a flow element can take, from none to selected.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public enum HighlightKind
    {
        None,
        Source,
        Target,
        Trigger,
        SameState,
        Selected
    }
}
