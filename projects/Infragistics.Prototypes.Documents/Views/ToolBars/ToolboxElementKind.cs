/*
 * Lists the two kinds of toolbox element: controls and effects.
 */
namespace Infragistics.Prototypes.Documents.Views.ToolBars
{
    public enum ToolboxElementKind
    {
        Controls,
        Effects
    }
}
