/*
 * Orders project tree items by name, ignoring case, with ordinal character comparison, so "readme"
 * and "README" compare equal.
 */
using Infragistics.Prototypes.Shell.Controls;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Shell.Controls
{
    public class ProjectTreeItemComparer : IComparer<ProjectTreeItemViewModel>
    {
        public int Compare(ProjectTreeItemViewModel x, ProjectTreeItemViewModel y)
        {
            return string.Compare(x.Name, y.Name, System.StringComparison.OrdinalIgnoreCase);
        }
    }
}
