/*
 * Builds and searches the hierarchy of ProjectTreeItemViewModel items, and searches the
 * XamDataTree nodes that display them. AddFolder recursively adds folders and files to the
 * collection of children it creates. Lookups compare full names without regard to case, using a
 * depth-first search over Children or Nodes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Infragistics.Controls.Menus;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Shell.Controls
{
    public static class ProjectTreeExtensions
    {
        public static void AddFile(this ObservableCollection<ProjectTreeItemViewModel> currentTree, ProjectTreeItemViewModel parentNode, File file, IShellServices services, ProjectTreeViewModel projectTreeViewModel)
        {
            // The duplicate check covers only the collection passed in, which is the parent's
            // children when AddFolder recurses.
            if (currentTree.FindCorrespondingTreeItem(file) != null)
            {
                return;
            }
            var newItem = new ProjectTreeItemViewModel(parentNode, services, projectTreeViewModel) { File = file, IsLoaded = true };
            newItem.Bind();
            // The file is bound before it is checked, and a corrupt file is bound but left out of
            // the tree.
            if (newItem.File.IsCorrupt)
            {
                return;
            }
            currentTree.Add(newItem);
        }

        public static ProjectTreeItemViewModel AddFolder(this ObservableCollection<ProjectTreeItemViewModel> currentTree, ProjectTreeItemViewModel parentNode, Folder folder, IShellServices services, ProjectTreeViewModel projectTreeViewModel, bool addFolderFiles = false)
        {
            var newItem = new ProjectTreeItemViewModel(parentNode, services, projectTreeViewModel) { Folder = folder };
            newItem.Bind();
            // When addFolderFiles is true, the folder's whole subtree is added, with subfolders
            // recursing in the same mode. Children are filled in before the folder itself joins
            // currentTree.
            if (addFolderFiles)
            {
                foreach (var file in folder.Files)
                {
                    var subFolder = file as Folder;
                    if (subFolder != null)
                    {
                        AddFolder(newItem.Children, newItem, subFolder, services, projectTreeViewModel, true);
                    }
                    else
                    {
                        AddFile(newItem.Children, newItem, file, services, projectTreeViewModel);
                    }
                }
            }
            currentTree.Add(newItem);
            return newItem;
        }

        public static ProjectTreeItemViewModel FindCorrespondingTreeItem(this ObservableCollection<ProjectTreeItemViewModel> currentTree, IFolder folder)
        {
            // A Project maps to the first root item, so the collection must not be empty. A folder
            // that is not a File gives null from the cast and so returns null.
            return (folder is Project)
                ? currentTree[0]
                : currentTree.FindCorrespondingTreeItem(folder as File);
        }

        public static ProjectTreeItemViewModel FindCorrespondingTreeItem(this ObservableCollection<ProjectTreeItemViewModel> currentTree, File file)
        {
            if (file == null)
            {
                return null;
            }

            // Lowercased once here, because the search lowercases each item's name before
            // comparing it.
            var fullname = file.FullName.ToLowerInvariant();
            return FindCorrespondingTreeItem(currentTree, fullname);
        }

        public static XamDataTreeNode FindCorrespondingTreeItem(this XamDataTree currentTree, Folder folder)
        {
            return FindCorrespondingTreeItem(currentTree.Nodes, folder);
        }

        private static ProjectTreeItemViewModel FindCorrespondingTreeItem(IEnumerable<ProjectTreeItemViewModel> currentTree, string fullName)
        {
            // Searches in pre-order: each item is checked before its children, and the first match
            // in tree order is returned.
            foreach (var item in currentTree)
            {
                try
                {
                    if (item.FullName.ToLowerInvariant() == fullName)
                    {
                        return item;
                    }
                }
                catch (Exception)
                {

                }
                // An item whose name throws is skipped, but its children are still searched.
                var result = FindCorrespondingTreeItem(item.Children, fullName);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }

        private static XamDataTreeNode FindCorrespondingTreeItem(this IEnumerable<XamDataTreeNode> nodes, Folder folder)
        {
            foreach (var node in nodes)
            {
                try
                {
                    var item = node.Data as ProjectTreeItemViewModel;
                    // Any exception from the comparison is swallowed, and the search continues
                    // into that node's children.
                    if (item != null && item.Folder.AreEqualFullNames(folder))
                    {
                        return node;
                    }
                }
                catch (Exception)
                {

                }
                var result = FindCorrespondingTreeItem(node.Nodes, folder);
                if (result != null)
                {
                    return result;
                }
            }
            return null;
        }
    }
}
