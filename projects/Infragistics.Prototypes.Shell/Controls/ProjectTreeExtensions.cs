/*
 * Builds and searches a tree of ProjectTreeItemViewModel nodes that mirrors a project's files and
 * folders. AddFolder creates a node for a folder, optionally walks its contents recursively, and
 * attaches the node under the parent node. Files go through AddFile, which first calls
 * FindCorrespondingTreeItem to skip files already present in the given collection. The lookup
 * compares lowercase full names across the whole subtree, depth first, so nodes match by path
 * regardless of letter case.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Shell.Controls
{
    public static class ProjectTreeExtensions
    {
        /// <summary>
        ///     Adds a new file as a node to the current tree and creates a corresponding <see cref="ProjectTreeItemViewModel" />.
        /// </summary>
        public static void AddFile(
            this ObservableCollection<ProjectTreeItemViewModel> currentTree,
            ProjectTreeItemViewModel parentNode,
            File file,
            IShellServices services,
            ProjectTreeViewModel projectTreeViewModel)
        {
            // Only the given collection and its descendants are searched. When AddFile is called
            // from AddFolder, the duplicate check therefore covers just the new folder's children.
            if (currentTree.FindCorrespondingTreeItem(file) != null)
                return;

            var temp = new ProjectTreeItemViewModel(parentNode, services, projectTreeViewModel) { File = file, IsLoaded = true };
            temp.Bind();

            // A corrupt file still gets a bound node, but that node is dropped instead of being
            // added.
            if (!temp.File.IsCorrupt)
                currentTree.Add(temp);
        }

        /// <summary>
        ///     Adds a new folder as a node under the parent node and creates a corresponding <see cref="ProjectTreeItemViewModel" />.
        /// </summary>
        /// <param name="addFolderFiles">Include the folder contents in the project tree.</param>
        public static ProjectTreeItemViewModel AddFolder(
            this ObservableCollection<ProjectTreeItemViewModel> currentTree,
            ProjectTreeItemViewModel parentNode,
            Folder folder,
            IShellServices services,
            ProjectTreeViewModel projectTreeViewModel,
            bool addFolderFiles = false)
        {
            ProjectTreeItemViewModel projectTreeItem = null;

            // Entries whose IsFolder is false skip the name check. A real folder whose name fails
            // IsValidFolderName gets no node, and the method returns null.
            if (!folder.IsFolder || folder.Name.IsValidFolderName())
            {
                projectTreeItem = new ProjectTreeItemViewModel(parentNode, services, projectTreeViewModel) { Folder = folder };
                projectTreeItem.Bind();

                if (addFolderFiles)
                {
                    // Copies the contents first, so the loop runs over a snapshot of Files.
                    var files = folder.Files.ToList();
                    foreach (var file in files)
                    {
                        var f = file as Folder;
                        // Subfolders recurse with the same flag, so the whole subtree is built.
                        // Plain files are added only when the services treat their name as a
                        // document file.
                        if (f != null)
                            AddFolder(projectTreeItem.Children, projectTreeItem, f, services, projectTreeViewModel, addFolderFiles);
                        else if (services.IsDocumentFile(file.Name))
                            AddFile(projectTreeItem.Children, projectTreeItem, file, services, projectTreeViewModel);
                    }
                }

                // The node is attached only after its contents are built. parentNode must not be
                // null, since its Children is used here.
                parentNode.Children.Add(projectTreeItem);

                // Makes the parent's expander visible once the parent has at least this child.
                if (projectTreeItem.Parent != null && !projectTreeItem.Parent.IsExpanderVisible)
                {
                    projectTreeItem.Parent.IsExpanderVisible = true;
                }
            }

            return projectTreeItem;
        }

        /// <summary>
        ///     Finds a corresponding tree item for the specified folder in the current tree.
        /// </summary>
        public static ProjectTreeItemViewModel FindCorrespondingTreeItem(this ObservableCollection<ProjectTreeItemViewModel> currentTree, IFolder folder)
        {
            // A project maps to the root node at index 0, so the collection must not be empty when
            // a project is passed.
            if (folder is Project)
                return currentTree[0];

            // Any other folder is looked up as a File. If it is not one, the cast yields null and
            // the result is null.
            return currentTree.FindCorrespondingTreeItem(folder as File);
        }

        /// <summary>
        ///     Finds a corresponding tree item for the specified file in the current tree.
        /// </summary>
        public static ProjectTreeItemViewModel FindCorrespondingTreeItem(this ObservableCollection<ProjectTreeItemViewModel> currentTree, File file)
        {
            if (file == null)
                return null;

            // Uses the content's full name when the file has content, otherwise the file's own.
            // Lowercasing makes names that differ only in case match.
            var fullName = file.Content != null ? file.Content.FullName.ToLowerInvariant() : file.FullName.ToLowerInvariant();

            return FindCorrespondingTreeItem(currentTree, fullName);
        }

        private static ProjectTreeItemViewModel FindCorrespondingTreeItem(IEnumerable<ProjectTreeItemViewModel> currentTree, string fullName)
        {
            foreach (var item in currentTree)
            {
                try
                {
                    // An item whose FullName cannot be read or lowered is skipped silently, but
                    // its children are still searched below.
                    if (item.FullName.ToLowerInvariant() == fullName)
                        return item;
                }
                catch (Exception)
                {
                }

                // The search runs depth first in order, so a match inside an earlier item's
                // subtree wins over later siblings.
                var match = FindCorrespondingTreeItem(item.Children, fullName);
                if (match != null)
                    return match;
            }

            return null;
        }
    }
}
