/*
 * None is last here, value 2, so a default zero reads as ByName.
 */
namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public enum SortType
    {
        ByName,
        ByRecentlyChanged,
        None
    }
}
