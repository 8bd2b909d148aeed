/*
 * Extends IFolder to find and create nested folders in a tree of Folder items held in each
 * folder's Files. CreateFolder handles a relative path one segment at a time: it reuses the child
 * that GetFolder finds or adds a new one, then recurses on the rest of the path. It returns the
 * deepest folder once no segment is left. GetFolder searches child folders depth-first by name,
 * ignoring case.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Extensions;

namespace Infragistics.Prototypes.Services
{
    public static class ServicesFolderExtensions
    {
        /// <summary>
        /// Creates the folder.
        /// </summary>
        /// <param name="targetFolder">The target folder.</param>
        /// <param name="relativeFolder">The relative folder.</param>
        /// <returns></returns>
        public static IFolder CreateFolder(this IFolder targetFolder, string relativeFolder)
        {
            // Empty pieces from leading or doubled separators are skipped, so only the first real
            // segment is taken.
            string currentFolderPath = relativeFolder.Split(FileExtensions.Separator.ToCharArray()).FirstOrDefault(x => !string.IsNullOrEmpty(x));

            if (string.IsNullOrEmpty(currentFolderPath))
            {
                return targetFolder;
            }

            bool absoulte = currentFolderPath.Contains(FileExtensions.Separator);

            Folder folder = targetFolder.GetFolder(currentFolderPath, absoulte);

            if (folder == null)
            {
                folder = new Folder() { Name = currentFolderPath };
                // Adding the new folder to Files lets later lookups in the same tree find it.
                targetFolder.Files.Add(folder);
            }

            Regex regex = new Regex(Regex.Escape(currentFolderPath));
            // Only the first occurrence is removed. With separator "/", "a/b/c" becomes "/b/c",
            // then "//c", then "//", which has no segment and ends the recursion.
            relativeFolder = regex.Replace(relativeFolder, String.Empty, 1);

            return folder.CreateFolder(relativeFolder);
        }

        /// <summary>
        /// Gets the folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="relativeFolderName">Name of the relative folder.</param>
        /// <param name="recurse">if set to <c>true</c> [recurse].</param>
        /// <returns></returns>
        public static Folder GetFolder(this IFolder folder, string relativeFolderName, bool recurse = true)
        {
            if (relativeFolderName.StartsWith(FileExtensions.Separator))
            {
                relativeFolderName = relativeFolderName.TrimStart(FileExtensions.Separator.ToCharArray());
            }

            Folder dirFolder = null;

            foreach (var file in folder.Files)
            {
                Folder currentFolder = file as Folder;

                if (currentFolder != null)
                {
                    string name = new DirectoryInfo(currentFolder.FullName).Name;
                    // Matches the last component of FullName, so lookup is by folder name only and
                    // not by path.
                    if (name.ToLower() == relativeFolderName.ToLower())
                    {
                        dirFolder = currentFolder;
                    }
                    else if (recurse)
                    {
                        // Depth-first search: the first match found in a subtree stops the loop,
                        // and null means no folder matched anywhere below.
                        dirFolder = currentFolder.GetFolder(relativeFolderName, true);
                    }

                    if (dirFolder != null)
                    {
                        break;
                    }
                }
            }

            return dirFolder;
        }
    }
}
