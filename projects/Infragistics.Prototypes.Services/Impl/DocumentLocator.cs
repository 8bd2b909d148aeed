/*
 * Turns a document reference, made from a source path and a root path, into its serialized XML
 * string, or null when no document can be produced. ResolveXaml uses an open document when its
 * device must be removed or its project is for loose files or new, editing a clone of it.
 * Otherwise it loads from the repository and waits. ResolveXamlAsync defers to ResolveXaml for
 * open documents, or loads a detached copy on a long-running task and signals the result through a
 * TaskCompletionSource. Both paths use the same writer settings and treat the same four service
 * errors as no document.
 */
namespace Infragistics.Prototypes.Services.Impl
{
    using System;
    using System.Linq;
    using System.Threading.Tasks;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Clone;
    using Infragistics.Models.Data.Visitors;
    using Infragistics.Prototypes.Activation;
    using Infragistics.Prototypes.Model;
    using Infragistics.Prototypes.Model.Views.Controls;
    using Infragistics.Prototypes.Model.Views.Operations;

    public class DocumentLocator
    {
        private readonly IEnvironmentServices _environmentServices;
        private readonly IRepositoryServices _repositoryServices;

        public DocumentLocator(IRepositoryServices repositoryServices, IEnvironmentServices environmentServices)
        {
            this._repositoryServices = repositoryServices;
            this._environmentServices = environmentServices;
        }

        public Task<string> ResolveXamlAsync(string rootPath, string source)
        {
            DocRef docRef = new DocRef(source, rootPath);
            var openDoc = this._environmentServices.OpenDocuments.FirstOrDefault(o => o.File.Content == docRef);

            // An open document is handled synchronously by ResolveXaml, and its result is wrapped
            // in a task with TaskEx.CompletedTask.
            if (openDoc != null)
            {
                return TaskEx.CompletedTask(this.ResolveXaml(rootPath, source));
            }

            TaskCompletionSource<string> completionSource = new TaskCompletionSource<string>();


            // just load the doc anew, the previous document might be dirty
            Task.Factory.StartNew(() =>
            {
                this._repositoryServices.LoadAsync(docRef, RepositoryOptions.Detached).ContinueWith(
           t =>
           {
               try
               {
                   DataObject content;
                   // A fault carrying one of the four listed service errors, or a cancellation,
                   // resolves to null. Any other fault is set on the returned task.
                   if (t.IsFaulted)
                   {
                       AsyncCallbackException ex = t.Exception.InnerException as AsyncCallbackException;
                       if (ex != null && ex.Is(ServiceError.DocumentDoesNotExist, ServiceError.DocumentMigrationFailed, ServiceError.DocumentTypeIsNotSupported, ServiceError.DocumentVersionNotSupported))
                       {
                           content = null;
                       }
                       else
                       {
                           completionSource.SetException(t.Exception.InnerException);
                           return;
                       }
                   }
                   else if (t.IsCanceled)
                   {
                       content = null;
                   }
                   else
                   {
                       content = t.Result.DataObject;
                   }

                   if (content != null)
                   {
                       completionSource.SetResult(Infragistics.Models.Data.Serialization.DataXmlWriter.SaveToString(
                          content,
                          new Infragistics.Models.Data.Serialization.DataXmlWriterSettings(false, Infragistics.Models.Data.Serialization.DataXmlFormat.Detect) { HonorContentProperties = false },
                          null));
                   }
                   else
                   {
                       completionSource.SetResult(null);
                   }
               }
               catch (Exception e)
               {
                   // Failures while handling the load result are logged and resolve to null
                   // instead of faulting the returned task.
                   _Log.Error(e, "Error processing load result.");
                   completionSource.SetResult(null);
               }
           });
            }, TaskCreationOptions.LongRunning);

            // Returned at once; the StartNew task is not kept, so callers see the outcome only
            // through this task.
            return completionSource.Task;
        }



        public string ResolveXaml(string rootPath, string source)
        {
            DocRef docRef = new DocRef(source, rootPath);
            var openDoc = this._environmentServices.OpenDocuments.FirstOrDefault(o => o.File.Content == docRef);

            // True only for an open document whose content is a view with a non-default device,
            // and only when chromes are not supported.
            bool removeDevice = openDoc != null && ShouldRemoveDevice(openDoc.Content);
            bool isLoose = openDoc != null && openDoc.Project != null && (openDoc.Project.IsForLooseFiles || openDoc.Project.IsNew);


            DataObject content = null;

            // Either flag implies openDoc is not null, so openDoc.Content can be read here.
            if (removeDevice || isLoose)
            {
                // local document, so just clone it and prepare it.
                DataObject documentObject = openDoc.Content;
                DataObject clone = documentObject.Clone(true);

                if (removeDevice)
                {
                    var viewClone = clone as Model.Views.View;
                    if (viewClone != null)
                    {
                        // The clone's device id is set to "none", its orientation to Plain, and
                        // its viewbox size is cleared.
                        viewClone.Device.Id = "none";
                        viewClone.Device.Orientation = Model.Platforms.DeviceOrientation.Plain;
                        viewClone.Content.Viewbox.Size = Model.Primitives.OptionalDimensions.Empty;
                    }
                }

                if (isLoose)
                {
                    // Both images with a source path and Set operations on
                    // Image.SourcePathProperty are rewritten to a "/loose?f=" URI holding the
                    // escaped absolute asset path. Example: an absolute path C:\a b.png becomes
                    // /loose?f=C%3A%5Ca%20b.png.
                    foreach (var visited in DataVisitor.GetObjects(clone))
                    {
                        var viz = visited as Image;
                        if (viz != null)
                        {
                            if (viz.SourcePath != null)
                            {
                                viz.Uri = "/loose?f=" + Uri.EscapeDataString(openDoc.Project.GetAssetAbsolutePath(viz.SourcePath.FullName));
                                // SourcePath is cleared so that only Uri carries the image
                                // location in the output.
                                viz.SourcePath = null;
                            }
                        }
                        else
                        {
                            var set = visited as Set;
                            if (set != null && set.Property == Image.SourcePathProperty)
                            {
                                // The Set is moved to the Uri property so that state changes
                                // follow the same rewrite as the images.
                                set.Property = Image.UriProperty;
                                string path = set.Value as string;
                                if (path != null)
                                {
                                    set.Value = "/loose?f=" + Uri.EscapeDataString(openDoc.Project.GetAssetAbsolutePath(path));
                                }
                            }
                        }
                    }
                }

                content = clone;
            }
            else
            {
                // This load uses KeepCurrent, while the async path loads with Detached.
                var loadTask = this._repositoryServices.LoadAsync(docRef, RepositoryOptions.KeepCurrent);
                if (!loadTask.IsCompleted)
                {
                    try
                    {
                        loadTask.Wait();
                    }
                    catch (AggregateException aex)
                    {
                        AsyncCallbackException ex = aex.InnerException as AsyncCallbackException;
                        if (ex == null || !ex.Is(ServiceError.DocumentDoesNotExist, ServiceError.DocumentMigrationFailed, ServiceError.DocumentTypeIsNotSupported, ServiceError.DocumentVersionNotSupported))
                        {
                            // Any other error is rethrown as the inner exception, not as the
                            // AggregateException.
                            throw aex.InnerException;
                        }
                    }
                }

                // After one of the swallowed service errors the task is faulted, so content stays
                // null and null is returned.
                if (!loadTask.IsFaulted)
                {
                    content = loadTask.Result.DataObject;
                }
            }

            if (content != null)
            {
                return Infragistics.Models.Data.Serialization.DataXmlWriter.SaveToString(
                   content,
                   new Infragistics.Models.Data.Serialization.DataXmlWriterSettings(false, Infragistics.Models.Data.Serialization.DataXmlFormat.Detect) { HonorContentProperties = false },
                   null);
            }
            return null;
        }

        private static bool ShouldRemoveDevice(DataObject content)
        {
            // When chromes are supported, the device is always kept.
            if (Features.SupportsChromes())
            {
                return false;
            }

            Model.Views.View view = content as Model.Views.View;
            return view != null && !view.Device.IsDefault;
        }

        private static readonly Infragistics.UX.Logging.ILog _Log = Infragistics.UX.Logging.LogFactory.GetLogger(typeof(DocumentLocator));
    }
}
