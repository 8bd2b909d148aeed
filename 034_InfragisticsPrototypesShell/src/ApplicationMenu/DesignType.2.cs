/*
 * Enumerates three design kinds, Screen, Storyboard and ScreenPart, with no explicit values.
 */
namespace Infragistics.Prototypes.Shell.ApplicationMenu
{
    public enum DesignType
    { 
        Screen, Storyboard, ScreenPart
    }
}
