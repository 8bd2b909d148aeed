/*
 * Serializes the document named by a source path relative to a root path to an XML string, or
 * returns null when it cannot be found or loaded. ResolveXaml works on Clone(true) of an open
 * document when the view's device must be dropped or image paths must be rewritten to "/loose?f="
 * URLs for loose-file or new projects. In every other case it loads through the repository and
 * blocks until the load ends. ResolveXamlAsync calls ResolveXaml when the document is open;
 * otherwise it loads a detached copy on a long-running task and completes a TaskCompletionSource.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Services.Impl
{
    public class DocumentLocator
    {
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(DocumentLocator));
        private readonly IEnvironmentServices _environmentServices;
        private readonly IImageServices _imageServices;
        private readonly IRepositoryServices _repositoryServices;

        public DocumentLocator(IRepositoryServices repositoryServices, IEnvironmentServices environmentServices, IImageServices imageServices)
        {
            _repositoryServices = repositoryServices;
            _environmentServices = environmentServices;
            _imageServices = imageServices;
        }

        public Task<string> ResolveXamlAsync(string rootPath, string source)
        {
            var resolverRef = new DocRef(source, rootPath);
            // When the document is open, the synchronous path runs and its result is wrapped in a
            // task.
            if (_environmentServices.OpenDocuments.FirstOrDefault(o => o.File.Content == resolverRef) != null)
            {
                return TaskEx.CompletedTask(ResolveXaml(rootPath, source));
            }

            // The returned task is completed by the continuation below, with the XML, with null,
            // or with the load's inner exception.
            var task = new TaskCompletionSource<string>();

            // StartNew only starts the load and attaches the continuation; the continuation is
            // what sets the result.
            Task.Factory.StartNew(() => _repositoryServices.LoadAsync(resolverRef, RepositoryOptions.Detached).ContinueWith((Task<LoadResult> t) =>
            {
                try
                {
                    DataObject root;
                    if (t.IsFaulted)
                    {
                        var exception = t.Exception.InnerException as AsyncCallbackException;
                        // These four errors turn into a null result instead of a faulted task.
                        if (exception != null && exception.Is(
                            ServiceError.DocumentDoesNotExist,
                            ServiceError.DocumentMigrationFailed,
                            ServiceError.DocumentTypeIsNotSupported,
                            ServiceError.DocumentVersionNotSupported))
                        {
                            root = null;
                        }
                        else
                        {
                            // Any other fault is passed to the returned task as the inner
                            // exception rather than as the AggregateException.
                            task.SetException(t.Exception.InnerException);
                            return;
                        }
                    }
                    else if (t.IsCanceled)
                    {
                        // A cancelled load resolves to null.
                        root = null;
                    }
                    else
                    {
                        root = t.Result.DataObject;
                    }

                    if (root != null)
                    {
                        // Uses the same writer settings as ResolveXaml, so both paths produce the
                        // same format.
                        task.SetResult(DataXmlWriter.SaveToString(root, new DataXmlWriterSettings(false, DataXmlFormat.Xml) { HonorContentProperties = false }));
                    }
                    else
                    {
                        task.SetResult(null);
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions thrown while reading the result or serializing are logged and
                    // turn into null, so the returned task is still completed.
                    _Log.Error(ex, "Error processing load result.");
                    task.SetResult(null);
                }
            }), TaskCreationOptions.LongRunning);

            return task.Task;
        }

        public string ResolveXaml(string rootPath, string source)
        {
            var resolverRef = new DocRef(source, rootPath);
            var openFile = _environmentServices.OpenDocuments.FirstOrDefault(o => o.File.Content == resolverRef);
            // Removing the device and relocating assets only apply to a document that is open.
            var shouldRemoveDevice = openFile != null && ShouldRemoveDevice(openFile.Content);
            var relocateAssets = openFile != null && openFile.Project != null && (openFile.Project.IsForLooseFiles || openFile.Project.IsNew);
            DataObject root = null;
            // Both changes are made to the result of Clone(true), not to openFile.Content.
            if (shouldRemoveDevice || relocateAssets)
            {
                var original = openFile.Content;
                var clone = original.Clone(true);
                if (shouldRemoveDevice)
                {
                    var view = clone as View;
                    if (view != null)
                    {
                        view.Device.Id = "none";
                        view.Device.Orientation = DeviceOrientation.Portrait;
                        view.Content.Viewbox.Size = OptionalDimensions.Empty;
                    }
                }

                if (relocateAssets)
                {
                    // Every object in the clone is visited. Image elements get their SourcePath
                    // rewritten, and Set operations that target Image.SourcePathProperty with a
                    // string value get that value rewritten.
                    foreach (var component in DataVisitor.GetObjects(clone))
                    {
                        var image = component as Image;
                        if (image != null)
                        {
                            if (image.SourcePath != null)
                            {
                                var absolutePath = _imageServices.GetAbsoluteImagePathForProject(image.SourcePath.FullName, openFile.Project);
                                // The project-relative path is resolved to an absolute path and
                                // escaped into the query of a "/loose" URL, e.g. spaces become
                                // %20.
                                var url = "/loose?f=" + Uri.EscapeDataString(absolutePath);
                                image.SourcePath = new DocRef(url);
                            }
                        }
                        else
                        {
                            var set = component as Set;
                            if (set != null && set.Property == Image.SourcePathProperty)
                            {
                                var path = set.Value as string;
                                if (path != null)
                                {
                                    var absolutePath = _imageServices.GetAbsoluteImagePathForProject(path, openFile.Project);
                                    var url = "/loose?f=" + Uri.EscapeDataString(absolutePath);
                                    set.Value = url;
                                }
                            }
                        }
                    }
                }

                root = clone;
            }
            else
            {
                // Reached for documents that are not open, and for open ones that need neither
                // change.
                var loadTask = _repositoryServices.LoadAsync(resolverRef, RepositoryOptions.KeepCurrent);
                // Wait runs only when the load has not finished yet, and it blocks the calling
                // thread until then.
                if (!loadTask.IsCompleted)
                {
                    try
                    {
                        loadTask.Wait();
                    }
                    catch (AggregateException ex)
                    {
                        // The same four errors as in ResolveXamlAsync leave root null; any other
                        // error is rethrown as its inner exception. A load that had already
                        // faulted before this check rethrows nothing and also yields null.
                        var exception = ex.InnerException as AsyncCallbackException;
                        if (exception != null && exception.Is(
                            ServiceError.DocumentDoesNotExist,
                            ServiceError.DocumentMigrationFailed,
                            ServiceError.DocumentTypeIsNotSupported,
                            ServiceError.DocumentVersionNotSupported))
                        {
                            // nothing to do here
                        }
                        else
                        {
                            throw ex.InnerException;
                        }
                    }
                }

                // A faulted load leaves root null, so null is returned.
                if (!loadTask.IsFaulted)
                {
                    root = loadTask.Result.DataObject;
                }
            }

            if (root != null)
            {
                return DataXmlWriter.SaveToString(root, new DataXmlWriterSettings(false, DataXmlFormat.Xml) { HonorContentProperties = false });
            }
            return null;
        }

        /// <summary>
        /// No device is removed when chromes are supported; otherwise only views with a non-default
        /// device qualify.
        /// </summary>
        private static bool ShouldRemoveDevice(DataObject content)
        {
            if (Features.SupportsChromes())
            {
                return false;
            }

            var view = content as View;
            return view != null && !view.Device.IsDefault;
        }
    }
}
