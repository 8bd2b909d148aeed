/*
 * Disk-backed IResourceCache that keeps each cached stream as a .cache file under a root folder. A
 * source entry's path comes from its hashed source id, split into two-character prefix folders.
 * Its child entries sit in a folder at the split path of that same hash, under hashed child ids.
 * Put writes the content and then a .tag file that holds the caller's source tag in its name.
 * OpenRead and Get return content only when the file is newer than the given modification date and
 * the tag matches, and Remove, Purge and PurgeBefore delete single, all, or old entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Services;
using System.Linq;

namespace Infragistics.Prototypes.Services.Cache
{
    public class FileSystemCache : IResourceCache
    {
        private const string CacheFileExtension = ".cache";
        private const string SourceTagFileExtension = ".tag";

        /// <summary>
        /// Length argument for hashing source ids; PurgeBefore also compares folder-name lengths
        /// with it.
        /// </summary>
        private const int DirectoryEntryLength = 20;
        private const int ChildEntryLength = 10;
        /// <summary>
        /// With Depth 2, at most the first four characters of a name become two folder levels.
        /// </summary>
        private const int PrefixLength = 2;
        private const int Depth = 2;

        /// <summary>
        /// The constructor does not create it; Put creates missing folders, parents included, on
        /// the first write.
        /// </summary>
        private readonly DirectoryInfo _cacheDirectory;

        public FileSystemCache(string cacheDirectory)
        {
            _cacheDirectory = new DirectoryInfo(cacheDirectory);
        }

        /// <summary>
        /// Deletes .cache and .tag files written before the cutoff, in the root and in every
        /// subfolder. A folder whose name is longer than DirectoryEntryLength is instead deleted
        /// whole when its first .tag file is older than the cutoff. Nothing happens while the root
        /// is absent.
        /// </summary>
        public void PurgeBefore(DateTime before)
        {
            if (!_cacheDirectory.Exists)
            {
                return;
            }

            // scan all the directories under the root node
            foreach (var directory in _cacheDirectory.EnumerateDirectoriesSafe("*", SearchOption.AllDirectories))
            {
                // prefix directories hold source entries, purged by the file's last write time
                if (directory.Name.Length <= DirectoryEntryLength)
                {
                    PurgeFileBefore(directory, before);
                    continue;
                }

                // purge non-specific source based on the tag
                var file = directory.EnumerateFiles("*" + SourceTagFileExtension).FirstOrDefault();
                // Only the first .tag file found decides, and every entry under the folder goes
                // with it.
                if (file != null && file.Exists && file.LastWriteTime < before)
                {
                    directory.Delete(true);
                    continue;
                }

                // purge child entries based on the file's last write time
                PurgeFileBefore(directory, before);
            }

            // purge static "fingerprint" entries based on the file's last write time
            PurgeFileBefore(_cacheDirectory, before);
        }

        /// <summary>
        /// Deletes each top-level folder recursively; files lying directly in the root stay, since
        /// only folders are enumerated.
        /// </summary>
        public void Purge()
        {
            if (!_cacheDirectory.Exists)
            {
                return;
            }

            // scan all the directories under the root node
            foreach (var directory in _cacheDirectory.EnumerateDirectoriesSafe("*", SearchOption.TopDirectoryOnly))
            {
                directory.Delete(true);
            }
        }

        /// <summary>
        /// Without a child id, deletes the source file and its tag file, or, if that file is
        /// absent, the source's whole children folder. With a child id, deletes only that child's
        /// file and keeps the folder's shared tag. Every exception is swallowed, so a failed
        /// removal is silent.
        /// </summary>
        public void Remove(string sourceId, string childId)
        {
            DataContract.Requires(sourceId != null || childId != null, "sourceId != null || childId != null");
            
            try
            {
                var file = new FileInfo(GetFileName(sourceId, childId));
                if (childId == null)
                {
                    if (file.Exists)
                    {
                        if (file.Directory != null && file.Directory.Exists)
                        {
                            var tagFile = GetFileTagFile(file, false);
                            if (tagFile != null && tagFile.Exists)
                            {
                                tagFile.Delete();
                            }
                        }
                        file.Delete();
                    }
                    else
                    {
                        // delete internal folder for this item
                        var directory = new DirectoryInfo(GetChildrenDirectory(sourceId));
                        if (directory.Exists)
                        {
                            directory.Delete(true);
                        }
                    }
                }
                else
                {
                    if (file.Exists)
                    {
                        file.Delete();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns true after writer fills the entry, or false after trying to delete the file if
        /// any step throws, writer included. A stored tag that differs from sourceTag invalidates
        /// old data first: for a child the whole children folder, siblings included, is emptied;
        /// for a source only its tag file goes. A null stored tag equals a null sourceTag, so
        /// untagged entries are simply overwritten.
        /// </summary>
        public bool Put(string sourceId, string childId, Action<Stream> writer, string sourceTag)
        {
            Infragistics.Models.Data.DataContract.NotNull(sourceId, "sourceId");
            Infragistics.Models.Data.DataContract.NotNull(writer, "writer");

            var filename = GetFileName(sourceId, childId);
            var file = new FileInfo(filename);
            try
            {
                Infragistics.Models.Data.DataContract.Assert(file.Directory != null, "File name must be rooted at a directory");
                
                if (!file.Directory.Exists)
                {
                    file.Directory.Create();
                }
                else
                {
                    if (GetFileTag(file, childId != null) != sourceTag)
                    {
                        if (childId != null)
                        {
                            // if someone is trying to add a child, but the directory exists and the
                            // tags do not match, then we must empty out the directory
                            file.Directory.Delete(true);
                            file.Directory.Create();
                        }
                        else
                        {
                            RemoveFileTag(file, false);
                        }
                    }
                }

                // FileMode.Create truncates an old entry, FileShare.None keeps readers out while
                // writing, and Flush(true) reaches the disk before the tag is written.
                using (var stream = file.Open(FileMode.Create, FileAccess.Write, FileShare.None))
                {
                    writer(stream);
                    stream.Flush(true);
                }

                if (!String.IsNullOrEmpty(sourceTag))
                {
                    WriteFileTag(file, childId != null, sourceTag);
                }
                return true;
            }
            catch
            {
                try
                {
                    file.Delete();
                }
                catch
                {
                    // ignore failures when deleting
                }
                return false;
            }
        }

        /// <summary>
        /// Calls reader with the entry's stream only when OpenRead accepts it. Any exception, from
        /// opening or from reader, deletes the entry file as corrupt, though its tag file stays; an
        /// exception during that deletion propagates.
        /// </summary>
        public void Get(string sourceId, string childId, Action<Stream> reader, string sourceTag, DateTime modificationDate)
        {
            Infragistics.Models.Data.DataContract.NotNull(sourceId, "sourceId");
            Infragistics.Models.Data.DataContract.NotNull(reader, "reader");

            try
            {
                using (var stream = OpenRead(sourceId, childId, sourceTag, modificationDate))
                {
                    if (stream != null)
                    {
                        reader(stream);
                    }
                }
            }
            catch
            {
                // something is wrong with this file - remove!!!
                var file = new FileInfo(GetFileName(sourceId, childId));
                if (file.Exists)
                {
                    file.Delete();
                }
            }
        }

        /// <summary>
        /// Returns a read-only stream that the caller must dispose, or null in three cases: the
        /// file is missing, modificationDate is later than its last write (both in UTC), or a
        /// non-empty sourceTag differs from the stored one. Example: a file written at 10:00 UTC,
        /// asked for with 10:05, returns null. The conditions short-circuit, so the folder is
        /// enumerated only once the file is known to exist.
        /// </summary>
        public Stream OpenRead(string sourceId, string childId, string sourceTag, DateTime modificationDate)
        {
            Infragistics.Models.Data.DataContract.NotNull(sourceId, "sourceId");

            var file = new FileInfo(GetFileName(sourceId, childId));
            if (!file.Exists ||
                modificationDate.ToUniversalTime() > file.LastWriteTime.ToUniversalTime() ||
                file.Directory == null ||
                (!String.IsNullOrEmpty(sourceTag) && sourceTag != GetFileTag(file, childId != null)))
            {
                return null;
            }
            
            Stream result;
            try
            {
                // FileShare.Read admits other readers; a failed open, such as while Put holds the
                // file with FileShare.None, yields null.
                result = file.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
            }
            catch
            {
                result = null;
            }

            return result;
        }

        #region General Private Methods

        /// <summary>
        /// Only files directly in parent are checked, and of those only .cache and .tag files
        /// written before the cutoff are deleted.
        /// </summary>
        private static void PurgeFileBefore(DirectoryInfo parent, DateTime before)
        {
            foreach (var file in parent.EnumerateFilesSafe("*", SearchOption.TopDirectoryOnly))
            {
                if (file.LastWriteTime >= before)
                {
                    continue;
                }

                if (file.Extension == CacheFileExtension || file.Extension == SourceTagFileExtension)
                {
                    file.Delete();
                    continue;
                }
            }
        }

        /// <summary>
        /// Reads the tag back from the tag file name, or returns null when there is no tag file.
        /// Example: entry X.cache with X.cachev1.tag gives Substring(7, 13 - 7 - 4), that is v1; a
        /// child folder's v1.tag gives v1.
        /// </summary>
        private static string GetFileTag(FileInfo cacheEntry, bool isChild)
        {
            var file = GetFileTagFile(cacheEntry, isChild);
            if (file != null)
            {
                var name = file.Name;
                if (isChild)
                {
                    return name.Substring(0, name.Length - SourceTagFileExtension.Length);
                }

                return name.Substring(cacheEntry.Name.Length, name.Length - cacheEntry.Name.Length - SourceTagFileExtension.Length);
            }
            return null;
        }

        private static void RemoveFileTag(FileInfo cacheEntry, bool isChild)
        {
            var file = GetFileTagFile(cacheEntry, isChild);
            if (file != null)
            {
                file.Delete();
            }
        }

        /// <summary>
        /// Creates an empty file named after the tag: tag.tag in a child's folder, or the source
        /// entry's full path plus the tag plus .tag. File.Create truncates an existing one.
        /// </summary>
        private static void WriteFileTag(FileInfo cacheEntry, bool isChild, string tag)
        {
            string filename;
            if (isChild)
            {
                filename = Path.Combine(cacheEntry.DirectoryName, tag + SourceTagFileExtension);
            }
            else
            {
                filename = cacheEntry.FullName + tag + SourceTagFileExtension;
            }
            using (var file = File.Create(filename))
            {
            }
        }

        /// <summary>
        /// For a child, returns the first .tag file in the folder, so one tag covers all children
        /// of a source. For a source, returns the first file named entry name, anything, then .tag.
        /// The folder must exist, as EnumerateFiles throws otherwise.
        /// </summary>
        private static FileInfo GetFileTagFile(FileInfo cacheEntry, bool isChild)
        {
            // NOTE: the cache entry CANNOT be null or it must be a path, and thus a directory must exist
            Infragistics.Models.Data.DataContract.Assert(cacheEntry.Directory != null);
            var directory = cacheEntry.Directory;
            if (isChild)
            {
                return directory.EnumerateFiles("*" + SourceTagFileExtension).FirstOrDefault();
            }

            return directory.EnumerateFiles(cacheEntry.Name + "*" + SourceTagFileExtension).FirstOrDefault();
        }

        /// <summary>
        /// A source maps to its split hashed path plus .cache; a child maps to its hashed id plus
        /// .cache inside GetChildrenDirectory(sourceId).
        /// </summary>
        private string GetFileName(string sourceId, string childId)
        {
            if (childId == null)
            {
                return CreateSplitedPath(_cacheDirectory.FullName, sourceId.GetHash(DirectoryEntryLength) + CacheFileExtension);
            }

            return Path.Combine(GetChildrenDirectory(sourceId), (childId.GetHash(ChildEntryLength) + CacheFileExtension));
        }

        private string GetChildrenDirectory(string sourceId)
        {
            return CreateSplitedPath(_cacheDirectory.FullName, sourceId.GetHash(DirectoryEntryLength));
        }

        /// <summary>
        /// Example: name abcdef.cache gives root\ab\cd\abcdef.cache, and a three-character name abc
        /// gives root\ab\_\abc.
        /// </summary>
        private string CreateSplitedPath(string basePath, string fileName)
        {
            var builder = new StringBuilder(basePath);
            builder.Append(Path.DirectorySeparatorChar);

            BuildPath(fileName, 0, Math.Min(fileName.Length, Depth * PrefixLength), PrefixLength, builder);

            builder.Append(fileName);

            return builder.ToString();
        }

        /// <summary>
        /// Appends one slice and a separator per call until fromIndex reaches toIndex; a tail
        /// shorter than prefixLength becomes an underscore.
        /// </summary>
        private void BuildPath(string fileName, int fromIndex, int toIndex, int prefixLength, StringBuilder builder)
        {
            if (fromIndex >= toIndex)
            {
                return;
            }

            if (toIndex - fromIndex < prefixLength)
            {
                builder.Append('_');
            }
            else
            {
                builder.Append(fileName.Substring(fromIndex, prefixLength));
            }

            builder.Append(Path.DirectorySeparatorChar);

            BuildPath(fileName, fromIndex + prefixLength, toIndex, prefixLength, builder);
        }

        private IEnumerable<FileSystemInfo> GetCachedEntries()
        {
            return _cacheDirectory.EnumerateFileSystemInfos("*", SearchOption.AllDirectories);
        }

        #endregion
    }
}
