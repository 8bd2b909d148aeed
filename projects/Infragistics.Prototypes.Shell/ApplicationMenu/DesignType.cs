/*
 * Three design kinds; Screen is 0, the default value.
 */
namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public enum DesignType
    {
        Screen,
        Storyboard,
        ScreenPart
    }
}
