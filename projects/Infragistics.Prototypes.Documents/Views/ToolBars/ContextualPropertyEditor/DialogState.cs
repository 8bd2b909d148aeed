/*
 * Lists the dialog steps: choosing a target, navigating to a URL or screen, choosing a state, and
 * confirming the source state.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public enum DialogState
    {
        SelectTarget,
        NavigateTarget,
        NavigateToUrlTarget,
        NavigateToScreenTarget,
        StateTarget,
        ConfirmingSourceState
    }
}
