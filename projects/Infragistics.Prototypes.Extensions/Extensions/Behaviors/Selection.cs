/*
 * Lists the modes SelectOnFocus understands: select all text, leave the selection as it is
 * (Index), or put the caret at the end.
 */
namespace Infragistics.Prototypes.Extensions.Behaviors
{
    public enum Selection
    {
        All,

        Index,

        End
    }
}
