using System;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using System.Threading.Tasks;

namespace Infragistics.Prototypes.Services
{
    public static class RepositoryServicesExtensions
    {
        public static bool Exists(this IRepositoryServices service, DocRef docRef)
        {
            // A local modification time of DateTime.MinValue counts as the document not existing.
            return service.GetLocalModificationTime(docRef) != DateTime.MinValue;
        }

        public static System.Threading.Tasks.Task<LoadResult> LoadAsync(this IRepositoryServices service, DocRef reference, RepositoryOptions options)
        {
            // Load reports its result through the callback m, which Adapt supplies in order to
            // complete the returned task.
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
                // The rename is a Move from the original file to the updated one. The task's
                // result is the File passed to the callback.
                service.Move(originalFile, updatedItemFile, m);
            });
        }
    }
}
