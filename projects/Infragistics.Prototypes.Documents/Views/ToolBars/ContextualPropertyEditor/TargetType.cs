/*
 * Lists the target kinds the editor offers: URL, screen, state, back and close.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public enum TargetType
    {
        Url,
        Screen,
        State,
        Back,
        Close
    }
}
