/*
 * Five share scopes numbered 0 to 4; ShareAll is the default zero value.
 */
namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public enum ProjectShareKind
    {
        ShareAll,
        ShareSelected,
        SharePrototype,
        ShareSelectedScreenpartLibrary,
        ShareScreenpartLibrary
    }
}
