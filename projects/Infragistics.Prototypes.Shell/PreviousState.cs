/*
 * A plain settable record of a selected project tab, a selected document tab and app-menu
 * visibility.
 */
using Infragistics.Prototypes.Shell.ApplicationTabs;

namespace Infragistics.Prototypes.Shell
{
    internal class PreviousState
    {
        internal ProjectTabViewModel SelectedProject { get; set; }

        internal DocumentTabViewModel SelectedDocument { get; set; }

        internal bool AppMenuVisible { get; set; }

    }
}
