/*
 * Acts as the shell's front end over the environment, document-type, export, thumbnail, sharing
 * and library services. Most members pass the call to an injected service and add debug or error
 * logging, a warning popup on failure, or an event on the aggregator. Commands that change state
 * first check IsInteractiveOperationInProgress, so they do nothing while the active editor is in
 * the middle of an operation. Opening is routed by extension to import, project open, reuse of an
 * already open document, or a fresh open, and the results are gathered so HandleOpenError can turn
 * them into a single modal. Saving, closing and renaming hand a callback to the environment and
 * react when it reports back. The only mutable state kept here is a cache of pasted images keyed
 * by checksum and project.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Extensions.Native.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Shares;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Errors;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.Exceptions;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Services.Share;
using Infragistics.Prototypes.Services.Share.LegacyVersion;
using Infragistics.Prototypes.Services.ScreenpartLibraries;
using Infragistics.Prototypes.Shell.Controls;
using Infragistics.Prototypes.Shell.ProjectHome;
using Infragistics.UX.Logging;
using File = Infragistics.Prototypes.Model.Files.File;
using AsyncCallback = Infragistics.Prototypes.Services.AsyncCallback;

#endregion

namespace Infragistics.Prototypes.Shell.Services {
	/// <summary>
	/// Implements the shell, sharing and sub-folder-picker contracts on one object, so the
	/// ProjectSubFolderPicker returned by CreateFor is handed this same instance as its service
	/// source.
	/// </summary>
	public class ShellServices : IShellServices, ISharingServices, IProjectSubFolderPickerCreator {
		#region Fields

		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ShellServices));

		private readonly INotificationServices _notificationServices;
		private readonly IEnvironmentServices _environmentServices;
		private readonly IDocumentTypeServices _documentTypeServices;
		private readonly ExportServices _exportServices;
		private readonly IThumbnailServices _thumbnailServices;
		private readonly IFormatServices _formatServices;
		private readonly ISharingServices _sharingServices;
		private readonly SamplesGenerator _sampleGenerator;
		private readonly ShareHistoryServices _shareHistoryServices;
		/// <summary>
		/// Images already pasted, each recorded with its checksum, owning project and the file the
		/// paste produced inside that project. PasteImage uses it to reuse that file instead of
		/// adding a new copy. An entry is removed only when its file has disappeared from disk.
		/// </summary>
		private readonly Collection<ShellPastedItem> _cachedPastedItems;
		private readonly ILegacySharingServices _legacySharingServices;
		private readonly IScreenpartLibraryServices _libraryServices;
		private IFolderPickerDialog _folderPicker;

		#endregion

		/// <summary>
		/// Stores the collaborators and subscribes the four validation events to warning popups.
		/// The subscriptions last as long as the aggregator keeps them, and they are made before
		/// any command can publish those events.
		/// </summary>
		public ShellServices(
			INotificationServices notificationServices,
			IEnvironmentServices environmentServices,
			IDocumentTypeServices documentTypeServices,
			ExportServices exportServices,
			IThumbnailServices thumbnailServices,
			IEventAggregator eventAggregator,
			IFormatServices formatServices,
			IFolderPickerDialog folderPicker,
			ISharingServices sharingServices,
			SamplesGenerator sampleGenerator,
			ShareHistoryServices shareHistoryServices,
			ILegacySharingServices legacySharingServices,
			IScreenpartLibraryServices libraryServices
		) {
			_sampleGenerator = sampleGenerator;

			this._notificationServices = notificationServices;
			this._environmentServices = environmentServices;
			this._documentTypeServices = documentTypeServices;
			this._exportServices = exportServices;
			this._thumbnailServices = thumbnailServices;
			this._sharingServices = sharingServices;
			this._formatServices = formatServices;
			this._shareHistoryServices = shareHistoryServices;
			_cachedPastedItems = new Collection<ShellPastedItem>();
			_folderPicker = folderPicker;
			_legacySharingServices = legacySharingServices;
			_libraryServices = libraryServices;

			// Must be assigned before the subscriptions below, because they reach the aggregator
			// through this property.
			EventAggregator = eventAggregator;

			EventAggregator.GetEvent<InvalidFileNameEvent>()
				.Subscribe(this.OnInvalidFileName);
			EventAggregator.GetEvent<InvalidPathNameEndsWithDotEvent>()
				.Subscribe(this.OnInvalidPathNameEndsWithDot);
			EventAggregator.GetEvent<InvalidImageEvent>()
				.Subscribe(this.OnInvalidImage);
			EventAggregator.GetEvent<FolderNoLongerExistsEvent>()
				.Subscribe(this.OnFolderNoLongerExistsEvent);
		}

		#region Properties

		public ILegacySharingServices LegacySharingServices {
			get { return _legacySharingServices; }
		}

		public IDocumentTypeServices DocumentTypeServices {
			get { return _documentTypeServices; }
		}

		public IEventAggregator EventAggregator { get; private set; }

		public INotificationServices NotificationServices {
			get { return _notificationServices; }
		}

		public IEnvironmentServices EnvironmentServices {
			get { return this._environmentServices; }
		}

		/// <summary>
		/// Returns null when no environment service was supplied. The other forwarding properties
		/// read the field without this check.
		/// </summary>
		public Project ActiveProject {
			get {
				if (this._environmentServices == null) {
					return null;
				}

				return this._environmentServices.ActiveProject;
			}
		}

		public OpenItem ActiveDocument {
			get { return this._environmentServices.ActiveDocument; }
		}

		/// <summary>
		/// True only when there is an active document, its editor is an IDocumentEditor, and that
		/// editor reports an operation in progress. A missing document or an editor of another type
		/// gives false. Most commands below return early while this is true.
		/// </summary>
		public bool IsInteractiveOperationInProgress {
			get {
				if (this._environmentServices.ActiveDocument != null) {
					var editor = this._environmentServices.ActiveDocument.DocumentEditor as IDocumentEditor;
					if (editor != null && editor.InteractiveOperationInProgress) {
						return true;
					}
				}

				return false;
			}
		}

		public bool IsEnvironmentUnstable {
			get { return this._environmentServices.IsEnvironmentUnstable; }
		}

		/// <summary>
		/// Null when nothing is active or the active document's editor is not an IDocumentEditor,
		/// so callers must check before use.
		/// </summary>
		public IDocumentEditor ActiveDocumentEditor {
			get {
				IDocumentEditor currentEditor = null;
				if (this.EnvironmentServices.ActiveDocument != null) {
					currentEditor = this.EnvironmentServices.ActiveDocument.DocumentEditor as IDocumentEditor;
				}

				return currentEditor;
			}
		}

		public IFolderPickerDialog FolderPicker {
			get { return _folderPicker; }
		}

		public string SignInUsername {
			get { return _sharingServices.SignInUsername; }
		}

		public string Username {
			get { return _sharingServices.Username; }
		}

		public bool IsSignedIn {
			get { return _sharingServices.IsSignedIn; }
		}

		#endregion

		#region Public methods

		/// <summary>
		/// Gives the picker this instance so it can reach the shell's services for the given
		/// project.
		/// </summary>
		public IProjectSubFolderPicker CreateFor(Project project) {
			return new ProjectSubFolderPicker(project, this);
		}

		public void BrowseCommunity() {
			DownloadFromCommunity.ShowDialog(_sharingServices, _environmentServices);
		}

		/// <summary>
		/// Handler for the validation events subscribed in the constructor: shows a fixed warning
		/// and ignores its argument. OpenAndActivate publishes this event, and the dot-ending path
		/// event, when a picked path fails validation.
		/// </summary>
		public void OnInvalidFileName(EventArgs obj) {
			this.NotificationServices.WarningPopup(SR.Error_FileNameNotSupported);
		}

		public void OnInvalidPathNameEndsWithDot(EventArgs obj) {
			this.NotificationServices.WarningPopup(SR.Error_PathNameEndsWithDot);
		}

		public void OnInvalidImage(EventArgs obj) {
			this.NotificationServices.WarningPopup(SR.Error_InvalidImageSelected);
		}

		/// <summary>
		/// Shows the same warning for every folder, without using the event arguments.
		/// </summary>
		public void OnFolderNoLongerExistsEvent(FolderNoLongerExistsEventArgs eventArgs) {
			this.NotificationServices.WarningPopup(SR.Error_FolderNoLongerExists);
		}

		/// <summary>
		/// Thumbnail calls go straight to the thumbnail service, which decides what to render and
		/// cache.
		/// </summary>
		public ImageSource GetThumbnail(DocRef reference, ThumbnailRenderOptions viewThumbnailRenderOptions) {
			return _thumbnailServices.GetThumbnail(reference, viewThumbnailRenderOptions);
		}

		public void ClearThumbnails(DocRef contentReference) {
			_thumbnailServices.ClearThumbnails(contentReference);
		}

		public IEnumerable<Project> GetActiveProjects() {
			return this._environmentServices.OpenProjects;
		}

		public DateTime GetLocalModificationTime(File file) {
			return _environmentServices.GetLocalModificationTime(file);
		}

		public FileExtension GetFileExtension(DocumentType documentType)
		{
			return _environmentServices.GetFileExtension(documentType);
		}

		public Project GetParentProject(Folder folder) {
			return this._environmentServices.GetParentProject(folder);
		}

		/// <summary>
		/// Wraps the path as a File and asks the library service to include it in the global lookup
		/// location. A non-null result counts as success and shows a dialog naming the library and
		/// that location; any other result shows a warning with the same two names. The location is
		/// cast to File to read its full name, so it must be a File at run time.
		/// </summary>
		public void ImportLibrary(string fullFileName) {
			var screenpart = File.Create(fullFileName);
			var databaseLocation = _libraryServices.GetGlobalLookupLocation();
			
			if (_libraryServices.InlcudeInGlobalLookupLocation(screenpart) != null) {
				LibraryImported.ShowDialog(screenpart.Name, ((File)databaseLocation).FullName);
			} else {
				NotificationServices.WarningPopup(
					Documents.Views.SR.Error_UnableToOpenOrCopyLibraryFile(screenpart.Name, ((File)databaseLocation).FullName));
			}
		}

		#region Global handlers

		/// <summary>
		/// Opens the user root asynchronously. On success it sets the logging support key from the
		/// installation id and publishes ProfileInitializedEvent with the root's profile. The
		/// caller's callback receives the result after this, on success and on failure alike.
		/// </summary>
		public void StartSession(AsyncCallback callback) {
			_Log.Debug("Session initialization started.");

			this._environmentServices.OpenUserRoot(string.Empty, (result) => {
				var succeeded = result.Succeeded;
				if (succeeded) {
					_Log.Debug("Session initialization succeeded.");
					var root = result.Data;

					var installationId = root.InstallationId;
					// Set before ProfileInitializedEvent is published, so the key is already in
					// place when the subscribers run.
					LogBase.SupportKey = installationId.ToString();

					this.EventAggregator
						.GetEvent<ProfileInitializedEvent>()
						.Publish(new ProfileInitializedEventArgs(root.Profile));
				} else {
					_Log.Error(result.Exception, "Session initialization failed {0}.", result.ErrorCode);
				}

				callback(result);
			});
		}

		/// <summary>
		/// With unsaved changes, asks the environment to close, which can end in failure,
		/// cancellation or success. It shuts down only when the close succeeded and was not
		/// canceled. On failure it warns and logs. If there are no unsaved changes, or either
		/// service is missing, it reports Saved at once and skips the environment shutdown. In the
		/// first path the callback always receives the close result.
		/// </summary>
		public void CloseSession(AsyncCallback<SaveResult> callback) {
			_Log.Info("Indigo is about to close");
			
			_Log.Debug("Close session started");

			if (this._environmentServices != null && this._notificationServices != null &&
				this._environmentServices.HasUnsavedChanges) {
				_environmentServices.CloseEnvironment(
					(result) => {
						if (result.Succeeded == false)
						{
							this.ShowUnableToSaveWarningMessage();

							_Log.Error(result.Exception, "Close session failed {0}.", result.ErrorCode);
						}
						else
						{ 
							if (result.Succeeded) {
								if (result.Data.IsCanceled == false) {
									// The shutdown outcome is ignored; the caller's callback still
									// gets the close result just below.
									_environmentServices.Shutdown(x => {});
								} else {
									_Log.Debug("Close session canceled.");
								}
							}
						}

						callback(result);
					});
			} else {
				callback.Ok(SaveResult.Saved);
				_Log.Debug("Close session succeeded.");
			}
		}

		#endregion

		#region File handling 

		/// <summary>
		/// Lets the user pick files and opens each one with activation. It passes results.Add as
		/// every open's callback, and afterwards HandleOpenError shows all the failures in one
		/// modal. It does nothing while an interactive operation is running.
		/// </summary>
		public void OpenAndActivate() {
			if (this.IsInteractiveOperationInProgress) {
				return;
			}

			IEnumerable<FileInfo> files = null;

			//If win based device, us Open File directly, otherwise use OS File Handlers
			if (EnvironmentHelper.IsWin) {
				// Multiselect lets several documents open in one command. A canceled dialog ends
				// the command quietly, without a popup.
				var openDialog = new OpenFileDialog {
					Filter = this._documentTypeServices.FileFilter,
					Multiselect = true,
				};

				_Log.Debug("Browse for files started.");

				if (openDialog.ShowDialog() == true) {
					files = openDialog.Files;
				} else {
					_Log.Debug("Browse for files canceled.");
					return;
				}
			}
			else //Mac, iPad, other
			{
				// The allow-list for the native picker is the document extensions plus the project
				// extension. ToList makes a new list, so adding to it leaves the service's
				// sequence unchanged.
				var allowedExtenstions = _documentTypeServices.DocumentExtensions.ToList();
				allowedExtenstions.Add(Project.FileExtension);
				
				var pickedFilesResult = NativeExtensions.PickFiles(allowedExtenstions.ToArray(), true);
				// If nothing was picked, the command ends without any message.
				if (pickedFilesResult.Any() == false)
					return;

				//Validate files
				foreach (var filePath in pickedFilesResult)
				{
					// A single bad path stops the whole batch. The first path with a sub-folder
					// ending in a dot, or one that is not a valid absolute path, publishes the
					// matching event, whose constructor-subscribed handler warns, and nothing is
					// opened.
					var absolutePath = FileExtensions.GetAbsolutePath(filePath);

					if (absolutePath.PathContainsSubFolderEndingWithDot(false))
					{
						this.EventAggregator.GetEvent<InvalidPathNameEndsWithDotEvent>()
							.Publish(null);
						return;
					}

					if (!absolutePath.IsValidAbsolutePath())
					{
						this.EventAggregator.GetEvent<InvalidFileNameEvent>()
							.Publish(null);
						return;
					}
				}

				// A deferred query: it skips empty entries and builds a new FileInfo for each path
				// every time it is enumerated. That happens twice below, once in Any and once in
				// the foreach.
				files = from x in pickedFilesResult where !string.IsNullOrEmpty(x) select new FileInfo(x);
			}

			if (files == null || !files.Any()) {
				return;
			}

			// Each open adds its result here through the callback, and HandleOpenError reads
			// whatever the list holds once the loop has finished.
			var results = new List<AsyncResult<DataObject, File>>();

			foreach (var fullFileName in files) {
				// A FileInfo with no Directory, which is the case for a root path, is skipped and
				// adds no result.
				if (fullFileName.Directory != null) {
					OpenAndActivate(File.Create(fullFileName.FullName), results.Add);
				}
			}

			HandleOpenError(results.ToArray());
		}

		/// <summary>
		/// Opens without activating. The private overload then reuses an open copy, or opens a
		/// document that is not yet open with Detached options.
		/// </summary>
		public void Open(File file, AsyncCallback<DataObject, File> callback) {
			Open(file, null, false, callback);
		}

		public void OpenAndActivate(File file, AsyncCallback<DataObject, File> callback) {
			OpenAndActivate(file, null, callback);
		}

		/// <summary>
		/// Records a page-view analytics event only for screens, screen parts and storyboards;
		/// other kinds send none. It then opens with activation and passes parameter on to the
		/// environment.
		/// </summary>
		public void OpenAndActivate(File file, string parameter, AsyncCallback<DataObject, File> callback) {
			// track page view
			if (file.IsScreen)	{
				AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AOpenScreen);
			} else if (file.IsScreenPart) {
				AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AOpenScreenPart);
			} else if (file.IsStoryboard) {
				AnalyticsTracker.Track(AnalyticsTracker.CShell, AnalyticsTracker.AOpenStoryboard);
			}

			Open(file, parameter, true, callback);
		}

		/// <summary>
		/// Goes straight to the environment with the caller's options, so it skips the extension
		/// routing, the reuse of open documents and the error logging of the private Open.
		/// </summary>
		public void Open(File file, RepositoryOptions options, AsyncCallback<DataObject> callback) {
			this._environmentServices.Open(file, options, callback);
		}

		#endregion

		#region Save 

		public void SaveActiveProject(Action<File> nextAction) {
			SaveProject(ActiveProject, nextAction);
		}

		/// <summary>
		/// The name is captured first so that every log line refers to it even if the project
		/// changes during the save. On failure it warns with the project name, logs, and returns
		/// without calling nextAction. On success it gives nextAction the project file when one was
		/// supplied.
		/// </summary>
		public void SaveProject(Project project, Action<File> nextAction = null) {
			var originalName = project.Name;
			_Log.Debug("Save on project {0} started.", originalName);

			_environmentServices.SaveProject(project,
				(result) => {
					if (result.Succeeded == false) {
						this.ShowUnableToSaveWarningMessage(project);
						_Log.Error(result.Exception, "Save on project {0} failed {1}.", originalName, result.ErrorCode);
						return;
					}

					if (nextAction != null) {
						nextAction(project.ProjectFile);
						_Log.Debug("Save on project {0} succeeded.", originalName);
						return;
					}

					_Log.Debug("Save on project {0} succeeded.", originalName);
				});
		}

		/// <summary>
		/// Same flow as SaveProject, but for one open item. The failure warning includes the
		/// document type's new-file prefix and the item name, and nextAction receives the item's
		/// file only after a successful save.
		/// </summary>
		public void SaveDocument(OpenItem item, Action<File> nextAction) {
			var originalName = item.File.FullName;
			_Log.Debug("Save on design {0} started.", originalName);

			_environmentServices.Save(item,
				(result) => {
					if (result.Succeeded == false) {
						this.ShowUnableToSaveWarningMessage(item);
						_Log.Error(result.Exception, "Save on design {0} failed {1}.", originalName, result.ErrorCode);
						return;
					}

					if (nextAction != null) {
						nextAction(item.File);
						_Log.Debug("Save on design {0} succeeded.", originalName);
						return;
					}

					_Log.Debug("Save on design {0} succeeded.", originalName);
				});
		}

		/// <summary>
		/// Saves the active document through SaveCurrent. If no document is active, it saves the
		/// active project instead, or does nothing when there is none. It is skipped entirely
		/// during an interactive operation. nextAction receives the item's file only after a
		/// successful save.
		/// </summary>
		public void Save(Action<File> nextAction) {
			if (this.IsInteractiveOperationInProgress) {
				return;
			}

			var item = this.ActiveDocument;
			if (item == null) {
				if (this.ActiveProject != null) {
					this.SaveActiveProject(nextAction);
				}

				return;
			}

			var originalName = item.File.FullName;
			_Log.Debug("Save on design {0} started.", originalName);

			this._environmentServices.SaveCurrent(
				(result) => {
					if (result.Succeeded == false) {
						this.ShowUnableToSaveWarningMessage(item);
						_Log.Error(result.Exception, "Save on design {0} failed {1}.", originalName, result.ErrorCode);
						return;
					}

					if (nextAction != null) {
						nextAction(item.File);
					}

					_Log.Debug("Save on design {0} succeeded.", originalName);
				});
		}

		/// <summary>
		/// Publishes BeforeSaveAsEvent, then SaveCurrentAs. The callback publishes AfterSaveAsEvent
		/// with the result data on success and on failure, so every Before event is followed by an
		/// After event. Nothing happens when no document is active.
		/// </summary>
		public void SaveAs(Action<File> nextAction) {
			if (this.ActiveDocument == null) {
				return;
			}

			var originalItem = this.ActiveDocument.File.FullName;
			_Log.Debug("Save as on design {0} started.", originalItem);

			this.EventAggregator
				.GetEvent<BeforeSaveAsEvent>()
				.Publish(EventArgs.Empty);

			this.EnvironmentServices.SaveCurrentAs(
				(result) => {
					if (result.Succeeded == false) {
						// ActiveDocument is read again when the callback runs, so the warning
						// names whatever document is active at that moment.
						this.ShowUnableToSaveWarningMessage(ActiveDocument);
						_Log.Error(result.Exception, "Save as on design {0} failed {1}.", originalItem, result.ErrorCode);
					} else {
						_Log.Debug("Save as on design {0} succeeded.", originalItem);
					}

					this.EventAggregator
						.GetEvent<AfterSaveAsEvent>()
						.Publish(new SaveResultEventArgs(result.Data));
				});
		}

		/// <summary>
		/// Saves the given item under a new name. Unlike the parameterless variant,
		/// AfterSaveAsEvent is published only when the save succeeded, so a failure leaves
		/// BeforeSaveAsEvent without its After event.
		/// </summary>
		public void SaveAs(OpenItem item) {
			var originalItem = item.File.FullName;
			_Log.Debug("Save as on design {0} started.", originalItem);

			this.EventAggregator
				.GetEvent<BeforeSaveAsEvent>()
				.Publish(EventArgs.Empty);

			this.EnvironmentServices.SaveAs(item,
				(result) => {
					if (result.Succeeded) {
						this.EventAggregator
							.GetEvent<AfterSaveAsEvent>()
							.Publish(new SaveResultEventArgs(result.Data));
						_Log.Debug("Save as on design {0} succeeded.", originalItem);
					} else {
						this.ShowUnableToSaveWarningMessage(ActiveDocument);
						_Log.Error(result.Exception, "Save as on design {0} failed {1}.", originalItem, result.ErrorCode);
					}
				});
		}

		/// <summary>
		/// Failures here are only logged; no warning popup is shown.
		/// </summary>
		public void SaveAllProjects() {
			if (this.IsInteractiveOperationInProgress) {
				return;
			}

			_Log.Debug("Save all projects started.");

			this._environmentServices.SaveAllProjects(
				(result) => {
					if (result.Succeeded) {
						_Log.Debug("Save all projects succeeded.");
					} else {
						_Log.Error(result.Exception, "Save all projects failed {0}", result.ErrorCode);
					}
				});
		}

		#endregion

		#region Close

		/// <summary>
		/// Closes the active document with no follow-up action. Nothing happens during an
		/// interactive operation or when no document is active.
		/// </summary>
		public void CloseActiveDocument() {
			if (this.IsInteractiveOperationInProgress) {
				return;
			}

			var item = this._environmentServices.ActiveDocument;
			if (item != null) {
				this.CloseItem(item, null);
			}
		}

		/// <summary>
		/// On failure it warns, logs and returns, so afterConfirmCloseAction is not called. On
		/// success it passes that action the SaveResult, which also carries cancellation through
		/// IsCanceled.
		/// </summary>
		public void CloseItem(OpenItem item, Action<SaveResult> afterConfirmCloseAction) {
			var originalItem = item.File.FullName;
			_Log.Debug("Close design {0} started.", originalItem);

			this._environmentServices.Close(item,
				(result) => {
					if (result.Succeeded == false) {
						this.ShowUnableToSaveWarningMessage(item);
						_Log.Error(result.Exception, "Close design {0} failed {1}.", originalItem, result.ErrorCode);
						return;
					}

					if (afterConfirmCloseAction != null) {
						afterConfirmCloseAction(result.Data);
					}

					_Log.Debug("Close design {0} succeeded.", originalItem);
				});
		}

		/// <summary>
		/// Warns at project level on failure. On success afterConfirmCloseAction is called without
		/// a null check, so callers must supply one.
		/// </summary>
		public void CloseItems(Project project, IEnumerable<OpenItem> items, Action<SaveResult> afterConfirmCloseAction) {
			_Log.Debug("Close designs started.");

			this._environmentServices.CloseItems(project, items,
				(result) => {
					if (result.Succeeded == false) {
						this.ShowUnableToSaveWarningMessage(project);
						_Log.Error(result.Exception, "Close designs failed {0}.", result.ErrorCode);
						return;
					}

					afterConfirmCloseAction(result.Data);
					_Log.Debug("Close designs succeeded.");
				});
		}

		/// <summary>
		/// Does nothing during an interactive operation or when there is no active project.
		/// </summary>
		public void CloseActiveProject(Action<SaveResult> afterConfirmCloseAction) {
			if (this.IsInteractiveOperationInProgress) {
				return;
			}

			if (ActiveProject != null) {
				this.CloseProject(this.ActiveProject, afterConfirmCloseAction);
			}
		}

		/// <summary>
		/// The name is captured before closing so that the logs use it after the project is gone.
		/// The success log line is written only when a follow-up action was supplied.
		/// </summary>
		public void CloseProject(Project project, Action<SaveResult> afterConfirmCloseAction) {
			var projectDetail = project.Name;
			_Log.Debug("Close project {0} started.", projectDetail);

			_environmentServices.CloseProject(project, (result) => {
				if (!result.Succeeded) {
					ShowUnableToSaveWarningMessage(project);
					_Log.Error(result.Exception, "Close  project {0} failed {1}.", projectDetail, result.ErrorCode);
					return;
				}

				if (afterConfirmCloseAction != null)
				{ 
					afterConfirmCloseAction(result.Data);
					_Log.Debug("Close project {0} succeeded.", projectDetail);
				}
			});
		}

		/// <summary>
		/// Any failure shows the generic multi-item warning, because no single project or item is
		/// known here.
		/// </summary>
		public void CloseAllProjects() {
			if (this.IsInteractiveOperationInProgress) {
				return;
			}

			_Log.Debug("Close all projects started.");

			this._environmentServices.CloseAllProjects(
				(res) => {
					if (res.Succeeded == false) {
						this.ShowUnableToSaveWarningMessage();
						_Log.Error(res.Exception, "Close all projects failed {0}.", res.ErrorCode);
					} else {
						_Log.Debug("Close all projects succeeded.");
					}
				});
		}

		/// <summary>
		/// Calls afterConfirmCloseAction with result.Data after success and after failure alike,
		/// with no warning popup, so the caller decides what to do with the outcome. A non-null
		/// action is required.
		/// </summary>
		public void CloseProjects(IEnumerable<Project> projects, Action<SaveResult> afterConfirmCloseAction) {
			_Log.Debug("Close projects started.");

			this._environmentServices.CloseProjects(projects,
				(result) => {
					if (result.Succeeded == false) {
						_Log.Error(result.Exception, "Close projects failed {0}.", result.ErrorCode);
					} else {
						_Log.Debug("Close projects succeeded.");
					}

					afterConfirmCloseAction(result.Data);
				});
		}

		#endregion

		#region Documents

		public bool IsDocumentFile(string name) {
			return this._documentTypeServices.IsDocumentFile(name);
		}

		/// <summary>
		/// Needs an active document, because its File is read without a check.
		/// </summary>
		public void DuplicateCurrent() {
			if (this.IsInteractiveOperationInProgress) {
				return;
			}

			Duplicate(this._environmentServices.ActiveDocument.File);
		}

		/// <summary>
		/// Creates a tracked copy synchronously, then opens and activates it. Failures of the open
		/// are only logged.
		/// </summary>
		public void Duplicate(File file) {
			_Log.Debug("Duplicate design {0} started.", file);

			var duplicate = this._environmentServices.Duplicate(file, RepositoryOptions.Tracked, "");
			this._environmentServices.OpenAndActivate(duplicate,
				(res) => {
					if (res.Succeeded == false) {
						_Log.Error(res.Exception, "Duplicate design {0} failed {1}", file, res.ErrorCode);
						return;
					}

					_Log.Debug("Duplicate design {0} succeeded.", file);
				});
		}

		#endregion

		/// <summary>
		/// forced skips the interactive-operation check. The native close happens only in a hosted
		/// environment; elsewhere the method only logs.
		/// </summary>
		public void Exit(bool forced = false) {
			if (forced == false && this.IsInteractiveOperationInProgress) {
				return;
			}

			_Log.Info("Closing Indigo");

			if (EnvironmentHelper.IsHosted) {
				NativeExtensions.Close();
			}
		}

		/// <summary>
		/// Each setting is nullable and is passed to the environment unchanged.
		/// </summary>
		public void UpdateUserProfile(bool? collectInfo, bool? checkForUpdatesOnStartup, int? licenseAgreementVersionAccepted, bool? automaticallyApplyMaintenanceUpdates) {
			_environmentServices.UpdateUserProfile(collectInfo, checkForUpdatesOnStartup, licenseAgreementVersionAccepted, automaticallyApplyMaintenanceUpdates);
		}		

		/// <summary>
		/// Creates the project and opens its project file with activation, passing no callback.
		/// </summary>
		public void NewProject() {
			var project = this._environmentServices.CreateNewProject();
			
			this._environmentServices
			.OpenAndActivate(project.ProjectFile, null);
		}

		/// <summary>
		/// These parameterless variants use the active project, which may be null. The
		/// project-taking overloads then create a new project rather than fail.
		/// </summary>
		public void NewView() {
			NewView(this.ActiveProject);
		}

		public void NewFlow() {
			NewFlow(this.ActiveProject);
		}

		public void NewScreenPart() {
			NewScreenPart(this.ActiveProject);
		}

		public void NewView(Project project) {
			NewView(project, null, null);
		}

		/// <summary>
		/// Creates a flow document in the project root with the default name and no callback.
		/// </summary>
		public void NewFlow(Project project) {
			NewDocument(project, DocumentType.Flow, null, null);
		}

		/// <summary>
		/// Does nothing during an interactive operation or when Features reports that screen parts
		/// are unsupported. A null or loose-files project is replaced by a newly created one,
		/// because a screen part needs a real project folder.
		/// </summary>
		public void NewScreenPart(Project project) {
			if (this.IsInteractiveOperationInProgress || !Features.SupportsScreenParts()) {
				return;
			}

			// ensure that we have a project to be created at
			if (project == null || project.IsForLooseFiles) {
				project = _environmentServices.CreateNewProject();
			}

			// The screen parts folder is created only when the project has none yet, so repeated
			// calls reuse the same folder.
			var screenPartsFolder = (project.ScreenPartsFolder ?? project.CreateScreenPartsFolder());
			var file = this._environmentServices.CreateNewDocument(screenPartsFolder, DocumentType.ScreenPart, RepositoryOptions.Tracked, null, null, false, true);

			this._environmentServices
			.OpenAndActivate(file, x => { }, null, true, true);
		}

		/// <summary>
		/// Logs the original and new names around the environment rename and always forwards the
		/// result to callback. activeDocument is passed through unchanged.
		/// </summary>
		public void Rename(OpenItem openItem, string updatedItemName, AsyncCallback<RenameResult> callback, bool activeDocument = true) {
			string originalName = openItem.Name;
			_Log.Debug("Rename of design {0} to {1} started.", originalName, updatedItemName);
			_environmentServices.Rename(openItem, updatedItemName, (result) => {
				if (result.Succeeded) {
					_Log.Debug("Rename of design {0} to {1} succeeded", originalName, updatedItemName);
				} else {
					_Log.Error(result.Exception, "Rename of design {0} to {1} failed {2}.", originalName, updatedItemName, result.ErrorCode);
				}

				callback(result);
			}, activeDocument);
		}

		/// <summary>
		/// Same as the OpenItem overload, but for a file that may not be open; dataObject is passed
		/// along for the environment to rename.
		/// </summary>
		public void Rename(File file, DataObject dataObject, string updatedItemName, AsyncCallback<RenameResult> callback) {
			string originalName = file.Name;
			_Log.Debug("Rename of design {0} to {1} started.", originalName, updatedItemName);
			_environmentServices.Rename(file, dataObject, updatedItemName, (result) => {
				if (result.Succeeded) {
					_Log.Debug("Rename of design {0} to {1} succeeded", originalName, updatedItemName);
				} else {
					_Log.Error(result.Exception, "Rename of design {0} to {1} failed {2}.", originalName, updatedItemName, result.ErrorCode);
				}

				callback(result);
			});
		}

		/// <summary>
		/// Makes the asynchronous environment rename synchronous by blocking the calling thread on
		/// a ManualResetEvent until the callback signals it. The handle is disposed when the using
		/// block ends, after WaitOne has returned.
		/// </summary>
		public void RenameProject(Project project, string updatedProjectName) {
			using (ManualResetEvent waitHandler = new ManualResetEvent(false)) {

				string originalName = project.Name;
				_Log.Debug("Rename of project {0} to {1} started.", originalName, updatedProjectName);
				_environmentServices.RenameProject(project, updatedProjectName, result => {
					if (result.Succeeded) {
						_Log.Debug("Rename of project {0} to {1} succeeded.", originalName, updatedProjectName);
					} else {
						_Log.Error(result.Exception, "Rename of project {0} to {1} failed {2}.", originalName, updatedProjectName, result.ErrorCode);
					}
					// Signaled after success and after failure, so WaitOne returns whenever the
					// callback runs.
					waitHandler.Set();
				});

				waitHandler.WaitOne();
			}
		}

		/// <summary>
		/// Builds one bound view model per selected document, with states shown and the export
		/// panel set, and opens the export dialog with them. The selected state lists themselves go
		/// to the dialog unchanged.
		/// </summary>
		public void ShowExportDialog(Project project, Dictionary<DocRef, IEnumerable<string>> selectedFiles, bool exportAll)
		{
			var allDocs = new List<ProjectFileViewModel>();
			selectedFiles.Keys.ForEach(doc =>
			{
				var viewModel = new ProjectFileViewModel(
					project.GetFile(doc), project, this) {
					IsShowStates = true,
					PanelId = PanelId.Export,
				};

				viewModel.Bind();
				allDocs.Add(viewModel);
			});

			ProjectHomeExport.ShowDialog(project, selectedFiles, exportAll, this, allDocs);
		}

		/// <summary>
		/// Publishes ExportStartedEvent with the total image count, then starts the export on the
		/// UI thread. The outcome is only logged; progress reporting is left to the export
		/// service's events.
		/// </summary>
		public void ExportAsImage(

			Project project,
			Dictionary<DocRef, IEnumerable<string>> states,
			bool includeAnnotations,
			string folder, string zipFileName) {
			// Here states.Count is the number of documents, not the state total worked out below.
			_Log.Debug("Export images of designs ({0} states) started.", states.Count);
			// A document with an empty state list still counts as one image. For example, {A: [s1,
			// s2], B: []} gives 2 + 1 = 3.
			int numberOfAllStates = states.Sum(s => {
				var count = s.Value.Count();
				if(count == 0) {
					return 1;
				}
				return count;
			});
			this.EventAggregator.GetEvent<ExportStartedEvent>()
			.Publish(new ExportStartedEventArgs(project, numberOfAllStates, folder));

			UIElementExtensions.RunOnUi(() => {
      this._exportServices.ExportAsImage(project, folder, states, zipFileName, includeAnnotations, res => {
 					if (res.Succeeded) {
 						_Log.Debug("Export images of designs ({0} states) succeeded ({1}).", states.Count, res.Data.SucceededFiles.Count());
 					} else {
 						_Log.Error(res.Exception, "Export images of designs ({0} states) failed {1}.", states.Count, res.ErrorCode);
 					}
 				});
			});
		}

		/// <summary>
		/// The state total is worked out the same way as for image export, but here it is used only
		/// in log lines. Because the method is async void, it returns to the caller at the first
		/// await, and the exception rethrown below surfaces on the synchronization context rather
		/// than to the caller.
		/// </summary>
		public async void ExportAsPdf(Project project, Dictionary<DocRef, IEnumerable<string>> states, bool includeAnnotations, string folder, string fileName) {
			var numberOfAllStates = states.Sum(s => {
				var count = s.Value.Count();
				if(count == 0) {
					return 1;
				}
				return count;
			});
			
			_Log.Debug("PDF Export of ({0} states) started.", numberOfAllStates);

			var exportStarted = this.EventAggregator.GetEvent<ExportStartedEvent>();
			// Passes a fixed total of 100 instead of numberOfAllStates, and sets resource keys for
			// the exporting and finished messages.
			var exportStartedArgs = new ExportStartedEventArgs(project, 100, folder, true) {
				FinishedMessageResourceKey = "ProjectHome_PDFExported"
				,
				ExportingMessageResourceKey = "ProjectHome_ExportingPDF"
			};

			exportStarted.Publish(exportStartedArgs);


			// An IOException becomes a progress event, a log entry and a warning. Any other
			// exception gets the same progress event and log entry, and is then rethrown.
			try {
				var result = await this._exportServices.ExportAsPdf(project, states, includeAnnotations, folder,  fileName);
				_Log.Debug("PDF Export of ({0} states) succeeded ({1}).", numberOfAllStates, result.SucceededFiles.Count());
			} catch (IOException e) {
				//since this event is also being listened to to close down the Progress Livetile, it MUST be published
				this.EventAggregator.GetEvent<ExportProgressChangedEvent>().Publish(new ExportProgressEventArgs(project, 100, folder, e.Message));

				_Log.Error(e, "PDF Export images of designs ({0} states) failed {1}.", numberOfAllStates, e.Message);
				//and now display a user-friendly message
				NotificationServices.Show(NotificationType.Warning, SR.Error_ExportFileInUse, res => { });

			} catch (Exception e) {
				this.EventAggregator.GetEvent<ExportProgressChangedEvent>().Publish(new ExportProgressEventArgs(project, 100, folder, e.Message));
				_Log.Error(e, "PDF Export images of designs ({0} states) failed {1}.", numberOfAllStates, e.Message);
				throw;
			}
		}

		/// <summary>
		/// The file count is published as the progress total before the UI-thread export starts.
		/// files is enumerated again inside the log calls, so a lazy sequence is evaluated once
		/// more there.
		/// </summary>
		public void ExportFileAndAssets(Project project, IEnumerable<DocRef> files, string folder, string zipFileName) {
			_Log.Debug("Export File And Assets started.");
			var numberOfAllFiles = files.Count();
			this.EventAggregator.GetEvent<ExportStartedEvent>()
			.Publish(new ExportStartedEventArgs(project, numberOfAllFiles, folder));

			UIElementExtensions.RunOnUi(() => {
				this._exportServices.ExportFileAndAssets(project, folder, files, res => {
					if (res.Succeeded) {
						_Log.Debug("Export files and assets ({0}) succeeded ({1}).", files.Count(), res.Data.SucceededFiles.Count());
					} else {
						_Log.Error(res.Exception, "Export files and assets ({0}) failed {1}.", files.Count(), res.ErrorCode);
					}
				}, zipFileName);
			});
		}

		/// <summary>
		/// Runs a document only when its extension maps to a known type whose services support a
		/// runner. The file is opened with KeepCurrent, and the runner is built from the loaded
		/// data. Unknown types, unsupported runners and failed opens do nothing.
		/// </summary>
		public void Run(File file) {
			DocumentType documentType;
			if (this._documentTypeServices.GetDocumentType(file.Extension, out documentType)) {
				var documentServices = this._documentTypeServices.GetDocumentServices(documentType);
				if (documentServices.IsRunnerSupported) {
					this._environmentServices.Open(file, RepositoryOptions.KeepCurrent, (r) => {
						if (r.Succeeded) {
							var runner = documentServices.CreateRunner(r.Data, null);
							runner.Run();
						}
					});
				}
			}
		}

		/// <summary>
		/// Acts only when a document is active. nextAction receives the file of the item captured
		/// before the save, once SaveCurrentAs calls back.
		/// </summary>
		public void SaveAs(File updatedFile, Action<File> nextAction) {
			var item = this._environmentServices.ActiveDocument;
			if (item != null) {
				this._environmentServices.SaveCurrentAs(updatedFile, (result) => {
					if (nextAction != null) {
						nextAction(item.File);
					}
				});
			}
		}

		/// <summary>
		/// Activation is keyed by file, so the item is reduced to its File.
		/// </summary>
		public bool Activate(OpenItem item) {
			return Activate(item.File);
		}

		public bool Activate(File file) {
			return this._environmentServices.Activate(file);
		}

		public bool Deactivate(OpenItem openItem) {
			return this._environmentServices.Deactivate(openItem);
		}

		/// <summary>
		/// The document type service decides which editor to build for the item and the owning
		/// element.
		/// </summary>
		public IDocumentEditor CreateEditor(OpenItem item, FrameworkElement renderOwner) {
			_Log.Debug("Creating Editor for {0}", item.File.FullName);

			return this._documentTypeServices.CreateEditor(item, renderOwner);
		}

		#region Editor commands

		/// <summary>
		/// Unlike the other editor commands, this one runs even during an interactive operation.
		/// The editor writes to the desktop folder and calls back with the folder and image bytes.
		/// Only when both are present does it publish TakeSnapshotEvent with the folder and
		/// FlashLightEvent with a bitmap decoded from the bytes.
		/// </summary>
		public void TakeSnapshot() {
			_Log.Debug("Taking snapshot on current editor");
			ExecuteOnCurrentEditor(e => {
				                       e.TakeSnapshot(AppConfig.DesktopFolder, (folder, imageBytes) => {
					                       if (folder == null || imageBytes == null) {
						                       return;
					                       }

					                       this.EventAggregator.GetEvent<TakeSnapshotEvent>().Publish(folder);
					                       var source = new BitmapImage();
					                       source.SetSource(new MemoryStream(imageBytes));
					                       this.EventAggregator.GetEvent<FlashLightEvent>().Publish(source);
				                       });
			                       }, false);
		}

		/// <summary>
		/// Each editor command below runs only when there is an active IDocumentEditor that is not
		/// in an interactive operation. Otherwise it just logs and returns.
		/// </summary>
		public void Undo() {
			_Log.Debug("Undo on current editor");
			ExecuteOnCurrentEditor(e => e.Undo(), true);
		}

		public void Redo() {
			_Log.Debug("Redo on current editor");
			ExecuteOnCurrentEditor(e => e.Redo(), true);
		}

		public void Cut() {
			_Log.Debug("Cut on current editor");
			ExecuteOnCurrentEditor(e => e.Cut(), true);
		}

		public void Copy() {
			_Log.Debug("Copy on current editor");
			ExecuteOnCurrentEditor(e => e.Copy(), true);
		}

		public void Paste() {
			_Log.Debug("Paste on current editor");
			ExecuteOnCurrentEditor(e => e.Paste(), true);
		}

		public void SelectAll() {
			_Log.Debug("SelectAll on current editor");
			ExecuteOnCurrentEditor(e => e.SelectAll(), true);
		}

		public void Duplicate() {
			_Log.Debug("Duplicate on current editor");
			ExecuteOnCurrentEditor(e => e.Duplicate(), true);
		}

		public void BringToFront() {
			_Log.Debug("BringToFront on current editor");
			ExecuteOnCurrentEditor(e => e.BringToFront(), true);
		}

		public void BringForward() {
			_Log.Debug("BringForward on current editor");
			ExecuteOnCurrentEditor(e => e.BringForward(), true);
		}

		public void SendToBack() {
			_Log.Debug("SendToBack on current editor");
			ExecuteOnCurrentEditor(e => e.SendToBack(), true);
		}

		public void SendBackward() {
			_Log.Debug("SendBackward on current editor");
			ExecuteOnCurrentEditor(e => e.SendBackward(), true);
		}

		public void Delete() {
			_Log.Debug("Delete on current editor");
			ExecuteOnCurrentEditor(e => e.Delete(), true);
		}

		public void ToggleGuidesVisibility() {
			_Log.Debug("Toogle guides visibility on current editor");
			ExecuteOnCurrentEditor(e => e.ToggleGuidesVisibility(), true);
		}
		#endregion
		#endregion



		#region Command implementation
		/// <summary>
		/// Builds the path samples folder, separator, id, separator, id plus ".proj". FixFileInfo
		/// can return null, and then nothing is opened. callback runs only after a successful open.
		/// </summary>
		public void OpenExample(string sampleId, Action callback = null) {
			// to prevent long path exception
			var sampleProject = FileExtensions.FixFileInfo(AppConfig.SamplesPath + FileExtensions.Separator + sampleId + FileExtensions.Separator + sampleId + ".proj");

			if (sampleProject != null) {
				this.OpenAndActivate(File.Create(sampleProject.FullName),
					(x) => {
						if (x.Succeeded && callback != null) {
							callback();
						}
					});
			}
		}

		/// <summary>
		/// The sample is made sure to exist before OpenExample looks for its project file.
		/// </summary>
		public void OpenExampleAndDeployIfNeeded(string sampleId) {
			this._sampleGenerator.EnsureSampleExists(sampleId);

			OpenExample(sampleId);
		}

		/// <summary>
		/// After the sample has opened, calls Run(true, false), which skips the active editor and
		/// publishes RunPrototypeEvent.
		/// </summary>
		public void RunExampleAndDeployIfNeeded(string sampleId) {
			this._sampleGenerator.EnsureSampleExists(sampleId);

			OpenExample(sampleId, () => this.Run(true, false));
		}

		/// <summary>
		/// True only for an active document that is either modified or not yet saved.
		/// </summary>
		public bool CanSave() {
			return this.ActiveDocument != null && (this.ActiveDocument.IsModified || this.ActiveDocument.IsNew);
		}

		/// <summary>
		/// With tryToUseActiveDocument and an active IDocumentEditor, that editor runs itself,
		/// starting from the beginning when fromStart is true. In every other case, including an
		/// active document whose editor is another type, RunPrototypeEvent is published with no
		/// arguments. Nothing happens during an interactive operation.
		/// </summary>
		public void Run(bool fromStart, bool tryToUseActiveDocument) {
			if (this.IsInteractiveOperationInProgress) {
				return;
			}

			if (tryToUseActiveDocument && (this._environmentServices.ActiveDocument != null)) {
				_Log.Debug("Run prototype started.");

				var editor = this._environmentServices.ActiveDocument.DocumentEditor as IDocumentEditor;
				if (editor != null) {
					editor.Run(fromStart);
					return;
				}
			}

			this.EventAggregator
				.GetEvent<RunPrototypeEvent>()
				.Publish(null);
		}

		/// <summary>
		/// Returns the environment's own result unchanged after logging the start.
		/// </summary>
		public int RestoreEnvironment() {
			_Log.Debug("Restore environment started.");
			return this._environmentServices.RestoreEnvironment();
		}

		public void MarkAllRecentlyAsClosed() {
			_Log.Debug("Mark all recently as closed started.");
			this._environmentServices.MarkAllRecentlyAsClosed();
		}

		/// <summary>
		/// Returns null when nothing is active, when the editor is not an IDocumentEditor, or when
		/// an interactive operation is running. Otherwise it returns the editor's reference to the
		/// added image.
		/// </summary>
		public DocRef DropImage(double locationX, double locationY, string imagePath, bool multiples) {
			if (ActiveDocument == null) {
				return null;
			}

			var editor = ActiveDocument.DocumentEditor as IDocumentEditor;
			if (editor == null) {
				return null;
			}

			if (editor.InteractiveOperationInProgress) {
				return null;
			}

			return editor.AddImage(locationX, locationY, imagePath, multiples);
		}

		/// <summary>
		/// Pastes a temporary image file into the active document. When the same bytes were already
		/// pasted into the same project, and that copy still exists, the copy is used instead. The
		/// temporary file is always deleted afterwards, and any error from the delete is ignored.
		/// </summary>
		public void PasteImage(string imagePath) {
			var checksum = FileExtensions.GetCheckSum(new FileInfo(imagePath));

			// The match needs both the checksum and the active project, so the same image pasted
			// into two projects gets two cache entries.
			var pastedItem = this._cachedPastedItems.FirstOrDefault(x => x.Checksum == checksum && x.Project == ActiveProject);
			var fileName = imagePath;
			// remove marks that a new cache entry should be recorded after this paste. It is set
			// when there is no usable cached file.
			var remove = false;

			// check if the cached pasted item exists and use , if not exists create a new one and add it to the cache
			if (pastedItem != null)	{
				// A cached file that has since been deleted is dropped from the cache, and the
				// temporary file is pasted instead.
				if (System.IO.File.Exists(pastedItem.FileName))	{
					fileName = pastedItem.FileName;
				} else {
					remove = true;
					_cachedPastedItems.Remove(pastedItem);
				}
			} else {
				remove = true;
			}

			// Goes through DropImage, so the same checks for an active document and a running
			// operation apply. A null reference leaves the cache as it was.
			var docRef = DropImage(Double.MinValue, Double.MinValue, fileName, false);

			if (docRef != null) {
				if (remove) {
					// Records the project's root folder path combined with the added image's
					// FullName, so later pastes of the same bytes use that file rather than a new
					// temporary one.
					_cachedPastedItems.Add(new ShellPastedItem() { Checksum = checksum, FileName = Path.Combine(ActiveProject.ProjectFile.RootFolder.FullName, docRef.FullName), Project = ActiveProject });
				}
			}

			try	{
				// delete the item from the temporary location
				System.IO.File.Delete(imagePath);
			} catch (Exception) { }
		}

		public void SelectNone() {
			_Log.Debug("SelectNone on current editor");
			ExecuteOnCurrentEditor(e => e.SelectNone(), true);
		}
		#endregion

		#region Sharing services

		/// <summary>
		/// The sharing members below pass straight to the injected sharing service. Sign-in,
		/// sign-out and the share operations also record an analytics event first.
		/// </summary>
		public Task<IEnumerable<string>> GetCommunityTags() {
			return _sharingServices.GetCommunityTags();
		}

		public Task<IEnumerable<string>> GetUserTags() {
			return _sharingServices.GetUserTags();
		}

		public async Task<IUserInfo> GetUserInfo(string username) {
			return await _sharingServices.GetUserInfo(username);
		}

		public async Task<IEnumerable<IRemoteShare>> GetScreenpartLibraryCommunityShares() {
			return await _sharingServices.GetScreenpartLibraryCommunityShares();
		}

		public async Task<IEnumerable<IRemoteShare>> GetUserShares() {
			return await _sharingServices.GetUserShares();
		}

		public async Task<IEnumerable<IRemoteShare>> GetUserSharedLibrariesAndFavorites() {
			return await _sharingServices.GetUserSharedLibrariesAndFavorites();
		}

		public ShareUserHistory GetLocalShares(Project project, ShareKind? targetKind) {
			return _sharingServices.GetLocalShares(project, targetKind);
		}

		public Task<bool> SignIn(string username, string password) {
			AnalyticsTracker.Track(AnalyticsTracker.CProjectHome, AnalyticsTracker.ASignIn);

			return _sharingServices.SignIn(username, password);
		}

		public void SignOut() {
			AnalyticsTracker.Track(AnalyticsTracker.CProjectHome, AnalyticsTracker.ASignOut);

			_sharingServices.SignOut();
		}

		public Task<System.IO.Stream> GetShareResource(Uri location, string password) {
			return _sharingServices.GetShareResource(location, password);
		}

		/// <summary>
		/// Records the share analytics event, then passes the cancellation token and the progress
		/// handler to the sharing service.
		/// </summary>
		public Task<string> Share(Project project, Infragistics.Prototypes.Services.Share.Share share, ProgressHandler<SharingStage> progressHandler, CancellationToken token = default(CancellationToken)) {
			AnalyticsTracker.Track(AnalyticsTracker.CProjectHome, AnalyticsTracker.AShare);

			return _sharingServices.Share(project, share, progressHandler, token);
		}

		public Task<string> ClaimShare(Project project, string shareId, string sharePassword) {
			return _sharingServices.ClaimShare(project, shareId, sharePassword);
		}

		public Task<bool> DeleteShare(Project project, string shareId, bool isAnonymousShare) {
			return _sharingServices.DeleteShare(project, shareId, isAnonymousShare);
		}

		/// <summary>
		/// Records the same analytics event as a first-time share.
		/// </summary>
		public Task<string> ReplaceShare(Project project, string shareId, bool isAnonymousShare, Infragistics.Prototypes.Services.Share.Share share, ProgressHandler<SharingStage> progressHandler, CancellationToken token = default(CancellationToken)) {
			AnalyticsTracker.Track(AnalyticsTracker.CProjectHome, AnalyticsTracker.AShare);

			return _sharingServices.ReplaceShare(project, shareId, isAnonymousShare, share, progressHandler, token);
		}

		public Task<string> OwnServerShare(
			Project project,
			LocalShare share,
			ProgressHandler<SharingStage> progressHandler
			)
		{
			AnalyticsTracker.Track(AnalyticsTracker.CProjectHome, AnalyticsTracker.AShareToPrivateServer);

			return _sharingServices.OwnServerShare(project, share, progressHandler);
		}

		public IEnumerable<string> GetShareOnOwnServerOutputFiles(Project project, string folder, string fileNameWhenScreenpartLibrary, ShareKind kind) {
			return _sharingServices.GetShareOnOwnServerOutputFiles(project, folder, fileNameWhenScreenpartLibrary, kind);
		}

		#endregion

		#region ISharingServices Members

		/// <summary>
		/// Resolves to true at once when none of the relative paths already exists under folder.
		/// Otherwise it asks the user, either with the default confirm prompt or with
		/// showDialogAction, and resolves to the answer. The returned task stays pending until a
		/// dialog sets its result.
		/// </summary>
		public Task<bool> ConfirmFilesOverwritten(string folder, IEnumerable<string> files,
			Action<Action<bool>, List<string>> showDialogAction = null,
			bool getOverwrittenFiles = false) {
			var tcs = new TaskCompletionSource<bool>();

			// Sorting puts paths from the same directory next to each other, so each directory
			// listing below is normally read only once.
			var items = files.OrderBy(s => s).ToList();

			var overwritesAny = false;
			var overwrittenFiles = new List<string>();

			var lastFolder = string.Empty;
			List<FileInfo> lastFolderFiles = null;

			foreach (var file in items) {
				var fileName = file;
				// currentFolder is folder followed by the part of the file path before its last
				// separator. A path with no separator, or whose only separator is at index 0, adds
				// nothing.
				var currentFolder = folder +
					(file.LastIndexOf(FileExtensions.Separator, StringComparison.OrdinalIgnoreCase) > 0 ? file.Substring(
						0, file.LastIndexOf(FileExtensions.Separator, StringComparison.OrdinalIgnoreCase)) : string.Empty);
				// The listing is cached in lastFolderFiles and read again only when the folder
				// changes. A folder that does not exist caches null.
				if (currentFolder != lastFolder) {
					lastFolderFiles = Directory.Exists(currentFolder)
					? new DirectoryInfo(currentFolder).EnumerateFilesSafe().ToList()
					: null;
					lastFolder = currentFolder;
				}

				// A leading separator makes the suffix match compare whole names, so "a.png"
				// cannot match ".../ba.png".
				if (!fileName.StartsWith(FileExtensions.Separator)) {
					fileName = FileExtensions.Separator + fileName;
				}


				// A case-insensitive suffix match, with both sides upper-cased in the invariant
				// culture. Directory.Exists also protects against the null listing cached for a
				// missing folder.
				if (Directory.Exists(lastFolder) &&
					lastFolderFiles.Any(f => f.FullName.ToUpper(CultureInfo.InvariantCulture)
					    .EndsWith(fileName.ToUpper(CultureInfo.InvariantCulture)))) {
					overwritesAny = true;

					// Without getOverwrittenFiles the first match is enough and the loop stops.
					// With it, every match is collected for the dialog.
					if (!getOverwrittenFiles)
						break;
					overwrittenFiles.Add(file);
				}
			}

			if (overwritesAny) {
				// The default prompt treats anything but an explicit yes, including a null result,
				// as false. A custom dialog gets tcs.SetResult to resolve the task, plus the
				// overwritten list or null.
				if (showDialogAction == null) {
					this.NotificationServices.ConfirmCancel(
						SR.FilesOverwrittenQuestion,
						result => tcs.SetResult(result != null && result.IsYes));
				}
				else
					showDialogAction(tcs.SetResult, getOverwrittenFiles ? overwrittenFiles : null);
				

			}
			else {
				tcs.SetResult(true);
			}
			return tcs.Task;
		}

		/// <summary>
		/// Does nothing when every result succeeded. A single failure that needs migration or lacks
		/// a license gets its own dedicated modal, and a single malformed failure gets no modal
		/// here. Every other case lists all failures in one critical modal, with singular or plural
		/// titles.
		/// </summary>
		public void HandleOpenError(params AsyncResult<DataObject, File>[] results) {
			var failures = results.Where(r => !r.Succeeded).ToArray();
			if (failures.Length == 0) {
				return;
			}

			string mainTitle;
			string shortTitle;

			if (failures.Length == 1) {
				var failure = failures.First();

				if (failure.Is(ServiceError.ProjectRequireMigrationToCurrentVersion)) {
					this.HandleOpenProjectError(failure.State);
					return;
				}

				if (failure.Is(ServiceError.LicensingError)) {
					this.HandleUnlicensedDocumentOpen(failure.State);
					return;
				}

				if (failure.Is(ServiceError.ProjectOrItemMalformed))
				{
					//Already handled, return with no modal.
					return;
				}

				
				mainTitle = SR.ServiceError_ErrorOpeningDocument;
				shortTitle = SR.ServiceError_ErrorOpeningDocumentShortTitle;
			}
			else {
				mainTitle = SR.ServiceError_ErrorOpeningDocuments;
				shortTitle = SR.ServiceError_ErrorOpeningDocumentsShortTitle;
			}

			var argsBuilder = new StringBuilder();

			// Set only by failed migrations and other load failures. Missing files and required
			// version updates alone produce ErrorAction.None and no report text.
			var hasRealErrors = false;

			foreach (var r in failures) {
				if (r.Is(ServiceError.FileDoesNotExists)) {
					// r.State holds the file that failed, so each line in the modal names it by
					// full path.
					argsBuilder.AppendLine(SR.ServiceError_DocumentDoesNotExist(r.State.FullName));
				} else if (r.Is(ServiceError.ProjectRequireMigrationToCurrentVersion)) {
					argsBuilder.AppendLine(SR.ServiceError_DocumentRequiresVersionUpdate(r.State.FullName));
				} else if (r.Is(ServiceError.ProjectMigrationFailed)) {
					argsBuilder.AppendLine(SR.ServiceError_DocumentMigrationFailed(r.State.FullName));
					hasRealErrors = true;
				}
				else {
					argsBuilder.AppendLine(SR.ServiceError_DocumentLoadFailed(r.State.FullName));
					hasRealErrors = true;
				}
			}

			var args = argsBuilder.ToString();

			_notificationServices.ErrorModal(
				ServiceError.ErrorOpeningDocument,
				ErrorSeverity.Critical,
				ErrorIcon.WarningRed,
				mainTitle,
				shortTitle,
				args,
				null,
				null,
				hasRealErrors ? null : ErrorAction.None,
				hasRealErrors ? SR.ServiceError_SubmitTheDocumentReport : string.Empty,
				data => { },
				SR.ErrorDialog_Ok,
				null,
				null,
				null,
				null,
				null);
		}

		

		/// <summary>
		/// The folder and file operations below log and then pass the work to the environment,
		/// returning its task or result unchanged.
		/// </summary>
		public Folder CreateNewFolder(Project project, string relativePath) {
			_Log.Debug("Create New Folder " + project.ProjectFile.FullName + " " + relativePath);
			return _environmentServices.CreateNewFolder(project, relativePath);
		}

		public Task<MoveResult> Move(IEnumerable<MovePair> moveSet) {
			_Log.Debug("Move files");
			return _environmentServices.Move(moveSet);
		}

		public Task<MoveFolderResult> Move(IEnumerable<MoveFolderPair> moveSet) {
			_Log.Debug("Move folder");
			return _environmentServices.Move(moveSet);
		}

		public Task Delete(IEnumerable<File> files) {
			_Log.Debug("Delete files");
			return _environmentServices.Delete(files, true);
		}

		public Task UndoDelete(IEnumerable<Tuple<string, string>> files) {
			_Log.Debug("Undo Delete files");
			return _environmentServices.UndoDelete(files);
		}

		public Task DeleteFolder(Folder folder) {
			_Log.Debug("Delete Folder " + folder.FullName);
			return this._environmentServices.DeleteFolder(folder);
		}

		public Task UndoDeleteFolder(string relativeFolder) {
			_Log.Debug("Undo Delete Folder " + relativeFolder);
			return _environmentServices.UndoDeleteFolder(relativeFolder);
		}

		#endregion

		#region Non public methods

		/// <summary>
		/// Creates the document synchronously, in customFolder when given and otherwise in the
		/// project itself, then opens and activates it. callback is called only on success;
		/// failures are only logged. A null or loose-files project is first replaced by a newly
		/// created one. Nothing happens during an interactive operation.
		/// </summary>
		public void NewDocument(Project project, DocumentType documentType, string baseFileName, AsyncCallback<DataObject> callback, IFolder customFolder = null, bool checkNameInSubFolders = true) {
			if (this.IsInteractiveOperationInProgress) {
				return;
			}

			// ensure that we have a project to be created at
			if (project == null || project.IsForLooseFiles) {
				project = _environmentServices.CreateNewProject();
			}

			var file = this._environmentServices.CreateNewDocument(customFolder ?? (IFolder)project, documentType,
				RepositoryOptions.Tracked,
				baseFileName,
				null,
				false, 
				checkNameInSubFolders
				);

			_Log.Debug("New screen on {0} started.", project.Name);
			this._environmentServices.OpenAndActivate(file,
				(result) => {
					if (result.Succeeded) {
						_Log.Debug("New screen on {0} succeeded.", project.Name);

						if (callback != null) {
							callback(result);
						}
					} else {
						_Log.Error(result.Exception, "New screen on {0} failed {1}.", project.Name, result.ErrorCode);
					}
				});
		}

		/// <summary>
		/// Creates a new view based in a given project.
		/// </summary>
		/// <param name="project">The project where the view will be created.</param>
		/// <param name="baseFileName">Base file name to be used for the new item, the final name will be computed based on the project.</param>
		/// <param name="callback">Callback to be notified about the result of the creation.</param>
		void NewView(Project project, string baseFileName, AsyncCallback<DataObject> callback) {
			this.NewDocument(project, DocumentType.View, baseFileName, callback);
		}

		/// <summary>
		/// Routes by extension. ".bmml" files are imported into a new view, and project files are
		/// opened as projects, with RecentProjectOpenedEvent published on success. Any other file
		/// is reused if already open, or else opened with or without activation. A null file
		/// returns without calling back.
		/// </summary>
		void Open(File file, string parameter, bool activate, AsyncCallback<DataObject, File> callback) {
			if (file == null) {
				return;
			}

			var originalName = file.FullName;

			if (file.Extension == ".bmml") {
				_Log.Debug("Loading imported file '{0}'.", originalName);
				LoadImportedFile(originalName);
			} else if (file.Extension == Project.FileExtension) {
				_Log.Debug("Opening project '{0}'.", originalName);
				_environmentServices.OpenProject(file, (result) => {
					if (result.Succeeded) {
						callback.Ok(result.Data, file);
						this.EventAggregator
							.GetEvent<RecentProjectOpenedEvent>()
							.Publish(new ProjectActionEventArgs(result.Data));
					} else {
						callback.Error((ServiceError)result.ErrorCode, file);
						_Log.Error(result.Exception, "Open project '{0}' failed '{1}'.", originalName, result.ErrorCode);
					}
				}, false);
			} else {
				// Matched by full name through AreEqualFullNames. An already open document is
				// activated if requested, and its existing content is returned without reloading.
				var openItem = _environmentServices.OpenDocuments.FirstOrDefault(x => FolderExtensions.AreEqualFullNames(x.File, file));

				if (openItem != null) {
					if (activate) {
						_environmentServices.Activate(file, parameter);
					}

					callback.Ok(openItem.Content, file);
					return;
				}

				if (activate) {
					this._environmentServices.OpenAndActivate(file, (result) => {
						if (result.Succeeded) {
							callback.Ok(result.Data, file);
						} else {
							// A missing file is logged at debug level and any other failure as an
							// error; the callback receives the failure in both cases.
							if (result.Is(ServiceError.FileDoesNotExists)) {
								_Log.Debug(result.Exception, "Open design '{0}' failed '{1}'.", originalName, result.ErrorCode);
							} else {
								_Log.Error(result.Exception, "Open design '{0}' failed '{1}'.", originalName, result.ErrorCode);
							}

							// The exception is cast to CorruptedProjectFileException, so this
							// branch depends on that exception type accompanying the
							// malformed-item error.
							if (result.Is(ServiceError.ProjectOrItemMalformed)) {
								//Need to know project that has failed to allow to open it.
								callback.Error(result, File.Create(((CorruptedProjectFileException)result.Exception).ProjectFile));
							}
							else {
								callback.Error(result, file);
							}
						}
					}, parameter);
				} else {
					// Without activation the document is opened with RepositoryOptions.Detached,
					// and the loaded data goes straight to the callback.
					this._environmentServices.Open(file, RepositoryOptions.Detached, (result) => {
						if (result.Succeeded) {
							_Log.Debug("Open design {0} succeeded.", originalName);
							callback.Ok(result.Data, file);
						} else {
							if (result.Is(ServiceError.FileDoesNotExists)) {
								_Log.Debug(result.Exception, "Open design {0} failed {1}.", originalName, result.ErrorCode);
							} else {
								_Log.Error(result.Exception, "Open design {0} failed {1}.", originalName, result.ErrorCode);
							}

							callback.Error(result, file);
						}
					});
				}
			}
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Creates a new view named after the imported file. Because NewDocument calls back only on
		/// success, result.Data here is that new view. The callback reads the file, takes the first
		/// format matching its text, loads its objects sized to the view content, adds them to the
		/// first layer and marks the document modified.
		/// </summary>
		private void LoadImportedFile(string originalName) {
			NewView(this.ActiveProject, Path.GetFileNameWithoutExtension(originalName),
				(result) => {
					var view = (View)result.Data;
					var sceneEditor = SceneEditor.Create(view);

					var imported = System.IO.File.ReadAllText(originalName);
					// First throws when no registered format matches the file text.
					var format = this._formatServices.GetMatching(imported).First();
					var importedObjects = format.LoadFromFile(originalName, new Dimensions(sceneEditor.View.Content.Width, sceneEditor.View.Content.Height));

					// Added in one committed transaction, so the start state records them as its Add operations.
					using (var transaction = sceneEditor.TransactionManager.BeginTransaction()) {
						foreach (var importedObject in importedObjects) {
							// Each loaded object is cast to a view Control and added to layer 0.
							sceneEditor.SceneView.Content.Layers[0].Add((Infragistics.Prototypes.Model.Views.Control)importedObject);
						}
						transaction.CommitChanges();
					}

					// Marks the active document as modified, which depends on OpenAndActivate
					// having made the new view the active one.
					var editor = (IDocumentEditor)this._environmentServices.ActiveDocument.DocumentEditor;
					this._environmentServices.MarkAsModified(editor.Document.File);
				});
		}

		/// <summary>
		/// Runs action on the active IDocumentEditor. With checkIfOperationInProgress, it is
		/// skipped while that editor is in an interactive operation. No active document, or an
		/// editor of another type, means no call at all.
		/// </summary>
		void ExecuteOnCurrentEditor(Action<IDocumentEditor> action, bool checkIfOperationInProgress) {
			if (this._environmentServices.ActiveDocument != null) {
				var editor = this._environmentServices.ActiveDocument.DocumentEditor as IDocumentEditor;
				if (editor != null) {
					if (checkIfOperationInProgress) {
						if (editor.InteractiveOperationInProgress == false) {
							action(editor);
						}
					} else {
						action(editor);
					}
				}
			}
		}

		/// <summary>
		/// The message uses the document type's new-file prefix together with the item name.
		/// </summary>
		private void ShowUnableToSaveWarningMessage(OpenItem item) {

			var fileExtension = _documentTypeServices.GetDocumentServices(item.DocumentType).FileExtension.NewFilePrefix;
			_notificationServices.WarningPopup(SR.Error_UnableToSaveSingle(fileExtension, item.Name));
		}

		/// <summary>
		/// Overloads choose a project-level message here and a generic one below, for failures not
		/// tied to one item.
		/// </summary>
		private void ShowUnableToSaveWarningMessage(Project project) {
			_notificationServices.WarningPopup(SR.Error_UnableToSaveMultiple(project.Name));
		}

		private void ShowUnableToSaveWarningMessage() {
			_notificationServices.WarningPopup(SR.Error_UnableToSaveMultipleGeneric);
		}

		/// <summary>
		/// Shows a critical modal naming the file, with a cancel action, a purchase action that
		/// opens a link taken from resources, and a close action.
		/// </summary>
		void HandleUnlicensedDocumentOpen(File file) {
			_notificationServices.ErrorModal(
				ServiceError.FileUnsupportedWithoutLicense,
				ErrorSeverity.Critical,
				ErrorIcon.WarningRed,
				"Not supported in Indigo Lite",
				"The following file is a screenpart, which is a file type only supported in the licensed version of Indigo Studio: \n" + file.FullName,
				"To open/edit this file, you need to upgrade to the full version.",
				null,
				null,			  
				data => { },
				"Cancel",
				data => Extensions.HyperlinkLoader.Open(new Uri(SR.PurchaseLicenseLink)),
				"Purchase a License",
				null,
				null,
				"Close this Dialog",
				data => { },
				null);
		}


		/// <summary>
		/// Shows a critical modal naming the project file that could not be migrated, with a report
		/// action and an OK button.
		/// </summary>
		void HandleOpenProjectError(File projectFile) {
			_notificationServices.ErrorModal(
				ServiceError.ProjectCouldNotBeOpened,
				ErrorSeverity.Critical,
				ErrorIcon.WarningRed,
				"Unable to open the Project",
				"The following project could not be migrated to the latest version: \n" + projectFile.FullName,
				"You can restart Indigo and try again. If that does not solve the problem, please submit the project to our support team for review by clicking the button below. Remember to attach a zipped version of your project folder when you report the problem!",
				null,
				null,
				null,
				"Report the problem",
				data => {},
				SR.ErrorDialog_Ok,
				null,
				null,
				null,
				null,
			    null);

		}
		#endregion
	}
}
