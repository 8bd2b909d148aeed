/*
 * Four filter choices; All is 0, so an unset filter reads as All.
 */
namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public enum FilterType
    {
        All,
        Screen,
        Storyboard,
        CustomControl
    }
}
