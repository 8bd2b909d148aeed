/*
 * Acts as the shell's facade over the environment, document-type, thumbnail, export, sharing and
 * notification services, so that commands from the UI reach them through one object. Most
 * operations log a start message, delegate to IEnvironmentServices with a callback, and in that
 * callback log the outcome, show a save-failure warning where relevant, and then invoke the
 * caller's callback or next action. The active document and its IDocumentEditor are read fresh
 * from the environment on every call rather than cached. Many commands check
 * IsInteractiveOperationInProgress first and silently do nothing while the editor is busy.
 * Cross-cutting notifications go out through the event aggregator, and four invalid-input events
 * are turned into warning popups.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.DevTools.Commons;
using Infragistics.Prototypes.DevTools.Commons.ViewModel;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Extensions.Native;
using Infragistics.Prototypes.Extensions.Native.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Exceptions;
using Infragistics.Prototypes.Services.Export;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Services.Share;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.UX.Logging;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Shell.Services
{
    /// <summary>
    /// Holds no document state of its own; every query about open projects or documents is answered
    /// by the injected environment services. Only the EventAggregator property and the
    /// constructor's event subscriptions persist for the object's lifetime.
    /// </summary>
    public class ShellServices : IShellServices
    {
        private readonly INotificationServices _notificationServices;
        private readonly IEnvironmentServices _environmentServices;
        private readonly IDocumentTypeServices _documentTypeServices;
        private readonly ExportServices _exportServices;
        private readonly IThumbnailServices _thumbnailServices;
        private readonly IFormatServices _formatServices;
        private readonly SharingServices _sharingServices;
        /// <summary>
        /// Taken from Application.Current at construction, so it is null when the current
        /// application object is not an App; Exit checks for that before closing the main window.
        /// </summary>
        private readonly App _app;
        private readonly SamplesGenerator _sampleGenerator;
        /// <summary>
        /// Builds a local share client from an output folder, a project name and share options; a
        /// new client is created on each call that needs one rather than being kept.
        /// </summary>
        private readonly Func<string,string,ShareOptions, IShareLocalClient> _localShareClientFactory;

        public ShellServices(INotificationServices notificationServices,
            IEnvironmentServices environmentServices, 
            IDocumentTypeServices documentTypeServices,
            ExportServices exportServices,
            IThumbnailServices thumbnailServices,
            IEventAggregator eventAggregator,
            IFormatServices formatServices, 
            SharingServices sharingServices,
            SamplesGenerator sampleGenerator,
            Func<string,string,ShareOptions, IShareLocalClient> localShareClientFactory)
        {
            _sampleGenerator = sampleGenerator;
            _localShareClientFactory = localShareClientFactory;
            _notificationServices = notificationServices;
            _environmentServices = environmentServices;
            _documentTypeServices = documentTypeServices;
            _exportServices = exportServices;
            _thumbnailServices = thumbnailServices;
            _sharingServices = sharingServices;
            // The "as" cast yields null instead of throwing when the running application is not an
            // App.
            _app = Application.Current as App;
            _formatServices = formatServices;
            // EventAggregator must be assigned before the subscriptions below, since they resolve
            // events through this property.
            EventAggregator = eventAggregator;

            // Each of these four events only produces a warning popup with a fixed resource
            // string; the event arguments are ignored.
            EventAggregator.GetEvent<InvalidFileNameEvent>().Subscribe(this.OnInvalidFileName);
            EventAggregator.GetEvent<InvalidPathNameEndsWithDotEvent>().Subscribe(this.OnInvalidPathNameEndsWithDot);
            EventAggregator.GetEvent<InvalidImageEvent>().Subscribe(this.OnInvalidImage);
            EventAggregator.GetEvent<FolderNoLongerExistsEvent>().Subscribe(this.OnFolderNoLongerExistsEvent);
        }

        public IDocumentTypeServices DocumentTypeServices
        {
            get { return _documentTypeServices; }
        }

        public IEventAggregator EventAggregator { get; private set; }
        
        public INotificationServices NotificationServices
        {
            get { return _notificationServices; }
        }

        public IEnvironmentServices EnvironmentServices
        {
            get { return _environmentServices; }
        }

        public Project ActiveProject
        {
            // Returns null when no environment services were injected, instead of throwing.
            get { return _environmentServices == null ? null : _environmentServices.ActiveProject; }
        }

        public OpenItem ActiveDocument
        {
            get { return _environmentServices.ActiveDocument; }
        }

        /// <summary>
        /// True only when there is an active document whose editor is an IDocumentEditor reporting
        /// an interactive operation in progress. Save, close, duplicate, new-document, run and exit
        /// commands test this and return early without any feedback.
        /// </summary>
        public bool IsInteractiveOperationInProgress
        {
            get
            {
                if (_environmentServices.ActiveDocument != null)
                {
                    IDocumentEditor editor = _environmentServices.ActiveDocument.DocumentEditor as IDocumentEditor;
                    if (editor != null && editor.InteractiveOperationInProgress)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool IsEnvironmentUnstable
        {
            get { return _environmentServices.IsEnvironmentUnstable; }
        }

        /// <summary>
        /// Returns null when there is no active document or when its editor does not implement
        /// IDocumentEditor.
        /// </summary>
        public IDocumentEditor ActiveDocumentEditor
        {
            get
            {
                if (this.EnvironmentServices.ActiveDocument != null)
                {
                    return this.EnvironmentServices.ActiveDocument.DocumentEditor as IDocumentEditor;
                }

                return null;
            }
        }

        /// <summary>
        /// Handlers subscribed in the constructor; the public signatures match the event payload
        /// types expected by Subscribe.
        /// </summary>
        public void OnInvalidFileName(EventArgs obj)
        {
            this.NotificationServices.WarningPopup(SR.Error_FileNameNotSupported);
        }

        public void OnInvalidPathNameEndsWithDot(EventArgs obj)
        {
            this.NotificationServices.WarningPopup(SR.Error_PathNameEndsWithDot);
        }

        public void OnInvalidImage(EventArgs obj)
        {
            this.NotificationServices.WarningPopup(SR.Error_InvalidImageSelected);
        }

        public void OnFolderNoLongerExistsEvent(FolderNoLongerExistsEventArgs eventArgs)
        {
            this.NotificationServices.WarningPopup(SR.Error_FolderNoLongerExists);
        }

        public System.Windows.Media.ImageSource GetThumbnail(DocRef reference, ThumbnailRenderOptions viewThumbnailRenderOptions)
        {
            return _thumbnailServices.GetThumbnail(reference, viewThumbnailRenderOptions);
        }

        public void ClearThumbnails(DocRef contentReference)
        {
            _thumbnailServices.ClearThumbnails(contentReference);
        }

        public IEnumerable<Project> GetActiveProjects()
        {
            return _environmentServices.OpenProjects;
        }

        public DateTime GetLocalModificationTime(File file)
        {
            return _environmentServices.GetLocalModificationTime(file);
        }

        public FileExtension GetFileExtension(DocumentType documentType)
        {
            return _environmentServices.GetFileExtension(documentType);
        }

        public Project GetParentProject(Folder folder)
        {
            return _environmentServices.GetParentProject(folder);
        }

        /// <summary>
        /// Opens the user root, and on success records the installation id as the log support key
        /// and announces the loaded profile. The callback receives the raw result in both the
        /// success and failure cases, after logging.
        /// </summary>
        public void StartSession(AsyncCallback callback)
        {
            _Log.Debug("Session initialization started.");

            _environmentServices.OpenUserRoot(string.Empty, result =>
            {
                if (result.Succeeded)
                {
                    _Log.Debug("Session initialization succeeded.");
                    var userRoot = result.Data;

                    // Setting the support key before publishing means any logging done by
                    // ProfileInitializedEvent subscribers already carries the installation id.
                    LogBase.SupportKey = userRoot.InstallationId.ToString();

                    EventAggregator.GetEvent<ProfileInitializedEvent>().Publish(new ProfileInitializedEventArgs(userRoot.Profile));
                }
                else
                {
                    _Log.Error(result.Exception, "Session initialization failed {0}.", result.ErrorCode);
                }

                callback.Invoke(result);
            });
        }

        /// <summary>
        /// Goes through the interactive close only when both services exist and there are unsaved
        /// changes; otherwise the callback immediately receives SaveResult.Saved and no shutdown
        /// call is made here.
        /// </summary>
        public void CloseSession(AsyncCallback<SaveResult> callback)
        {
            _Log.Info("Indigo is about to close");
            _Log.Debug("Close session started");

            if (_environmentServices != null && _notificationServices != null && _environmentServices.HasUnsavedChanges)
            {
                // CloseEnvironment can end with a user cancellation, reported as a successful
                // result whose data has IsCanceled set; only a non-canceled success proceeds to
                // Shutdown.
                _environmentServices.CloseEnvironment(result =>
                {
                    if (!result.Succeeded)
                    {
                        ShowUnableToSaveWarningMessage();

                        _Log.Error(result.Exception, "Close session failed {0}.", result.ErrorCode);
                    }
                    else if (result.Succeeded)
                    {
                        if (!result.Data.IsCanceled)
                        {
                            // The shutdown result is ignored; the caller's callback below runs
                            // without waiting for it.
                            _environmentServices.Shutdown(x =>
                            {
                            });
                        }
                        else
                        {
                            _Log.Debug("Close session canceled.");
                        }
                    }

                    // Invoked for failure, cancellation and success alike, so the caller decides
                    // what to do from result.Data and Succeeded.
                    callback.Invoke(result);
                });
            }
            else
            {
                callback.Ok(SaveResult.Saved);

                _Log.Debug("Close session succeeded.");
            }
        }

        /// <summary>
        /// Opens without activating; see the private Open overload for how projects, imported files
        /// and already-open documents are routed.
        /// </summary>
        public void Open(File file, AsyncCallback<DataObject, File> callback)
        {
            Open(file, false, callback);
        }

        /// <summary>
        /// Analytics are recorded before opening, so a failed open is still tracked; a file that is
        /// neither a screen nor a storyboard produces no analytics event.
        /// </summary>
        public void OpenAndActivate(File file, AsyncCallback<DataObject, File> callback)
        {
            if (file.IsScreen)
            {
                AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AOpenScreen);
            }

            if (file.IsStoryboard)
            {
                AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AOpenStoryboard);
            }

            Open(file, true, callback);
        }

        /// <summary>
        /// Passes straight through to the environment with the caller's repository options,
        /// skipping the routing and logging of the other Open overloads.
        /// </summary>
        public void Open(File file, RepositoryOptions options, AsyncCallback<DataObject> callback)
        {
            _environmentServices.Open(file, options, callback);
        }

        public void Delete(File file, AsyncCallback callback)
        {
            // The full name is captured before the call so the log messages still show the
            // original name after the file is deleted.
            string originalName = file.FullName;
            _Log.Debug("Delete design {0} started.", originalName);
            this._environmentServices.Delete(file, result =>
                                                {
                                                    if (result.Succeeded)
                                                    {
                                                        _Log.Debug("Delete design {0} succeeded.", originalName);
                                                    }
                                                    else
                                                    {
                                                        _Log.Error(
                                                            result.Exception,
                                                            "Delete design {0} failed {1}.",
                                                            originalName,
                                                            result.ErrorCode);
                                                    }

                                                    callback.Invoke(result);
                                                });
        }

        /// <summary>
        /// Mirrors Delete: logs start and outcome around the environment call and always forwards
        /// the result to the callback.
        /// </summary>
        public void UndoDelete(File file, AsyncCallback callback)
        {
            string originalName = file.FullName;
            _Log.Debug("Undo delete {0} started.", originalName);

            _environmentServices.UndoDelete(
                file,
                result =>
                {
                    if (result.Succeeded)
                    {
                        _Log.Debug("Undo delete design {0} succeeded.", originalName);
                    }
                    else
                    {
                        _Log.Error(
                            result.Exception,
                            "Undo delete design {0} failed {1}.",
                            originalName,
                            result.ErrorCode);
                    }

                    callback.Invoke(result);
                });
        }

        /// <summary>
        /// Passes ActiveProject through unchecked; SaveProject dereferences the project, so callers
        /// need an active project.
        /// </summary>
        public void SaveActiveProject( Action<File> nextAction)
        {
            SaveProject(ActiveProject, nextAction);
        }

        /// <summary>
        /// On failure the user sees a warning naming the project and nextAction is not called. On
        /// success nextAction, if given, receives the project's own file rather than any document
        /// inside it.
        /// </summary>
        public void SaveProject(Project project, Action<File> nextAction = null )
        {
            string originalName = project.Name;
            _Log.Debug("Save on project {0} started.", originalName);

            this._environmentServices.SaveProject(project,result => 
            {
                if (!result.Succeeded)
                {
                    ShowUnableToSaveWarningMessage(project);

                    _Log.Error(result.Exception, "Save on project {0} failed {1}.", originalName, result.ErrorCode);
                    return;
                }

                if (nextAction != null)
                {
                    nextAction.Invoke(project.ProjectFile);

                    _Log.Debug("Save on project {0} succeeded.", originalName);
                } 
                else
                {
                    _Log.Debug("Save on project {0} succeeded.", originalName);
                }
            });
        }

        /// <summary>
        /// Same flow as SaveProject for a single open item: a warning and error log on failure,
        /// otherwise nextAction receives the item's file.
        /// </summary>
        public void SaveDocument(OpenItem item, Action<File> nextAction)
        {
            string originalName = item.File.FullName;
            _Log.Debug("Save on design {0} started.", originalName);

            this._environmentServices.Save(item, result =>
            {
                if (!result.Succeeded)
                {
                    ShowUnableToSaveWarningMessage(item);

                    _Log.Error(result.Exception, "Save on design {0} failed {1}.", originalName, result.ErrorCode);
                    return;
                }

                if (nextAction != null)
                {
                    nextAction.Invoke(item.File);
                    _Log.Debug("Save on design {0} succeeded.", originalName);
                }
                else
                {
                    _Log.Debug("Save on design {0} succeeded.", originalName);
                }
            });
        }

        /// <summary>
        /// Saves the active document, or the active project when no document is active; does
        /// nothing while an interactive operation is running or when neither exists.
        /// </summary>
        public void Save( Action<File> nextAction)
        {
            if (this.IsInteractiveOperationInProgress)
                return;

            // The item is captured before the asynchronous save so the callback reports and passes
            // on the file that was active when Save started, even if activation changes meanwhile.
            OpenItem item = ActiveDocument;
            if(item == null)
            {
                if (ActiveProject != null)
                {
                    SaveActiveProject(nextAction);
                }
                return;

            }
            string originalName = item.File.FullName;
            _Log.Debug("Save on design {0} started.", originalName);

            // SaveCurrent acts on whichever document the environment treats as current; the item
            // captured above is used only for messages and for nextAction.
            _environmentServices.SaveCurrent(result =>
                                             {
                                                 if (!result.Succeeded)
                                                 {
                                                     ShowUnableToSaveWarningMessage(item);

                                                     _Log.Error(
                                                         result.Exception,
                                                         "Save on design {0} failed {1}.",
                                                         originalName,
                                                         result.ErrorCode);
                                                     return;
                                                 }

                                                 if (nextAction != null)
                                                 {
                                                     nextAction.Invoke(item.File);
                                                 }

                                                 _Log.Debug("Save on design {0} succeeded.", originalName);
                                             });
        }

        /// <summary>
        /// Publishes BeforeSaveAsEvent, runs the environment's save-as dialog flow for the current
        /// document, and always publishes AfterSaveAsEvent with the result data, whether the save
        /// succeeded or not.
        /// </summary>
        public void SaveAs(Action<File> nextAction)
        {
            if (_environmentServices.ActiveDocument == null)
                return;

            // Reads the name through ActiveDocument after the null check on the environment's
            // active document, which is the same value.
            string originalItem = ActiveDocument.File.FullName;
            _Log.Debug("Save as on design {0} started.", originalItem);

            this.EventAggregator.GetEvent<BeforeSaveAsEvent>().Publish(new EventArgs());

            _environmentServices.SaveCurrentAs(
                result =>
                {
                    if (!result.Succeeded)
                    {
                        ShowUnableToSaveWarningMessage(ActiveDocument);

                        _Log.Error(result.Exception, "Save as on design {0} failed {1}.", originalItem, result.ErrorCode);
                    }
                    else
                    {
                        _Log.Debug("Save as on design {0} succeeded.", originalItem);
                    }

                    this.EventAggregator.GetEvent<AfterSaveAsEvent>().Publish(new SaveResultEventArgs(result.Data));
                });
        }

        /// <summary>
        /// Unlike the parameterless overload, AfterSaveAsEvent is published only when the save-as
        /// succeeds.
        /// </summary>
        public void SaveAs(OpenItem item)
        {
            string originalItem = item.File.FullName;
            _Log.Debug("Save as on design {0} started.", originalItem);

            this.EventAggregator.GetEvent<BeforeSaveAsEvent>().Publish(new EventArgs());

            _environmentServices.SaveAs(item, result =>
            {
                if (result.Succeeded)
                {
                    this.EventAggregator.GetEvent<AfterSaveAsEvent>().Publish(new SaveResultEventArgs(result.Data));

                    _Log.Debug("Save as on design {0} succeeded.", originalItem);
                }
                else
                {
                    ShowUnableToSaveWarningMessage(ActiveDocument);

                    _Log.Error(result.Exception, "Save as on design {0} failed {1}.", originalItem, result.ErrorCode);
                }
            });
        }

        /// <summary>
        /// Failures are only logged; unlike the other save paths, no warning popup is shown here.
        /// </summary>
        public void SaveAllProjects()
        {
            if (this.IsInteractiveOperationInProgress)
                return;

            _Log.Debug("Save all projects started.");
            _environmentServices.SaveAllProjects(result =>
            {
                if (result.Succeeded)
                {
                    _Log.Debug("Save all projects succeeded.");
                }
                else
                {
                    _Log.Error(result.Exception, "Save all projects failed {0}", result.ErrorCode);
                }
            });
        }

        /// <summary>
        /// Closes with no follow-up action; a missing active document, or an interactive operation
        /// in progress, makes this a no-op.
        /// </summary>
        public void CloseActiveDocument()
        {
            if (this.IsInteractiveOperationInProgress)
                return;

            OpenItem openItem = _environmentServices.ActiveDocument;
            if (openItem != null)
            {
                CloseItem(openItem, null);
            }
        }

        /// <summary>
        /// afterConfirmCloseAction may be null and runs only when the close succeeded, receiving
        /// the SaveResult that says how unsaved changes were handled.
        /// </summary>
        public void CloseItem(OpenItem item, Action<SaveResult> afterConfirmCloseAction)
        {
            string originalItem = item.File.FullName;
            _Log.Debug("Close design {0} started.", originalItem);

            this._environmentServices.Close(item,
                result =>
                {
                    if (!result.Succeeded)
                    {
                        ShowUnableToSaveWarningMessage(item);

                        _Log.Error(result.Exception, "Close design {0} failed {1}.", originalItem, result.ErrorCode);
                        return;
                    }

                    if (afterConfirmCloseAction != null)
                    {
                        afterConfirmCloseAction.Invoke(result.Data);
                    }

                    _Log.Debug("Close design {0} succeeded.", originalItem);
                });
        }

        /// <summary>
        /// Logs only the item count, computed up front; the sequence is enumerated again by the
        /// environment, so it should be repeatable. afterConfirmCloseAction is called without a
        /// null check on success, so callers must supply it.
        /// </summary>
        public void CloseItems(Project project, IEnumerable<OpenItem> items, Action<SaveResult> afterConfirmCloseAction)
        {
            string itemsDetail = items.Count().ToString(CultureInfo.InvariantCulture);
            _Log.Debug("Close designs {0} started.", itemsDetail);

            this._environmentServices.CloseItems(project, items,
                result =>
                {
                    if (!result.Succeeded)
                    {
                        ShowUnableToSaveWarningMessage(project);

                        _Log.Error(result.Exception, "Close designs {0} failed {1}.", itemsDetail, result.ErrorCode);
                        return;
                    }

                    // Not reached on failure, so the caller hears nothing when the close fails
                    // beyond the warning popup.
                    afterConfirmCloseAction(result.Data);

                    _Log.Debug("Close designs {0} succeeded.", itemsDetail);
                });
        }

        /// <summary>
        /// Skipped while an interactive operation is in progress or when no project is active.
        /// </summary>
        public void CloseActiveProject(Action<SaveResult> afterConfirmCloseAction)
        {
            if (this.IsInteractiveOperationInProgress)
                return;

            if (ActiveProject != null)
            {
                CloseProject(ActiveProject, afterConfirmCloseAction);
            }
        }

        /// <summary>
        /// On failure a warning naming the project is shown and the follow-up is skipped; the
        /// follow-up is optional and receives the SaveResult on success.
        /// </summary>
        public void CloseProject(Project project, Action<SaveResult> afterConfirmCloseAction)
        {
            string projectDetail = project.Name;
            _Log.Debug("Close project {0} started.", projectDetail);

            _environmentServices.CloseProject(project,
                result =>
                {
                    if (!result.Succeeded)
                    {
                        ShowUnableToSaveWarningMessage(project);

                        _Log.Error(result.Exception, "Close  project {0} failed {1}.", projectDetail, result.ErrorCode);
                        return;
                    }
                    
                    if (afterConfirmCloseAction != null)
                    {
                        afterConfirmCloseAction.Invoke(result.Data);

                        _Log.Debug("Close project {0} succeeded.", projectDetail);
                    }

                });
        }

        /// <summary>
        /// Fire-and-forget: there is no caller callback, so the result is only surfaced as a
        /// generic warning popup on failure plus logging.
        /// </summary>
        public void CloseAllProjects()
        {
            if (this.IsInteractiveOperationInProgress)
                return;

            _Log.Debug("Close all projects started.");
            _environmentServices.CloseAllProjects(result =>
            {
                if (!result.Succeeded)
                {
                    ShowUnableToSaveWarningMessage();

                    _Log.Error(result.Exception, "Close all projects failed {0}.", result.ErrorCode);
                    return;
                }

                _Log.Debug("Close all projects succeeded.");
            });
        }

        /// <summary>
        /// Unlike CloseProject, afterConfirmCloseAction runs on both success and failure with
        /// result.Data, and no warning popup is shown; the action is invoked without a null check.
        /// </summary>
        public void CloseProjects(IEnumerable<Project> projects, Action<SaveResult> afterConfirmCloseAction)
        {
            _Log.Debug("Close projects started.");
            _environmentServices.CloseProjects(projects, result =>
            {

                if (!result.Succeeded)
                {
                    _Log.Error(result.Exception, "Close projects failed {0}.", result.ErrorCode);
                }
                else
                {
                    _Log.Debug("Close projects succeeded.");
                }

                afterConfirmCloseAction(result.Data);
            });
        }

        /// <summary>
        /// Requires an active document once the interactive-operation check passes, since its File
        /// is read directly.
        /// </summary>
        public void DuplicateCurrent()
        {
            if (this.IsInteractiveOperationInProgress)
                return;

            File current = _environmentServices.ActiveDocument.File;
            this.Duplicate(current);
        }

        /// <summary>
        /// The copy is created synchronously in the environment as a tracked file, and only then
        /// opened and activated; the failure path logs only and does not remove the new copy.
        /// </summary>
        public void Duplicate(File file)
        {
            _Log.Debug("Duplicate design {0} started.", file);

            var newFile = _environmentServices.Duplicate(file, RepositoryOptions.Tracked);

            _environmentServices.OpenAndActivate(
                newFile,
                result =>
                {
                    if (!result.Succeeded)
                    {
                        _Log.Error(result.Exception, "Duplicate design {0} failed {1}", file, result.ErrorCode);
                        return;
                    }
                    
                    _Log.Debug("Duplicate design {0} succeeded.", file);
                });
        }

        /// <summary>
        /// A view is a document of type Page; baseFileName seeds the new file's name, or is null to
        /// let the environment choose one.
        /// </summary>
        private void NewView(Project project, string baseFileName, AsyncCallback<DataObject> callback)
        {
            this.NewDocument(project, DocumentType.Page, baseFileName, callback);
        }

        /// <summary>
        /// Creates and opens a new document of the given type. A null project, or one marked for
        /// loose files, yields a standalone document; otherwise the document is created tracked
        /// inside the project. The callback runs only when opening succeeds.
        /// </summary>
        private void NewDocument(Project project, DocumentType documentType, string baseFileName, AsyncCallback<DataObject> callback)
        {
            if (this.IsInteractiveOperationInProgress)
                return;

            var newScreen = project == null || project.IsForLooseFiles ?
                this._environmentServices.CreateNewDocument(documentType, baseFileName, null) : 
                this._environmentServices.CreateNewDocument(project, documentType, RepositoryOptions.Tracked, baseFileName, null, false);

            // "new project" is only a label for the log messages when no project was given.
            string projectName = project != null ? project.Name : "new project";
            _Log.Debug("New screen on {0} started.", projectName);

            _environmentServices.OpenAndActivate(newScreen, result =>
                {
                    if (result.Succeeded)
                    {
                        _Log.Debug("New screen on {0} succeeded.", projectName);

                        if (callback != null)
                        {
                            callback(result);
                        }
                    }
                    else
                    {
                        _Log.Error(result.Exception, "New screen on {0} failed {1}.", projectName,result.ErrorCode);
                    }
                });
        }

        /// <summary>
        /// forced bypasses the interactive-operation guard. Out of browser the main window is
        /// closed through the dispatcher; when hosted, the native host is asked to close; in any
        /// other environment nothing happens.
        /// </summary>
        public void Exit(bool forced = false)
        {
            if (!forced && this.IsInteractiveOperationInProgress)
                return;

            _Log.Info("Closing Indigo");

            if (EnvironmentHelper.IsOutOfBrowser)
            {
                if (_app != null)
                {
                    // Queued on the dispatcher so the window is closed from the UI thread after
                    // the current call has returned.
                    Deployment.Current.Dispatcher.BeginInvoke(() => _app.MainWindow.Close());
                }
            }
            else if (EnvironmentHelper.IsHosted)
            {
                NativeExtensions.Close();
            }
        }

        public void UpdateUserProfile(bool? collectInfo, bool? checkForUpdatesOnStartup, int? licenseAgreementVersionAccepted)
        {
            _environmentServices.UpdateUserProfile(collectInfo, checkForUpdatesOnStartup, licenseAgreementVersionAccepted);
        }

        /// <summary>
        /// These parameterless overloads target the active project, which may be null; NewDocument
        /// then creates a standalone document.
        /// </summary>
        public void NewView()
        {
            this.NewView(this.ActiveProject);
        }

        public void NewFlow()
        {
            this.NewFlow(this.ActiveProject);
        }

        public void NewScreenPart()
        {
            this.NewScreenPart(this.ActiveProject);
        }

        /// <summary>
        /// Routes an open request by file kind. Files with the .bmml extension are imported into a
        /// new view and the callback is never invoked. Project files open the project and announce
        /// it as recently opened. A document already open is reused, optionally activated, and its
        /// existing content returned. Any other document is either opened and activated, or opened
        /// detached without activation.
        /// </summary>
        private void Open(File file, bool activate, AsyncCallback<DataObject, File> callback)
        {

            // A null file returns without calling the callback.
            if (file == null)
                return;

            string originalName = file.FullName;

            // The comparison is exact and case-sensitive, so ".BMML" is not treated as an import.
            if (file.Extension == ".bmml")
            {
                _Log.Debug("Loading imported file '{0}'.", originalName);
                this.LoadImportedFile(originalName);
                return;
            }

           

            if (file.Extension == Project.FileExtension)
            {
                _Log.Debug("Opening project '{0}'.", originalName);

                this._environmentServices.OpenProject(file, result =>
                    {
                        if (result.Succeeded)
                        {
                            // The callback runs before RecentProjectOpenedEvent is published, so
                            // the caller sees the opened project first.
                            callback.Ok(result.Data, file);

                            this.EventAggregator.GetEvent<RecentProjectOpenedEvent>()
                                .Publish(new ProjectActionEventArgs(result.Data));
                        }
                        else
                        {
                            callback.Error(result.ErrorCode, file);

                            _Log.Error(result.Exception, "Open project '{0}' failed '{1}'.", originalName, result.ErrorCode);
                        }
                    }, false);
                return;
            }
            
            // Matching is by full name via AreEqualFullNames, so a second File object for the same
            // path finds the open item.
            var item = _environmentServices.OpenDocuments.FirstOrDefault(x => x.File.AreEqualFullNames(file));
            if (item != null)
            {
                if (activate)
                {
                    _environmentServices.Activate(file, null);
                }
                // The already-open item's in-memory content is returned, so unsaved edits are what
                // the caller receives.
                callback.Ok(item.Content, file);
                return;
            }

            if (activate)
            {
                _environmentServices.OpenAndActivate(file, result =>
                {
                    if (result.Succeeded)
                    {
                        callback.Ok(result.Data, file);
                    }
                    else
                    {
                        // A missing document is logged at debug level only; any other failure is
                        // logged as an error.
                        if(result.Is(ServiceError.DocumentDoesNotExist))
                        {
                            _Log.Debug(result.Exception, "Open design '{0}' failed '{1}'.", originalName, result.ErrorCode);
                        }
                        else
                        {
                            _Log.Error(result.Exception, "Open design '{0}' failed '{1}'.", originalName, result.ErrorCode);
                        }
                        
                        if (result.Is(ServiceError.ProjectFileIsCorrupted))
                        {
                            // For a corrupted project the error is reported against the project
                            // file named in the exception, not the requested document, so
                            // HandleOpenError can show the project-level dialog. This relies on
                            // the exception being a CorruptedProjectFileException whenever this
                            // error code is set.
                            callback.Error(result, File.Create(new FileInfo(((CorruptedProjectFileException)result.Exception).ProjectFile)));
                        }
                        else
                        {
                            callback.Error(result, file);
                        }
                    }
                });
            }
            else
            {
                // Detached mode is used when the caller did not ask for activation.
                this._environmentServices.Open(file, RepositoryOptions.Detached, result =>
                {
                    if (result.Succeeded)
                    {
                        _Log.Debug("Open design {0} succeeded.", originalName);

                        callback.Ok(result.Data, file);
                    }
                    else
                    {
                        if (result.Is(ServiceError.DocumentDoesNotExist))
                        {
                            _Log.Debug(result.Exception, "Open design {0} failed {1}.", originalName, result.ErrorCode);
                        }
                        else
                        {
                            _Log.Error(result.Exception, "Open design {0} failed {1}.", originalName, result.ErrorCode);
                        }

                        callback.Error(result, file);
                    }
                });
            }
        }

        /// <summary>
        /// Creates a new page named after the imported file, and once it is open reads the file as
        /// text, picks the first format that recognises the content, and loads its objects sized to
        /// the view. Each loaded object is added to the first layer, and the active document is
        /// marked modified so it needs saving. For "C:\x\login.bmml" the new view's base name is
        /// "login".
        /// </summary>
        private void LoadImportedFile(string originalName)
        {
            this.NewView(this.ActiveProject, Path.GetFileNameWithoutExtension(originalName), result =>
            {
                SceneEditor sceneEditor = SceneEditor.Create((View)result.Data);

                string fileContent = System.IO.File.ReadAllText(originalName);

                // At least one format must match, because First throws on an empty sequence.
                var matchingFormat = _formatServices.GetMatching(fileContent).First();
                DataCollection<DataObject> dataObjects = matchingFormat.LoadFromFile(
                    originalName,
                    new Size(sceneEditor.View.Content.Width, sceneEditor.View.Content.Height));

                foreach (DataObject dataObject in dataObjects)
                {
                    // Each loaded data object is cast to Control, so formats must produce
                    // controls; all are placed on layer index 0.
                    sceneEditor.SceneView.Content.Layers[0].Add((Control)dataObject);
                }

                // Uses the environment's active document, which is the new view because it was
                // opened with activation.
                var editor = (IDocumentEditor)_environmentServices.ActiveDocument.DocumentEditor;

                _environmentServices.MarkAsModified(editor.Document.File);
            });
        }

        /// <summary>
        /// Public entry points for new documents of a fixed type with no base name and no
        /// completion callback.
        /// </summary>
        public void NewView(Project project)
        {
            this.NewView(project, null, null);
        }

        public void NewFlow(Project project)
        {
            this.NewDocument(project, DocumentType.Flow, null, null);
        }

        public void NewScreenPart(Project project)
        {
            this.NewDocument(project, DocumentType.ScreenPart, null, null);
        }

        /// <summary>
        /// activeDocument is passed through to the environment unchanged; the callback always
        /// receives the result after logging.
        /// </summary>
        public void Rename(OpenItem openItem, string updatedItemName, AsyncCallback<RenameResult> callback, bool activeDocument = true)
        {
            string originalName = openItem.Name;
            _Log.Debug("Rename of design {0} to {1} started.", originalName, updatedItemName);

            this._environmentServices.Rename(openItem, updatedItemName, result =>
            {

                if (result.Succeeded)
                {
                    _Log.Debug("Rename of design {0} to {1} succeeded", originalName, updatedItemName);

                }
                else
                {
                    _Log.Error(result.Exception, "Rename of design {0} to {1} failed {2}.", originalName, updatedItemName, result.ErrorCode);

                }

                callback.Invoke(result);
            }, activeDocument);
        }

        /// <summary>
        /// Renames a file together with its data object; the callback always receives the result,
        /// success or failure.
        /// </summary>
        public void Rename(File file, DataObject dataObject, string updatedItemName, AsyncCallback<RenameResult> callback)
        {
            string originalName = file.Name;
            _Log.Debug("Rename of design {0} to {1} started.", originalName, updatedItemName);
            this._environmentServices.Rename(file, dataObject, updatedItemName, result =>
                                                                                    {

                                                                                        if (result.Succeeded)
                                                                                        {
                                                                                            _Log.Debug("Rename of design {0} to {1} succeeded", originalName, updatedItemName);

                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            _Log.Error(
                                                                                                result.Exception,
                                                                                                "Rename of design {0} to {1} failed {2}.",
                                                                                                originalName,
                                                                                                updatedItemName,
                                                                                                result.ErrorCode);
                                                                                                                                    
                                                                                        }

                                                                                        callback(result);
                                                                                    });
        }

        /// <summary>
        /// Blocks the calling thread until the environment's rename callback sets the event, so the
        /// method returns only after the rename has finished. There is no timeout; if the callback
        /// never runs, WaitOne never returns.
        /// </summary>
        public void RenameProject(Project project, string updatedProjectName)
        {
            using (var waitHandler = new System.Threading.ManualResetEvent(false))
            {
                string originalName = project.Name;
                _Log.Debug("Rename of project {0} to {1} started.", originalName, updatedProjectName);

                this._environmentServices.RenameProject(project, updatedProjectName, result =>
                                                                                    {
                                                                                        if (result.Succeeded)
                                                                                        {
                                                                                            _Log.Debug("Rename of project {0} to {1} succeeded.", originalName, updatedProjectName);
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            _Log.Error(
                                                                                                result.Exception,
                                                                                                "Rename of project {0} to {1} failed {2}.",
                                                                                                originalName,
                                                                                                updatedProjectName,
                                                                                                result.ErrorCode);
                                                                                        }

                                                                                        waitHandler.Set();
                                                                                    });

                // The using block disposes the wait handle only after WaitOne returns, so the
                // callback's Set never touches a disposed handle.
                waitHandler.WaitOne();
            }
        }

        /// <summary>
        /// Builds a view model for each selected document, flagged to show states and bound before
        /// being added, then opens the export dialog with them. Only the dictionary keys are used
        /// here; the state lists go to the dialog unchanged.
        /// </summary>
        public void ShowExportDialog(Project project, Dictionary<DocRef, IEnumerable<string>> selectedFiles, bool exportAll)
        {
            var allDocs = new List<ProjectFileViewModel>();
            selectedFiles.Keys.ForEach(doc =>
            {
                var docVM = new ProjectFileViewModel(project.GetFile(doc), project, this)
                {
                    IsShowStates = true
                };
                docVM.Bind();
                allDocs.Add(docVM);
            });

            ProjectHomeExport.ShowDialog(project, selectedFiles, exportAll, this, allDocs);
        }

        /// <summary>
        /// Announces the export with an item total, then queues the actual image export on the
        /// dispatcher. The outcome is only logged here; no callback reaches the caller.
        /// </summary>
        public void ExportAsImage(Project project, Dictionary<DocRef, IEnumerable<string>> states, bool includeAnnotations, string folder, string zipFileName)
        {
            _Log.Debug("Export images of designs ({0} states) started.", states.Count);

            // Counts one item per named state, or one for a document with no states. For {A: [s1,
            // s2], B: []} the total is 2 + 1 = 3, while the log line above reports 2, the number
            // of documents.
            int count = states.Sum(s => s.Value.Count() != 0 ? s.Value.Count() : 1);

            EventAggregator.GetEvent<ExportStartedEvent>().Publish(new ExportStartedEventArgs(project, count, folder));

            // Queued on the dispatcher, so the export starts after this method returns and after
            // ExportStartedEvent has been published.
            Deployment.Current.Dispatcher.BeginInvoke(() => 
                _exportServices.ExportAsImage(project, folder, states, zipFileName, includeAnnotations 
                , result =>
                {
                    if (result.Succeeded)
                    {
                        _Log.Debug("Export images of designs ({0} states) succeeded ({1}).", states.Count, result.Data.SucceededFiles.Count());
                    }
                    else
                    {
                        _Log.Error(result.Exception, "Export images of designs ({0} states) failed {1}.", states.Count, result.ErrorCode);
                    }
                }));
        }

        /// <summary>
        /// Runs as async void, so the caller cannot await completion. The started event uses a
        /// fixed total of 100 and PDF-specific message keys instead of the state count. An
        /// IOException is reported to the user and swallowed; any other exception is reported as
        /// progress, logged and rethrown.
        /// </summary>
        public async void ExportAsPdf(Project project, Dictionary<DocRef, IEnumerable<string>> states, bool includeAnnotations, string folder, string fileName)
        {
            int count = states.Sum(s => s.Value.Count() != 0 ? s.Value.Count() : 1);

            _Log.Debug("PDF Export of ({0} states) started.", count);

            var exportStartedArgs = new ExportStartedEventArgs(project, 100, folder, true, null);
            exportStartedArgs.FinishedMessageResourceKey = "ProjectHome_PDFExported";
            exportStartedArgs.ExportingMessageResourceKey = "ProjectHome_ExportingPDF";

            EventAggregator.GetEvent<ExportStartedEvent>().Publish(exportStartedArgs);

            try
            {
                var result = await _exportServices.ExportAsPdf(project, states, includeAnnotations, folder, fileName);
                _Log.Debug("PDF Export of ({0} states) succeeded ({1}).", count, result.SucceededFiles.Count());
            }
            catch (IOException e)
            {
                // The progress event carrying the error message is published at the full total of
                // 100 on both failure paths.
                EventAggregator.GetEvent<ExportProgressChangedEvent>().Publish(new ExportProgressEventArgs(project, 100, folder, e.Message));
                _Log.Error(e, "PDF Export images of designs ({0} states) failed {1}.", count, e.Message);
                this.NotificationServices.Show(NotificationType.Error, SR.Error_ExportFileInUse, res =>{});
            }
            catch (Exception e)
            {
                EventAggregator.GetEvent<ExportProgressChangedEvent>().Publish(new ExportProgressEventArgs(project, 100, folder, e.Message));
                _Log.Error(e, "PDF Export images of designs ({0} states) failed {1}.", count, e.Message);
                // Rethrowing from an async void method raises the exception on the captured
                // synchronization context rather than returning it to the caller.
                throw;
            }
        }

        /// <summary>
        /// Counts the documents before announcing the export and queues the export on the
        /// dispatcher. files is enumerated again inside the callback, so it should be a repeatable
        /// sequence.
        /// </summary>
        public void ExportFileAndAssets(Project project, IEnumerable<DocRef> files, string folder, string zipFileName)
        {
            _Log.Debug("Export File And Assets started.");

            int count = files.Count();

            EventAggregator.GetEvent<ExportStartedEvent>().Publish(new ExportStartedEventArgs(project, count, folder));

            Deployment.Current.Dispatcher.BeginInvoke(() => 
                _exportServices.ExportFileAndAssets(project, folder, files
                , result =>
                      {
                          if (result.Succeeded)
                          {
                              _Log.Debug("Export files and assets ({0}) succeeded ({1}).", files.Count(), result.Data.SucceededFiles.Count());
                          }
                          else
                          {
                              _Log.Error(result.Exception, "Export files and assets ({0}) failed {1}.", files.Count(), result.ErrorCode);
                          }
                      },
                zipFileName));
        }

        /// <summary>
        /// Runs a file only when its extension maps to a known document type whose services support
        /// a runner. The file is opened with KeepCurrent, and a failed open is ignored without
        /// logging or feedback.
        /// </summary>
        public void Run(File file)
        {
            DocumentType documentType;
            if (_documentTypeServices.GetDocumentType(file.Extension, out documentType))
            {
                var services = _documentTypeServices.GetDocumentServices(documentType);
                if (services.IsRunnerSupported)
                {
                    this._environmentServices.Open(file, RepositoryOptions.KeepCurrent, r =>
                    {
                        if (r.Succeeded)
                        {
                            var runner = services.CreateRunner(r.Data);
                            runner.Run();
                        }
                    });
                }
            }
        }

        /// <summary>
        /// nextAction runs whether or not the save succeeded and receives the file of the item that
        /// was active when the call began; nothing happens when no document is active.
        /// </summary>
        public void SaveAs(File updatedFile, Action<File> nextAction)
        {
            OpenItem item = _environmentServices.ActiveDocument;
            if(item != null)
            {
                _environmentServices.SaveCurrentAs(updatedFile, result =>
                {
                    if (nextAction != null)
                    {
                        nextAction(item.File);
                    }
                });
            }
        }

        public bool Activate(OpenItem item)
        {
            return Activate(item.File);
        }

        /// <summary>
        /// Returns the environment's answer on whether activation happened; the null second
        /// argument is passed through unchanged.
        /// </summary>
        public bool Activate(File file)
        {
            return _environmentServices.Activate(file, null);
        }

        public bool Deactivate(OpenItem openItem)
        {
            return _environmentServices.Deactivate(openItem);
        }

        /// <summary>
        /// Editor creation is delegated per document type; renderOwner is the element the editor
        /// renders into.
        /// </summary>
        public IDocumentEditor CreateEditor(OpenItem item, FrameworkElement renderOwner)
        {
            _Log.Debug("Creating Editor for {0}", item.File.FullName);
            return _documentTypeServices.CreateEditor(item, renderOwner);
        }

        /// <summary>
        /// Saves a snapshot of the current editor to the desktop folder, then publishes the folder
        /// and a bitmap built from the image bytes for the flash effect. The false argument lets
        /// the snapshot run even during an interactive operation.
        /// </summary>
        public void TakeSnapshot()
        {
            _Log.Debug("Taking snapshot on current editor");
            ExecuteOnCurrentEditor(e => e.TakeSnapshot(AppConfig.DesktopFolder, (folder, imageBytes) =>
                                                                         {
                                                                             EventAggregator.GetEvent<Infragistics.Prototypes.Services.Events.TakeSnapshotEvent>().Publish(folder);

                                                                             var bitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                                                                             // The bitmap is decoded from the bytes in memory, so
                                                                             // FlashLightEvent subscribers get an image without
                                                                             // reading the saved file.
                                                                             bitmapImage.SetSource(new MemoryStream(imageBytes));
                                                                             EventAggregator.GetEvent<FlashLightEvent>().Publish(bitmapImage);
                                                                         }), false);
        }

        /// <summary>
        /// Each editor command below is logged and then forwarded through ExecuteOnCurrentEditor,
        /// which does nothing when there is no active IDocumentEditor or while an interactive
        /// operation is running.
        /// </summary>
        public void Undo()
        {
            _Log.Debug("Undo on current editor");
            ExecuteOnCurrentEditor(e => e.Undo());
        }

        public void Redo()
        {
            _Log.Debug("Redo on current editor");
            ExecuteOnCurrentEditor(e => e.Redo());
        }

        public void Cut()
        {
            _Log.Debug("Cut on current editor");
            ExecuteOnCurrentEditor(e => e.Cut());
        }

        public void Copy()
        {
            _Log.Debug("Copy on current editor");
            ExecuteOnCurrentEditor(e => e.Copy());
        }

        public void Paste()
        {
            _Log.Debug("Paste on current editor");
            ExecuteOnCurrentEditor(e => e.Paste());
        }

        public void SelectAll()
        {
            _Log.Debug("SelectAll on current editor");
            ExecuteOnCurrentEditor(e => e.SelectAll());
        }

        /// <summary>
        /// This parameterless overload duplicates the selection inside the editor, unlike
        /// Duplicate(File), which copies a whole file.
        /// </summary>
        public void Duplicate()
        {
            _Log.Debug("Duplicate on current editor");
            ExecuteOnCurrentEditor(e => e.Duplicate());
        }

        public void BringToFront()
        {
            _Log.Debug("BringToFront on current editor");
            ExecuteOnCurrentEditor(e => e.BringToFront());
        }

        public void BringForward()
        {
            _Log.Debug("BringForward on current editor");
            ExecuteOnCurrentEditor(e => e.BringForward());
        }

        public void SendToBack()
        {
            _Log.Debug("SendToBack on current editor");
            ExecuteOnCurrentEditor(e => e.SendToBack());
        }

        public void SendBackward()
        {
            _Log.Debug("SendBackward on current editor");
            ExecuteOnCurrentEditor(e => e.SendBackward());
        }

        public void Delete()
        {
            _Log.Debug("Delete on current editor");
            ExecuteOnCurrentEditor(e => e.Delete());
        }

        /// <summary>
        /// Builds the path as samples folder, separator, id, separator, id plus ".proj"; for id
        /// "crm" that is the samples folder followed by "crm", separator and "crm.proj". When
        /// FixFileInfo yields null nothing is opened, and the callback runs only after a successful
        /// open and activate.
        /// </summary>
        public void OpenExample(string sampleId, Action callback = null)
        {
            FileInfo sampleFile = (AppConfig.SamplesPath + FileExtensions.Separator + sampleId + FileExtensions.Separator + sampleId + ".proj").FixFileInfo();
            if (sampleFile != null)
            {
                var file = File.Create(sampleFile);
                OpenAndActivate(file, x => { if (x.Succeeded && callback != null) { callback(); } });
            }
        }

        /// <summary>
        /// EnsureSampleExists runs first so the sample's project file is in place before
        /// OpenExample builds its path.
        /// </summary>
        public void OpenExampleAndDeployIfNeeded(string sampleId)
        {
            this._sampleGenerator.EnsureSampleExists(sampleId);
            this.OpenExample(sampleId, null);
        }

        public void RunExampleAndDeployIfNeeded(string sampleId)
        {
            this._sampleGenerator.EnsureSampleExists(sampleId);
            // After a successful open the prototype is run from the start through
            // RunPrototypeEvent rather than the active editor, because tryToUseActiveDocument is
            // false.
            this.OpenExample(sampleId, () => this.Run(true, false));
        }

        /// <summary>
        /// False with no active document; a new, never-saved document counts as savable even
        /// without modifications.
        /// </summary>
        public bool CanSave()
        {
            return ActiveDocument != null && (ActiveDocument.IsModified || ActiveDocument.IsNew);
        }

        /// <summary>
        /// When asked to, and when the active document's editor is an IDocumentEditor, the editor
        /// runs the prototype itself. In every other case RunPrototypeEvent is published with a
        /// null payload for a subscriber to handle.
        /// </summary>
        public void Run(bool fromStart, bool tryToUseActiveDocument)
        {
            if (this.IsInteractiveOperationInProgress)
                return;

            if (tryToUseActiveDocument && _environmentServices.ActiveDocument != null)
            {
                _Log.Debug("Run prototype started.");
                var editor = _environmentServices.ActiveDocument.DocumentEditor as IDocumentEditor;
                if (editor != null)
                {
                    editor.Run(fromStart);
                    return;
                }
            }

            this.EventAggregator.GetEvent<RunPrototypeEvent>().Publish(null);
        }

        /// <summary>
        /// Returns the environment's integer result unchanged.
        /// </summary>
        public int RestoreEnvironment()
        {
            _Log.Debug("Restore environment started.");
            return _environmentServices.RestoreEnvironment();
        }

        public void MarkAllRecentlyAsClosed()
        {
            _Log.Debug("Mark all recently as closed started.");
            _environmentServices.MarkAllRecentlyAsClosed();
        }

        /// <summary>
        /// Places an image at the given coordinates in the active editor; silently ignored when
        /// there is no active document or its editor is not an IDocumentEditor. Unlike most editor
        /// commands, it does not check for an interactive operation.
        /// </summary>
        public void DropImage(double locationX, double locationY, string imagePath, bool multiples)
        {
            if (this.ActiveDocument == null)
                return;

            IDocumentEditor documentEditor = this.ActiveDocument.DocumentEditor as IDocumentEditor;

            if (documentEditor == null)
                return;

            documentEditor.AddImage(locationX, locationY, imagePath, multiples);
        }

        public void SelectNone()
        {
            _Log.Debug("SelectNone on current editor");
            ExecuteOnCurrentEditor(e => e.SelectNone());
        }

        public void Share(Dictionary<View, File> selectedViews, Project project, Action<string> progressUpdate, Action<string, bool> endCallback, string password, DocRef startPoint, ShareOptions options)
        {
            _sharingServices.Share(selectedViews, project, progressUpdate, endCallback, password, startPoint, options);
        }

        /// <summary>
        /// A client is created for the target folder and project name and handed to the sharing
        /// service together with the same folder and options.
        /// </summary>
        public void ShareOnOwnServer(Dictionary<View, File> selectedViews, Project project, Action<string> progressUpdate, Action<string, bool> endCallback, DocRef startPoint, string folder, ShareOptions options)
        {
            var client = _localShareClientFactory(folder, project.Name, options);
            
            _sharingServices.OwnServerShare(selectedViews, project, progressUpdate, endCallback, startPoint, folder, client, options);
        }

        /// <summary>
        /// Uses a freshly built client with the same inputs as ShareOnOwnServer to list the files a
        /// share would write, without sharing anything.
        /// </summary>
        public IEnumerable<string> GetShareOnOwnServerOutputFiles(string folder, Project project, ShareOptions options)
        {
            var client = _localShareClientFactory(folder, project.Name, options);
            return client.GetOutputFilesList();
        }

        /// <summary>
        /// Checks whether any of the relative file paths already exist under folder. If none do,
        /// callback runs at once. Otherwise the user is asked to confirm, either with the default
        /// yes/cancel prompt, where callback runs only on yes, or through showDialogAction. When
        /// getOverwrittenFiles is true the scan continues past the first hit and collects every
        /// clashing path for that dialog.
        /// </summary>
        public void ConfirmFilesOverwritten(string folder, IEnumerable<string> files, Action callback, Action<Action, List<string>> showDialogAction = null, bool getOverwrittenFiles = false)
        {
            // Sorting tends to place paths from the same directory next to each other, so the
            // cached directory listing below is reused rather than reread for every file.
            List<string> filesToShare = files.OrderBy(s => s).ToList();
            bool overwriteWarningExists = false;
            List<string> overwrittenFiles = new List<string>();
            string currentPath = string.Empty;
            List<FileInfo> currentListOfFiles = null;
            foreach (var file in filesToShare)
            {
                var fileName = file;
                // The directory part of a relative path is appended to folder; a path with no
                // separator, or whose only separator is at index 0, is checked in folder itself.
                string path = folder + (file.LastIndexOf(FileExtensions.Separator, StringComparison.OrdinalIgnoreCase) > 0 ? file.Substring(0, file.LastIndexOf(FileExtensions.Separator, StringComparison.OrdinalIgnoreCase)) : string.Empty);
                if (path != currentPath)
                {
                    // The listing is refreshed only when the directory changes; for a missing
                    // directory it is null, which the Directory.Exists check below guards against.
                    currentListOfFiles = Directory.Exists(path) ? new DirectoryInfo(path).EnumerateFilesSafe().ToList() : null;
                    currentPath = path;
                }
                // A leading separator is added so the match covers a whole file name: "x.html"
                // becomes separator + "x.html" and so does not match an existing "ax.html".
                if (!fileName.StartsWith(FileExtensions.Separator))
                {
                    fileName = FileExtensions.Separator + fileName;
                }

                // The comparison upper-cases both sides with the invariant culture, so it ignores
                // case.
                if (Directory.Exists(currentPath) && currentListOfFiles.Any(f => f.FullName.ToUpper(CultureInfo.InvariantCulture).EndsWith(fileName.ToUpper(CultureInfo.InvariantCulture))))
                {
                    overwriteWarningExists = true;
                    if (!getOverwrittenFiles)
                    {
                        // Without the list request, one clash is enough to ask the user, so the
                        // scan stops early.
                        break;
                    }
                    overwrittenFiles.Add(file);
                }
            }
            if (overwriteWarningExists)
            {
                if (showDialogAction == null)
                {
                    NotificationServices.ConfirmCancel(SR.FilesOverwrittenQuestion, result =>
                    {
                        if (result.IsYes)
                        {
                            callback();
                        }

                    }, false);
                }
                else
                {
                    // The custom dialog receives the callback and the clashing paths, or null when
                    // they were not collected.
                    showDialogAction(callback, getOverwrittenFiles ? overwrittenFiles : null);
                }
            }
            else
            {
                callback();
            }

        }

        /// <summary>
        /// Shows one error dialog summarising every failed open among the results; it does nothing
        /// when all succeeded. A single corrupted-project failure gets the project dialog instead,
        /// and a single migration-required failure is left alone. With two or more failures every
        /// one is listed, even those of these two kinds.
        /// </summary>
        public void HandleOpenError(params AsyncResult<DataObject, File>[] results)
        {
            AsyncResult<DataObject, File>[] failedResults = results.Where(r => !r.Succeeded).ToArray();

            if (failedResults.Length == 0)
            {
                return;
            }

            string title;
            string description;

            if (failedResults.Length == 1)
            {
                var result = failedResults.First();
                if (result.Is(ServiceError.ProjectFileIsCorrupted))
                {
                    HandleOpenProjectError(failedResults.First().State);
                    return;
                }
                if (result.Is(ServiceError.ProjectVersionMigrationRequired))
                {
                    return;
                }
                
                title = SR.ServiceError_ErrorOpeningDocument;
                description = SR.ServiceError_ErrorOpeningDocumentShortTitle;
            }
            else
            {
                title = SR.ServiceError_ErrorOpeningDocuments;
                description = SR.ServiceError_ErrorOpeningDocumentsShortTitle;
            }

            // Each failure contributes one line naming its file. Migration failures and
            // unclassified load failures also turn on the report button; missing documents and
            // unsupported versions do not.
            StringBuilder details = new StringBuilder();
            bool showReport = false;
            foreach (AsyncResult<DataObject, File> result in failedResults)
            {
                if (result.Is(ServiceError.DocumentDoesNotExist))
                {
                    details.AppendLine(SR.ServiceError_DocumentDoesNotExist(result.State.FullName));

                }
                else if (result.Is(ServiceError.DocumentVersionNotSupported))
                {
                    details.AppendLine(SR.ServiceError_DocumentRequiresVersionUpdate(result.State.FullName));
                }
                else if (result.Is(ServiceError.DocumentMigrationFailed))
                {
                    details.AppendLine(SR.ServiceError_DocumentMigrationFailed(result.State.FullName));
                    showReport = true;
                }
                else
                {
                    details.AppendLine(SR.ServiceError_DocumentLoadFailed(result.State.FullName));
                    showReport = true;
                }
            }

            // When no report is offered, ErrorAction.None and an empty label are passed; otherwise
            // a null action and the submit-report label are passed. The report handler ignores its
            // data.
            this._notificationServices.ErrorModal(
                ServiceError.None,
                ErrorSeverity.Error,
                ErrorIcon.Error,

                title,
                description,
                details.ToString(),
                null,
                null,

                showReport ? null : ErrorAction.None,
                showReport ? SR.ServiceError_SubmitTheDocumentReport : string.Empty,
                data => { },

                SR.ErrorDialog_Ok,
                null,
                null,

                null,
                null);
        }

        /// <summary>
        /// Shows a fixed English dialog naming the project file's full path, with a report button
        /// whose handler ignores its data.
        /// </summary>
        private void HandleOpenProjectError(File projectFile)
        {
            this._notificationServices.ErrorModal(
                ServiceError.None,
                ErrorSeverity.Error,
                ErrorIcon.Error,

                "Unable to open the Project",
                "Sorry! We are having difficulty opening the following project: \n" + projectFile.FullName,
                "You can restart Indigo and try again. If that does not solve the problem, please submit the project to our support team for review by clicking the button below. Remember to attach a zipped version of your project folder when you report the problem!",
                null,
                null,

                ErrorAction.None,
                "Report the problem",
                data => { },

                SR.ErrorDialog_Ok,
                null,
                null,

                null,
                null);
        }

        /// <summary>
        /// Runs action on the active document's editor only when one exists and implements
        /// IDocumentEditor. By default it also skips the action while an interactive operation is
        /// in progress; passing false runs it regardless.
        /// </summary>
        private void ExecuteOnCurrentEditor(Action<IDocumentEditor> action, bool checkIfOperationInProgress = true)
        {
            if (_environmentServices.ActiveDocument != null)
            {
                IDocumentEditor editor = _environmentServices.ActiveDocument.DocumentEditor as IDocumentEditor;
                if (editor != null)
                {
                    if (checkIfOperationInProgress)
                    {
                       if (!editor.InteractiveOperationInProgress)
                       {
                           action(editor);
                       }
                    }
                    else
                    {
                        action(editor);
                    }
                }
            }
        }

        /// <summary>
        /// The message includes the document type's new-file prefix together with the item's name,
        /// so the document type must be registered with the document-type services.
        /// </summary>
        private void ShowUnableToSaveWarningMessage(OpenItem item)
        {
            string fileExtension =
                this._documentTypeServices.GetDocumentServices(item.DocumentType).FileExtension.NewFilePrefix;

            this._notificationServices.WarningPopup(SR.Error_UnableToSaveSingle(fileExtension, item.Name));
        }

        private void ShowUnableToSaveWarningMessage(Project project)
        {
            this._notificationServices.WarningPopup(SR.Error_UnableToSaveMultiple(project.Name));
        }

        /// <summary>
        /// Used when the failure cannot be tied to one document or project, as in CloseSession and
        /// CloseAllProjects.
        /// </summary>
        private void ShowUnableToSaveWarningMessage()
        {
            this._notificationServices.WarningPopup(SR.Error_UnableToSaveMultipleGeneric);
        }

        /// <summary>
        /// One static logger is shared by every ShellServices instance and is used by the static
        /// initialisation as well as the instance methods.
        /// </summary>
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ShellServices));
    }
}
