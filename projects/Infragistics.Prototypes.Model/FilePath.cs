/*
 * Resolves a separator-delimited path to a folder by walking down from a root one segment at a
 * time. At each level it looks for a child with exactly that name whose IsFolder is true. When a
 * segment has no match, it either appends a new Folder and keeps walking, or stops and returns
 * null.
 */
using System;
using System.Linq;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Model
{
    internal static class FilePath
    {
        /// <summary>
        /// Gets the folder from path. If the folder doesn't exist it will return null.
        /// </summary>
        public static IFolder GetFolder(IFolder root, string path, bool createIfNotFound = false, char pathSep = '\\')
        {
            // A null or empty path returns the root itself, even when createIfNotFound is set.
            if (string.IsNullOrEmpty(path))
            {
                return root;
            }

            // Empty segments are kept, so a leading, trailing or doubled separator yields a
            // segment that must match a folder with an empty name.
            var f_array = path.Split(pathSep);
            IFolder curFolder = root;

            for (int i = 0; i < f_array.Length; i++)
            {
                bool found = false;

                for (int j = 0; j < curFolder.Files.Count; j++)
                {
                    // Names are compared with ==, so case matters, and a non-folder file with the
                    // same name is skipped.
                    if (curFolder.Files[j].Name == f_array[i] && curFolder.Files[j].IsFolder)
                    {
                        curFolder = curFolder.Files[j] as Folder;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    // With creation on, every remaining segment also misses, because the new
                    // folder starts empty. So "a\b\c" under an empty root builds a, then b, then
                    // c.
                    if (createIfNotFound)
                    {
                        // add a new folder here
                        var newFolder = new Folder { Name = f_array[i] };
                        curFolder.Files.Add(newFolder);
                        curFolder = newFolder;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            return curFolder;
        }
    }
}
