using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Infragistics.Prototypes.Model.Files
{
    public static class FolderExtensions
    {
        /// <summary>
        /// Represents an instance into a string. 
        /// </summary>
        /// <param name="file"></param>
        /// <param name="prefix"></param>
        /// <returns></returns>
        public static string PrintAsString(this File file, string prefix = "")
        {
            // Folders print without their extension and recurse into their children, four spaces
            // deeper per level. Plain files print their full name.
            var folder = file as Folder;
            var result = string.Empty;
            if (folder != null)
            {
                result += Environment.NewLine + string.Format("{0} + {1} ", prefix, file.NameWithoutExtension);
                foreach (var fileItem in folder.Files)
                {
                    result += PrintAsString(fileItem, prefix + "    ");
                }
            }
            else
            {
                result += Environment.NewLine + string.Format("{0} + {1} ", prefix, file.Name);
            }

            return result;
        }

        /// <summary>
        /// Returns all files stored in the current folder instance. 
        /// </summary>
        /// <param name="folder"></param>
        /// <returns></returns>
        public static IEnumerable<File> GetAllFiles(this Folder folder)
        {
            // Flattens the tree into leaf files only. Folders themselves never appear in the
            // result.
            var result = new List<File>();
            foreach (var file in folder.Files)
            {
                result.AddRange(file.GetAllFiles());
            }

            return result;
        }

        /// <summary>
        /// Returns all files of the current instance.
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        public static IEnumerable<File> GetAllFiles(this File file)
        {
            var result = new List<File>();
            var fold = file as Folder;
            if (fold == null)
            {
                result.Add(file);
            }
            else
            {
                result.AddRange(fold.GetAllFiles());
            }

            return result;
        }

        /// <summary>
        /// Returns all files stored in files/folders obtained from the folder adapter.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public static IEnumerable<File> GetFiles(this IFolder folder, Func<File, bool> filter)
        {
            for (int i = 0; i < folder.Files.Count; i++)
            {
                var file = folder.Files[i];
                // Subfolders are never passed to the filter. Only their contents are yielded,
                // lazily and depth first.
                var subfolder = file as IFolder;
                if (subfolder != null)
                {
                    foreach (var subfile in subfolder.GetFiles(filter))
                    {
                        yield return subfile;
                    }
                }
                else if (filter(file))
                    yield return file;
            }
        }

        /// <summary>
        /// Returns true if the current folder has files or not.
        /// </summary>
        public static bool HasFiles(this IFolder folder)
        {
            bool result = false;
            foreach (var file in folder.Files)
            {
                var applFolder = file as Folder;
                if (applFolder == null)
                {
                    result = true;
                    break;
                }

                // An empty subfolder does not count, so a tree holding only folders reports false.
                result = HasFiles(applFolder);
                if (result)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the file for the given reference.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="reference"></param>
        /// <returns></returns>
        public static File GetFile(this IFolder folder, DocRef reference)
        {
            if (reference == null)
            {
                return null;
            }

            for (int i = 0; i < folder.Files.Count; i++)
            {
                var file = folder.Files[i];
                var subFolder = file as IFolder;
                if (subFolder != null)
                {
                    var applSubfolder = subFolder as Folder;
                    // A folder matches when its full path equals the reference's full name. Plain
                    // files match by Content equality instead.
                    if (applSubfolder != null && applSubfolder.FullName == reference.FullName)
                    {
                        return applSubfolder;
                    }

                    var retValue = subFolder.GetFile(reference);
                    if (retValue != null)
                    {
                        return retValue;
                    }
                }
                else
                {
                    if (file.Content == reference)
                    {
                        return file;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Verifies if the current folder has a file named the given name.
        /// </summary>
        public static bool GetFile(this IFolder folder, string name)
        {
            foreach (var file in folder.Files)
            {
                var subFolder = file as IFolder;
                if (subFolder != null)
                {
                    // Searches the whole subtree case-insensitively. A folder whose own name
                    // matches also counts.
                    var res = subFolder.GetFile(name);
                    if (res)
                        return true;
                }

                if (file.Name.ToLower(CultureInfo.CurrentCulture) == name.ToLower(CultureInfo.CurrentCulture))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Removes the given file from the folder.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="fileToRemove"></param>
        public static void RemoveFile(this IFolder folder, File fileToRemove)
        {
            for (int i = 0; i < folder.Files.Count; i++)
            {
                var file = folder.Files[i];
                var subFolder = file as IFolder;
                if (subFolder != null)
                {
                    subFolder.RemoveFile(fileToRemove);
                }
                else
                {
                    // Removes every occurrence in the subtree, not only the first. After a removal
                    // the index is not adjusted, so the item that shifted into this slot is
                    // skipped.
                    if (file == fileToRemove)
                    {
                        folder.Files.Remove(fileToRemove);
                    }
                }
            }
        }

        /// <summary>
        /// Merge another folder to the given folder.
        /// </summary>
        /// <param name="targetFolder"></param>
        /// <param name="sourceFolder"></param>
        public static void MergeFiles(this IFolder targetFolder, IFolder sourceFolder)
        {
            for (int i = 0; i < sourceFolder.Files.Count; i++)
            {
                // The count is taken before moving anything so that a removal from the source can
                // be detected below.
                var sourceCount = sourceFolder.Files.Count;
                var oldFile = sourceFolder.Files[i];
                var oldSubFolder = oldFile as Folder;
                if (oldSubFolder != null)
                {
                    var newSubFolder = targetFolder.GetFile(oldSubFolder.Content) as Folder;
                    if (newSubFolder == null)
                    {
                        // The folder is detached from its old parent before being added, because
                        // SetParent throws if the object already has a parent.
                        oldSubFolder.ParentFolder.Files.Remove(oldSubFolder);
                        targetFolder.Files.Add(oldSubFolder);
                    }
                    else
                    {
                        newSubFolder.MergeFiles(oldSubFolder);
                    }
                }
                else
                {
                    // Only the target's direct children are checked for a file with the same
                    // Content. When one exists, the source file is left where it is.
                    var file = targetFolder.Files.FirstOrDefault(x => x.Content == oldFile.Content);
                    if (file == null)
                    {
                        if (oldFile.ParentFolder != null)
                            oldFile.ParentFolder.RemoveFile(oldFile);

                        targetFolder.Files.Add(oldFile);
                    }
                }

                // Moving an item out of the source shifts the next item into slot i. Stepping back
                // keeps it from being skipped.
                if (sourceFolder.Files.Count < sourceCount)
                    i--;
            }
        }

        /// <summary>
        /// Compares two files by its full name.
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static bool AreEqualFullNames(File a, File b)
        {
            if (ReferenceEquals(a, b))
                return true;

            if (a == null || b == null)
                return false;

            // Paths are compared without regard to case, using invariant casing rules.
            return a.FullName.ToLowerInvariant() == b.FullName.ToLowerInvariant();
        }

        /// <summary>
        /// Creates a new folder with the given name and adds it to the given target folder.
        /// </summary>
        /// <param name="targetFolder"></param>
        /// <param name="relativeFolder"></param>
        /// <returns></returns>
        public static IFolder CreateFolder(this IFolder targetFolder, string relativeFolder)
        {
            // 1. Split the full path into segments
            //segments will contain just "foldername" from a path like "foldername\file.ext"
            var firstSegment = relativeFolder.Split(FileExtensions.Separator.ToCharArray()).FirstOrDefault(x => !string.IsNullOrEmpty(x));

            // No non-empty segment is left, so the recursion stops at the current folder.
            if (string.IsNullOrEmpty(firstSegment))
            {
                return targetFolder;
            }

            // 2. Get the first folder in the remaining path, if any
            Folder result = targetFolder.Files.OfType<Folder>().FirstOrDefault(x => x.NameWithoutExtension.ToLower(CultureInfo.CurrentCulture) == firstSegment.ToLower(CultureInfo.CurrentCulture));
            if (result == null)
            {
                // An existing direct child folder with this name is reused. A new folder is
                // created only when none exists.
                result = new Folder() { Name = firstSegment };
                targetFolder.Files.Add(result);
            }

            //recurse to the next level
            return result.CreateFolder(relativeFolder.Substring(relativeFolder.IndexOf(firstSegment, StringComparison.Ordinal) + firstSegment.Length));
        }

        /// <summary>
        /// Depth-first search for a folder by name without extension, comparing case-insensitively.
        /// The first match in tree order wins, even when it is nested.
        /// </summary>
        public static Folder GetFolder(this IFolder folder, string relativeFolderName)
        {
            // Only subfolders are compared. Plain files are skipped even when their names match.
            foreach (var file in folder.Files)
            {
                var fileSubFolder = file as Folder;
                if (fileSubFolder != null)
                {
                    if (fileSubFolder.NameWithoutExtension.ToLower(CultureInfo.CurrentCulture) == relativeFolderName.ToLower(CultureInfo.CurrentCulture))
                    {
                        return fileSubFolder;
                    }

                    var found = fileSubFolder.GetFolder(relativeFolderName);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }

            return null;
        }
    }
}
