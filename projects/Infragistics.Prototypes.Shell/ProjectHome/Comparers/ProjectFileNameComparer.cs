/*
 * Orders project files by file name without extension, using case-sensitive ordinal comparison, so
 * "Zeta" sorts before "alpha" because uppercase letters have lower code points.
 */
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Shell.ProjectHome;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Shell.ProjectHome.Comparers
{
    public class ProjectFileNameComparer : IComparer<ProjectFileViewModel>
    {
        public int Compare(ProjectFileViewModel x, ProjectFileViewModel y)
        {
            return string.Compare(x.File.NameWithoutExtension, y.File.NameWithoutExtension, System.StringComparison.Ordinal);
        }
    }
}
