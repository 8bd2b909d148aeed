/*
 * Same three members and order as DesignType, so values match 0 to 2.
 */
namespace Infragistics.Prototypes.Shell.ProjectHome
{
    public enum FacetType
    {
        Screen,
        Storyboard,
        ScreenPart
    }
}
