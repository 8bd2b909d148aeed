/*
 * Sort options numbered 0 to 3, with None first as the default.
 */
namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public enum ProjectFileSortOption
    {
        None,
        ByType,
        ByModifiedDate,
        ByName
    }
}
