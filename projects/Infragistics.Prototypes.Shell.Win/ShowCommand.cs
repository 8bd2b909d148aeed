/*
 * Window show states passed as nShowCmd to ShellExecute; some names are aliases sharing one value,
 * such as Normal and ShowNormal.
 */
namespace Infragistics.Prototypes.Shell.Win
{
    public enum ShowCommand : int
    {
        Hide = 0,
        ShowNormal = 1,
        Normal = 1,
        ShowMinimized = 2,
        ShowMaximized = 3,
        Maximize = 3,
        ShowNoActivate = 4,
        Show = 5,
        Minimize = 6,
        ShowMinNoActive = 7,
        ShowNa = 8,
        Restore = 9,
        ShowDefault = 10,
        ForceMinimize = 11,
        Max = 11
    }
}
