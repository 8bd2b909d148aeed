/*
 * Collects exported files either into one in-memory zip archive or straight onto disk, chosen once
 * by the container type passed to the constructor. In zip mode AddFile adds entries to the
 * archive, and Save writes it to the zip file name given at construction. Save runs on its own
 * once the number of distinct entries reaches the file count; with a count of zero the caller must
 * call Save. In file-system mode each AddFile writes the bytes at once, creating the directory
 * first, and records the full path in Files. ContainsFile checks the same store that AddFile
 * filled for the current mode.
 */
using System;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Compression;
using System.Linq;
using System.IO;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Services.Impl
{
    public class FileContainerWrapper
    {
        public enum FileContainerType
        {
            Zip,
            FileSystem
        };

        private readonly FileContainerType _type;
        private readonly string _zipFileName;
        private readonly ZipFile _file;
        private readonly int _fileCount;
        private readonly List<string> _files;

        public FileContainerWrapper(FileContainerType type, string zipFileName = null, int fileCount = 0)
        {
            _type = type;
            _zipFileName = zipFileName;
            _fileCount = fileCount;

            if (type == FileContainerType.Zip)
            {
                _file = new ZipFile() { CompressionLevel = CompressionLevel.Best };
            }

            if (type == FileContainerType.FileSystem)
            {
                _files = new List<string>();
            }
        }

        /// <summary>
        /// Only set in FileSystem mode; in Zip mode this returns null.
        /// </summary>
        public List<string> Files
        {
            get
            {
                return _files;
            }
        }

        public void AddFile(
            string fullFileName,
            string entryFileName,
            string entryDirectory,
            byte[] data)
        {
            if (_type == FileContainerType.Zip)
            {
                var entry = ZipEntry.CreateFile(entryFileName, entryDirectory, data);
                // An entry whose normalized name is already present is skipped, so the first data
                // added under a name is kept. Because duplicates do not grow the count, with a
                // file count of 3 the archive is saved only when the third distinct entry arrives,
                // and later additions are not saved again automatically.
                if (_file.Entries.All(e => e.FileName != entry.FileName))
                    _file.Entries.Add(entry);
                
                //save file when last file added
                if (_fileCount > 0
                    && _fileCount == _file.Entries.Count)
                    Save();
            }
            else if (_type == FileContainerType.FileSystem)
            {
                // In this mode only fullFileName is used; the entry name and directory matter only
                // for zips.
                var directory = Path.GetDirectoryName(fullFileName);
                ExportServices.CreateDirectory(new DirectoryInfo(directory));

                FileSystem.Write(fullFileName, data);

                _files.Add(fullFileName);
            }
        }

        public bool ContainsFile(
            string fullFileName,
            string entryFileName,
            string entryDirectory)
        {
            if (_type == FileContainerType.Zip)
            {
                // A throwaway entry with empty content is built only to get the FileName that
                // ZipEntry.CreateFile derives from the name and directory, so the lookup uses the
                // same form AddFile stored.
                var zipEntry = ZipEntry.CreateFile(entryFileName, entryDirectory, string.Empty);
                return _file.Entries.Any(e => e.FileName == zipEntry.FileName);
            }
            if (_type == FileContainerType.FileSystem)
            {
                // Paths are compared case-insensitively, so "A.png" and "a.png" count as the same
                // file.
                return _files.Where(f => f.ToLowerInvariant() == fullFileName.ToLowerInvariant()).Any();
            }

            return false;
        }

        public void Save()
        {
            if (_type == FileContainerType.Zip)
            {
                // File.Create replaces any existing file at this path.
                var stream = File.Create(_zipFileName);
                _file.Save(stream);
                stream.Close();
            }
        }
    }
}
