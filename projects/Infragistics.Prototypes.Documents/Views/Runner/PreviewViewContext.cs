/*
 * Gives a running preview two abilities: loading a referenced document and opening a link.
 * LoadFile wraps the repository's callback-style load in a task that callers can await.
 */
using System;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.Runner
{
    public class PreviewViewContext : IViewContext
    {
        private readonly IRepositoryServices _repositoryServices;

        public PreviewViewContext(IRepositoryServices repositoryServices)
        {
            _repositoryServices = repositoryServices;
        }

        public Task<DataObject> LoadFile(DocRef reference)
        {
            TaskCompletionSource<DataObject> task = new TaskCompletionSource<DataObject>();

            // The task completes only when the repository calls this callback, so an awaiting
            // caller resumes whenever that happens.
            _repositoryServices.Load(reference, RepositoryOptions.Detached, result =>
            {
                if (result.Succeeded)
                {
                    task.SetResult(result.Data.DataObject);
                }
                else
                {
                    // A failed load completes the task with null instead of faulting it, so
                    // callers must check for null rather than catch an exception.
                    task.SetResult(null);
                }
            });

            return task.Task;
        }

        public void OpenUrl(Uri url)
        {
            Extensions.HyperlinkLoader.Open(url);
        }
    }
}
