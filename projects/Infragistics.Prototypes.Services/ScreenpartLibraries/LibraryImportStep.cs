/*
 * Manages a scratch directory inside a shared temp folder: its path is fixed at construction, it
 * is created by CreateWorkingDirectory and deleted recursively on Dispose.
 */
using System;
using System.IO;

namespace Infragistics.Prototypes.Services.ScreenpartLibraries
{
    public class LibraryImportStep : IDisposable
    {
        private readonly string _tempFolderPath;

        public LibraryImportStep(string tempFolderPath)
        {
            _tempFolderPath = tempFolderPath;
            // The name is the first eight characters of a new GUID, so steps that share the temp
            // folder get separate subfolders.
            WorkingDirectory = Path.Combine(_tempFolderPath, Guid.NewGuid().ToString().Substring(0, 8));
        }

        public string WorkingDirectory { get; private set; }

        public void Dispose()
        {
            RemoveWorkingDirectory();
        }

        protected void CreateWorkingDirectory()
        {
            if (!Directory.Exists(_tempFolderPath))
            {
                Directory.CreateDirectory(_tempFolderPath);
                // The temp folder is hidden only when this call creates it.
                File.SetAttributes(_tempFolderPath, FileAttributes.Hidden);
            }

            // Clearing it first ensures the working directory starts out empty.
            RemoveWorkingDirectory();
            Directory.CreateDirectory(WorkingDirectory);
        }

        protected void RemoveWorkingDirectory()
        {
            if (Directory.Exists(WorkingDirectory))
            {
                Directory.Delete(WorkingDirectory, true);
            }
        }
    }
}
