/*
 * Named grouping of editor actions that behaves exactly like EditorActionList.
 */
namespace Infragistics.Prototypes.Controls.Design
{
    public class EditorActionGroup : EditorActionList
    {
        public EditorActionGroup() : base()
        {
        }
    }
}
