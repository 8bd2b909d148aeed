/*
 * A Folder is a File that also owns child files, and it overrides File's recursive walks.
 * GetAllFiles gathers non-folder files from the whole subtree. GetAllFolders collects matching
 * folders in pre-order.
 */
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Files
{
    public partial class Folder : File, IFolder, IFileContainer
    {
        public Project Project
        {
            get
            {
                // The search starts at this folder, so it returns the nearest ancestor Project.
                return GetProject();
            }
        }

        public override IEnumerable<File> GetAllFiles()
        {
            var list = new List<File>();

            // Child folders add only what they contain, so no folder appears in the result, and an
            // empty folder adds nothing.
            foreach (var item in this.Files)
            {
                list.AddRange(item.GetAllFiles());
            }

            return list;
        }

        public Folder()
        {
        }

        public override IEnumerable<Folder> GetAllFolders(System.Func<File, bool> criteria)
        {
            var list = new List<Folder>();
            // Each folder is tested before its descendants, giving a pre-order list. Plain files
            // use the base method and add nothing.
            if (criteria(this))
            {
                list.Add(this);
            }

            foreach (var item in this.Files)
            {
                list.AddRange(item.GetAllFolders(criteria));
            }

            return list;
        }
    }
}
