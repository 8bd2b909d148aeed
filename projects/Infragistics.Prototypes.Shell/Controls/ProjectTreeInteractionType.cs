/*
 * Six tree interaction kinds; None is 0, so a default value reads as None.
 */
namespace Infragistics.Prototypes.Shell.Controls {
    public enum ProjectTreeInteractionType {
        None,
        Move,
        New,
        Delete,
        Undo,
        Rename
    }
}
