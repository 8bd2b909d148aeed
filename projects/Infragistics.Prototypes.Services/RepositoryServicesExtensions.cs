/*
 * Adds file-lock checks and Task-returning wrappers to IRepositoryServices. The lock check tries
 * to open each file exclusively and keeps only the files it cannot open, with the error message
 * for each. The async methods pass their work to AsyncCallbackExtensions.Adapt, which supplies the
 * callback that Load or Move is given.
 */
using System;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.Services
{
    public static class RepositoryServicesExtensions
    {
        /// <summary>
        /// Finds the project's files that another process holds open (the value says why) and hands
        /// them to the callback with: no lock added, selection not canceled, nothing to prepare.
        /// </summary>
        public static void EnsureFilesNotLocked(this IRepositoryServices service, Project project, Action<System.Collections.Generic.Dictionary<File, string>, bool, bool, Task> callback)
        {
            // Every project file starts out as a candidate with a null reason, and the check below
            // narrows the list.
            var lockedFiles = new System.Collections.Generic.Dictionary<File, string>();
            foreach (var file in project.GetAllFiles())
            {
                lockedFiles[file] = null;
            }
            service.EnsureFilesNotLocked(project, lockedFiles);
            // The callback runs synchronously with the files that are still locked and a task that
            // has already completed with true.
            callback(lockedFiles, false, false, Task.FromResult(true));
        }

        /// <summary>
        /// Checks the given files again: the ones no longer held open are removed from lockedFiles.
        /// </summary>
        public static void EnsureFilesNotLocked(this IRepositoryServices service, Project project, System.Collections.Generic.IDictionary<File, string> lockedFiles)
        {
            // The keys are copied into a list first, because removing entries from a dictionary
            // while enumerating its Keys would throw.
            foreach (var file in new System.Collections.Generic.List<File>(lockedFiles.Keys))
            {
                try
                {
                    // A file that does not exist skips the open and is removed as not locked. An
                    // existing file stays in the dictionary only if the exclusive open throws one
                    // of the two caught exceptions.
                    if (System.IO.File.Exists(file.FullName))
                    {
                        using (System.IO.File.Open(file.FullName, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.None)) { }
                    }
                    lockedFiles.Remove(file);
                }
                catch (System.IO.IOException ex)
                {
                    lockedFiles[file] = ex.Message;
                }
                catch (UnauthorizedAccessException ex)
                {
                    lockedFiles[file] = ex.Message;
                }
            }
        }

        public static bool Exists(this IRepositoryServices service, DocRef docRef)
        {
            // A modification time of DateTime.MinValue is taken to mean the document is absent.
            return service.GetLocalModificationTime(docRef) != DateTime.MinValue;
        }

        public static System.Threading.Tasks.Task<LoadResult> LoadAsync(this IRepositoryServices service, DocRef reference, RepositoryOptions options)
        {
            return AsyncCallbackExtensions.Adapt<LoadResult>(m =>
            {
                service.Load(reference, options, m);
            });
        }

        public static System.Threading.Tasks.Task<LoadResult> LoadAsync(this IRepositoryServices service, File file, RepositoryOptions options)
        {
            return AsyncCallbackExtensions.Adapt<LoadResult>(m =>
            {
                service.Load(file, options, m);
            });
        }

        public static Task<File> RenameAsync(this IRepositoryServices service, File originalFile, File updatedItemFile)
        {
            return AsyncCallbackExtensions.Adapt<File>(m => {
                // Renaming is carried out as a Move from the original file to the updated one.
                service.Move(originalFile, updatedItemFile, m);
            });
        }
    }
}
