/*
 * Puts screens ahead of storyboards; any other pairing, such as two screens, two storyboards or
 * files of neither kind, falls back to ascending Index order.
 */
using Infragistics.Prototypes.Shell.ProjectHome;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Shell.ProjectHome.Comparers
{
    public class ProjectFileTypeComparer : IComparer<ProjectFileViewModel>
    {
        public int Compare(ProjectFileViewModel x, ProjectFileViewModel y)
        {
            if (x.IsScreen && y.IsStoryboard)
            {
                return -1;
            }
            if (x.IsStoryboard && y.IsScreen)
            {
                return 1;
            }

            return x.Index.CompareTo(y.Index);
        }
    }
}
