using System;

namespace Infragistics.Prototypes.Model.Files
{
    /// <summary>
    /// Maps a separator-delimited path onto an existing folder tree, walking one level per segment
    /// from the root.
    /// </summary>
    internal static class FilePath
    {
        /// <summary>
        /// Gets the folder represented by the given path, using the given separator character to tokenize it.
        /// </summary>
        /// <param name="root">The file based object structure to inspect.</param>
        /// <param name="path">The path to map to the file structure.</param>
        /// <param name="createIfNotFound">True to automatically create folders when part of the path deson't exist as a subfolder.</param>
        /// <param name="pathSep">The character that separates path sections.</param>
        /// <returns></returns>
        public static IFolder GetFolder(IFolder root, string path, bool createIfNotFound = false, char pathSep = '\\')
        {
            IFolder folder = root;

            // A null or empty path means the root itself, so the root is returned unchanged.
            if (string.IsNullOrEmpty(path))
                return folder;
            
            var splitpath = path.Split(pathSep);
            for (int i = 0, count = splitpath.Length; i < count; i++)
            {
                bool found = false;

                int j = 0;
                for (int len = folder.Files.Count; j < len; j++)
                {
                    var file = folder.Files[j];

                    // Names are compared exactly, so case differs from the case-insensitive
                    // lookups in FolderExtensions. A file whose name matches a segment is skipped
                    // unless it is a folder.
                    if (file.Name == splitpath[i] && file.IsFolder)
                    {
                        folder = file as Folder;
                        found = true;
                        break;
                    }
                }

                if (!found)
                {
                    // Without creation, one missing segment makes the whole lookup return null.
                    // With creation, every segment after it is also created fresh.
                    if (createIfNotFound)
                    {
                        Folder newfolder = new Folder() { Name = splitpath[i] };
                        folder.Files.Add(newfolder);
                        folder = newfolder;
                    }
                    else
                        return null;
                }
            }

            return folder;
        }
    }
}
