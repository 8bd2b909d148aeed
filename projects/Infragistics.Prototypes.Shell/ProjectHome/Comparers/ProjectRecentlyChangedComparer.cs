/*
 * Sorts files with the newest change first by comparing y to x; files with identical change times
 * fall back to case-insensitive ordinal order of their editable text.
 */
using Infragistics.Prototypes.Shell.ProjectHome;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Shell.ProjectHome.Comparers
{
    public class ProjectRecentlyChangedComparer : IComparer<ProjectFileViewModel>
    {
        public int Compare(ProjectFileViewModel x, ProjectFileViewModel y)
        {
            if (x.RecentlyChangedTime.Equals(y.RecentlyChangedTime))
                return string.Compare(x.EditableText, y.EditableText, System.StringComparison.OrdinalIgnoreCase);

            return y.RecentlyChangedTime.CompareTo(x.RecentlyChangedTime);
        }
    }
}
