using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Services.Impl.Repository
{
    /// <summary>
    /// Repository helpers shared by the repository service implementations.
    /// </summary>
    public static class CommonRepositoryServices
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(CommonRepositoryServices));

        /// <summary>
        /// Loads the templates of all screen parts used by <paramref name="rootObject"/> when it is a view,
        /// then calls <paramref name="callback"/> with <paramref name="rootObject"/>.
        /// </summary>
        /// <param name="repositoryServices">The repository used to load the screen part templates.</param>
        /// <param name="options">The options used to load the screen part templates.</param>
        /// <param name="rootObject">The loaded content.</param>
        /// <param name="callback">Called when all screen parts are loaded.</param>
        /// <param name="failOnDocumentNotFound">Whether a missing screen part document is an error.</param>
        public static void TryLoadingScreenPartsOnContentLoaded(
            IRepositoryServices repositoryServices,
            RepositoryOptions options,
            DataObject rootObject,
            AsyncCallback<DataObject> callback,
            bool failOnDocumentNotFound = true)
        {
            // Only views have screen parts resolved. Any other object is returned at once,
            // unchanged.
            if (rootObject is View)
            {
                var screenParts = DataVisitor.GetObjects(rootObject).OfType<ScreenPartInstance>();

                // Loads every screen part instance in parallel and reports rootObject once all
                // have finished. With no instances, it completes straight away.
                AsyncCallbackExtensions.OkAfterParallel<ScreenPartInstance, DataObject>(
                    callback,
                    rootObject,
                    screenParts,
                    (control, screenPartLoaded) =>
                    {
                        // A template already attached is reused, so the store is not loaded again.
                        if (control.Template != null)
                        {
                            AsyncCallbackExtensions.Ok<DataObject>(screenPartLoaded, control.Template);
                            return;
                        }

                        repositoryServices.Load(control.TemplateReference, options, result =>
                        {
                            // When failOnDocumentNotFound is false, a missing document counts as
                            // success with a null template and does not fail the whole load.
                            if (result.Succeeded || (!failOnDocumentNotFound && result.Is(ServiceError.DocumentDoesNotExist)))
                            {
                                if (result.Succeeded)
                                {
                                    // The loaded template is stored on the instance so later calls
                                    // skip the store.
                                    control.Template = (ScreenPart)result.Data.DataObject;
                                    AsyncCallbackExtensions.Ok<DataObject>(screenPartLoaded, result.Data.DataObject);
                                    return;
                                }

                                AsyncCallbackExtensions.Ok<DataObject>(screenPartLoaded, null);
                                return;
                            }

                            // Any other failure, or a missing document when failing is requested,
                            // is reported as an error for this part.
                            AsyncCallbackExtensions.Error<DataObject, LoadResult>(screenPartLoaded, result);
                        });
                    });
                return;
            }

            AsyncCallbackExtensions.Ok<DataObject>(callback, rootObject);
        }
    }
}
