/*
 * Lists the four swipe directions for the contextual property editor.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars.ContextualPropertyEditor
{
    public enum SwipeDirection
    {
        Up,
        Down,
        Left,
        Right
    }
}
