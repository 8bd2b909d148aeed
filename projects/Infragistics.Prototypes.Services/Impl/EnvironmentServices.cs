/*
 * Holds the shell's working state (the workspace with its open projects and items, and the user
 * profile) and routes document and project changes through the repository, image and notification
 * services. Profile changes are saved through SaveUserRoot as soon as they are made. Several
 * members block the calling thread on a ManualResetEvent until an asynchronous repository callback
 * runs; LooseFilesProject, CreateNewProject and GetParentProject work this way. Project default
 * edits are written with SaveReference only for projects that are not new. UserRoot throws until a
 * profile is loaded, so every profile-backed member needs the profile loaded first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Events;
using Infragistics.Prototypes.Services.FileSystem;
using Infragistics.Models.Injection;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.UX.Logging;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.Impl
{
	public partial class EnvironmentServices : IEnvironmentServices, IProfileServices, IDisposable
	{
		private readonly Workspace _workspace;
		private readonly IRepositoryServices _repositoryServices;
		private readonly IThumbnailServices _thumbnailServices;
		private readonly IDocumentTypeServices _documentTypeServices;
		private readonly INotificationServices _notificationServices;
		private readonly IShellDialogServices _shellDialogServices;
		private	readonly IFileUndoServices _fileUndoServices;
		private readonly IImageServices _imageServices;
		private readonly UIActionManager _uiActionManager;
		private readonly IEventAggregator _eventAggregator;
		private readonly Func<IReferenceRefactorServices> _referenceRefactorServicesFunc;
		private Project _looseFilesProject;
		private bool _dontAskTheUserToMigrateProjects;
		private IReferenceRefactorServices _referenceRefactorServices;
		private IUpdateServices _updateService;
		private bool _isClosingProject;

		public EnvironmentServices(
			IDocumentTypeServices documentTypeServices,
			IRepositoryServices repositoryServices,
			IThumbnailServices thumbnailServices,
			INotificationServices notificationServices,
			IShellDialogServices shellDialogServices,
			IImageServices imageServices,
			IEventAggregator eventAggregator,
			Func<IReferenceRefactorServices> referenceRefactorServicesFunc,
			IUpdateServices updateService,
			IFileUndoServices fileUndoServices)
		{

			// The workspace is created here rather than injected, so each instance owns its own
			// set of open projects and items.
			_workspace = new Workspace();
			_documentTypeServices = documentTypeServices;
			_repositoryServices = repositoryServices;
			_thumbnailServices = thumbnailServices;
			_notificationServices = notificationServices;
			_shellDialogServices = shellDialogServices;
			_imageServices = imageServices;
			this._imageServices.ImageChanged += new EventHandler<ChangeFileEventArgs>(this.ImageServicesImageChanged);
			_uiActionManager = new UIActionManager();
			_eventAggregator = eventAggregator;
			_referenceRefactorServicesFunc = referenceRefactorServicesFunc;
			this._updateService = updateService;
			this._fileUndoServices = fileUndoServices;
			// First-time intro results go to OnFirstTimeIntroCompleted, which saves a dismissal
			// only for intros that were not required.
			_eventAggregator.GetEvent<FirstTimeIntroEvent>().Subscribe(this.OnFirstTimeIntroCompleted);
			this._updateService = updateService;
		}

		public IRepositoryServices RepositoryServices
		{ 
			get { return this._repositoryServices; }
		}

		public IUpdateServices UpdateService
		{ 
			get
			{
				return this._updateService;
			}
		}

		public IFileUndoServices FileUndoService
		{
			get { return this._fileUndoServices; }
		}

		public IEventAggregator EventAggregator
		{ 
			get { return this._eventAggregator; }
		}

		public Workspace Workspace
		{
			get { return _workspace; }
		}

		public UIActionManager ActionManager
		{
			get { return _uiActionManager; }
		}

		public IEnumerable<OpenItem> OpenDocuments
		{
			get { return Workspace.OpenItems; }
		}

		public UserRoot UserRoot
		{
			get
			{
				// Throws InvalidOperationException until the workspace has a UserRoot;
				// IsProfileLoaded performs the same check without throwing.
				if (_workspace.UserRoot == null)
				{
					throw new InvalidOperationException(SR.UserRootNotLoaded);
				}

				return _workspace.UserRoot;
			}
		}

		public Profile Profile
		{
			get { return UserRoot.Profile; }
		}

		public bool IsProfileLoaded
		{
			get { return _workspace.UserRoot != null; }
		}

		public Project ActiveProject
		{
			get { return _workspace.ActiveProject; }
			private set
			{
				// A non-null project is recorded as the profile's selected project. For null, the
				// active document is cleared first and the old project is removed from the
				// profile. This has to happen before the assignment below, because it reads the
				// outgoing _workspace.ActiveProject.
				if (value != null)
				{
					UpdateProfileSelectedProject(value);
				}
				else
				{
					NotifyActiveDocumentChanged(null);
					RemoveProfileSelectedProject(_workspace.ActiveProject);
				}
				_workspace.ActiveProject = value;
			}
		}

		public IEnumerable<Project> OpenProjects
		{
			get { return _workspace.OpenProjects; }
		}

		public OpenItem ActiveDocument
		{
			get { return _workspace.ActiveDocument; }
			private set
			{
				// Clearing the document removes it from the profile's selection unless a project
				// is being closed or nothing was active. The old document is read before it is
				// overwritten.
				if (value != null)
				{
					UpdateProfileSelectedDocument(value.Project, value.File);
				}
				else if (!_isClosingProject && _workspace.ActiveDocument != null)
				{
					RemoveProfileSelectedDocument(_workspace.ActiveProject, _workspace.ActiveDocument.File);
				}
				_workspace.ActiveDocument = value;
			}
		}

		public string SortImagesBy
		{
			get { return Profile.SortImagesBy; }
			set
			{
				// The profile is saved only when the value actually changes, so repeated
				// assignments do not write.
				if (Profile.SortImagesBy != value)
				{
					Profile.SortImagesBy = value;
					SaveProfile();
				}
			}
		}

		public bool HasUnsavedChanges
		{
			get { return UncommitedItems.Any(); }
		}

		public bool HasMaintenanceUpdate
		{
			get { return _updateService.HasMaintenanceUpdate; }
		}

		public IEnumerable<OpenItem> UncommitedItems
		{
			// Items that were modified or never saved; the query is evaluated again on each
			// enumeration, so it reflects the current open items.
			get { return _workspace.OpenItems.Select(x => x).Where(x => x.IsModified || x.IsNew); }
		}

		public IImageServices ImageServices
		{
			get { return _imageServices; }
		}

		public bool IsDocumentsRecoveredNotificationShowing { get; private set; }

		#region tmp. properties
		public Project LooseFilesProject
		{
			get
			{
				// Created lazily on first access. The placeholder from Project.CreateProject is
				// replaced by the callback's result, which is flagged as the loose-files project
				// and as not new. The getter blocks until that callback signals the wait handle.
				if (_looseFilesProject == null)
				{
					var version = Features.GetMajorVersion();

					_looseFilesProject = Project.CreateProject(version);

					Analytics.AnalyticsTracker.Track(Analytics.AnalyticsTracker.CShell, Analytics.AnalyticsTracker.AOpenLooseFilesProject);
					using (var waitHandler = new ManualResetEvent(false))
					{
						var folder = new Folder();
						var fileName = "Loose Files";
						CreateNewProject(folder, fileName, result =>
						{
							_looseFilesProject = result.Data;
							_looseFilesProject.IsForLooseFiles = true;
							_looseFilesProject.IsNew = false;
							waitHandler.Set();
						});
						waitHandler.WaitOne();
					}
				}

				return _looseFilesProject;
			}
		}

		public int NextProjectNumber { get; set; }
		#endregion

		#region IPrototypingEnvironment
		public bool IsEnvironmentUnstable
		{
			get
			{
				return UserRoot.Profile.IsEnvironmentUnstable;
			}
			set
			{
				UserRoot.Profile.IsEnvironmentUnstable = value;
				// The change is saved immediately, with the property name as the save description.
				_repositoryServices.SaveUserRoot("IsEnvironmentUnstable");
			}
		}

		public List<Tuple<Project, string, string>> DeletedFiles { get; set; }

		internal bool IsRestoringEnvironment { get; set; }

		internal bool IsClosingEnvironment { get; set; }
		#endregion

		internal IEnumerable<OpenItem> OpenAndSavedItems
		{
			get { return Workspace.OpenItems.Where(x => !x.IsNew); }
		}

		internal IReferenceRefactorServices ReferenceRefactorServices
		{
			get
			{
				// The factory is invoked only on first access, and its result is cached for later
				// calls.
				if (this._referenceRefactorServices == null)
				{
					this._referenceRefactorServices = this._referenceRefactorServicesFunc.Invoke();
				}
				return this._referenceRefactorServices;
			}
		}

		public Profile GetProfile()
		{
			return Profile;
		}

		public void SaveProfile(string description = null)
		{
			_repositoryServices.SaveUserRoot(description);
		}

		public IProjectOptions GetProjectOptions(Project project)
		{
			return new ProjectOptions(this, project);
		}

		public void UpdateOpenDocumentsOrder(Project project, List<DocRef> openDocs)
		{
			//update order
			//get preferences
			var preferences = UserRoot.Profile.GetPreferences(ActiveProject);
			// Moves each open document's recently-used entry to the tail, keeping the order of
			// openDocs. For example, with [A,B,C,D] and openDocs [B,D]: B is removed and inserted
			// at 3-0, giving [A,C,D,B], and i becomes 1; D is removed and inserted at 3-1, giving
			// [A,C,D,B]. References that are not found leave i unchanged.
			if (preferences != null && preferences.RecentlyUsedItems.Count > 0)
			{
				//store index
				int i = 0;

				for (int j = 0; j < openDocs.Count; j++)
				{
					var reference = preferences.RecentlyUsedItems.FirstOrDefault(x => x.Reference == openDocs[j]);

					if (reference != null)
					{
						//reference found, remove, and add at appropiate index
						preferences.RecentlyUsedItems.Remove(reference);
						preferences.RecentlyUsedItems.Insert(preferences.RecentlyUsedItems.Count - i, reference);
						i++;
					}
				}
				this._repositoryServices.SaveUserRoot("UpdateOpenDocumentsOrder");
			}
		}

		public void RefreshActiveProject()
		{
			NotifyHomeOperationStarted();
			NotifyRefreshStarted();
			// The continuation runs on the caller's synchronization context.
			// TaskScheduler.FromCurrentSynchronizationContext throws if the calling thread has
			// none.
			_repositoryServices.RefreshProject(ActiveProject).ContinueWith(OnRefreshFinished, TaskScheduler.FromCurrentSynchronizationContext());
		}

		public void OnFirstTimeIntroCompleted(FirstTimeIntroEventArgs eventArgs)
		{
			if (!eventArgs.Required)
			{
				this.UserRoot.Profile.FirstTimeIntroWasDismissed = eventArgs.Completed;
				this._repositoryServices.SaveUserRoot("FirstTimeIntroWasDismissed");
			}
		}

		public void Dispose()
		{
			// Unbinds the UI actions, then disposes only the editors that implement
			// IDocumentEditor; the open items themselves are left in the workspace.
			_uiActionManager.Unbind();
			if (Workspace != null)
			{
				foreach (var item in OpenDocuments)
				{
					var editor = item.DocumentEditor as IDocumentEditor;
					if (editor != null)
					{
						editor.Dispose();
					}
				}
			}
		}

		public bool HasUncommitedChanges(Project project)
		{
			// True when at least one modified or unsaved open item belongs to the given project.
			return !(UncommitedItems.FirstOrDefault(x => x.Project == project) == null);
		}

		public Project CreateNewProject()
		{
			var version = Features.GetMajorVersion();
			var newProject = Project.CreateProject(version);
			
			// Blocks until the repository callback supplies the created project. Its folder lives
			// under the auto-recover folder for new projects and is named from GetNewProjectName.
			using (var waitHandler = new ManualResetEvent(false))
			{
				string fileName = GetNewProjectName();
				var folder = new Folder { Name = Path.Combine(AutoRecoverServices.NewProjectsAutoRecoverFolder, fileName) };
				CreateNewProject(folder, fileName, result =>
				{
					newProject = result.Data;
					waitHandler.Set();
				});
				waitHandler.WaitOne();
			}

			return newProject;
		}

		public DataDocument GetOwnerDocument(IDocument document)
		{
			return _repositoryServices.GetOwnerDocument(document.Content);
		}

		public DataDocument GetOwnerDocument(DataObject content)
		{
			return _repositoryServices.GetOwnerDocument(content);
		}

		public Project GetParentProject(Folder folder)
		{
			Project project = null;
			var reference = BuildReference(folder);
			using (var waitHandler = new ManualResetEvent(false))
			{
				// project stays null when the load fails or when the loaded object is not a
				// Project; the caller is blocked until the callback signals.
				_repositoryServices.LoadParentProject(reference, result =>
				{
					if (result.Succeeded)
					{
						project = result.Data.DataObject as Project;
					}
					waitHandler.Set();
				});
				waitHandler.WaitOne();
			}
			return project;
		}

		public void MarkAsModified(File file)
		{
			DataContract.NotNull(file, "file");

			// Files matched by AreEqualFullNames; a file that is not open is ignored without
			// error.
			var openItem = Workspace.OpenItems.FirstOrDefault(o => o.File.AreEqualFullNames(file));

			if (openItem != null)
				openItem.MarkModified();
		}

		public bool IsModified(File file)
		{
			var openItem = Workspace.OpenItems.FirstOrDefault(o => o.File.AreEqualFullNames(file));

			return openItem != null && openItem.IsModified;
		}

		public bool IsNew(File file)
		{
			var openItem = Workspace.OpenItems.FirstOrDefault(o => o.File.AreEqualFullNames(file));

			return openItem != null && openItem.IsNew;
		}

		public bool IsOpen(File file)
		{
			// Matches by FullName using ordinal string equality, whereas the members above use
			// AreEqualFullNames.
			return OpenDocuments.Any(x => x.File.FullName == file.FullName);
		}

		public bool IsOpen(DocRef docRef)
		{
			return OpenDocuments.Any(x => x.File.Content == docRef);
		}
		
		public string GetProjectRootPath(DataObject element)
		{
			DocRef reference = DocRef.GetDocumentId(element);
			
			// Returns an empty string when the element has no document reference.
			if (reference == null || !(reference is DocRef))
			{
				return string.Empty;
			}

			return reference.RootPath;
		}

		public File GetContentFile(DataObject dataObject)
		{
			var document = _repositoryServices.GetOwnerDocument(dataObject);
			
			// Null when the data object has no owner document in the repository.
			if (document == null)
			{
				return null;
			}
			
			return File.GetSource(document.RootObject);
		}
		
		public File CreateNewDocument(IFolder parent, DocumentType documentType, RepositoryOptions options, string baseName = null,
			CreateDocumentOptions documentOptions = null, bool save = false, bool checkNameInSubFolders = true)
		{
			//
			// Get the latest IDocumentServices
			//
			var documentServices = _documentTypeServices.GetDocumentServices(documentType);

			//
			// Instantiate a new document of the required type
			//

			IDocument document;

			// Content supplied in the options is used as is, but only if its type matches;
			// otherwise an ArgumentException is raised. Without such content, the document
			// services create fresh content for the parent.
			if (documentOptions != null && documentOptions.Content != null)
			{
				if (documentOptions.Content.DocumentType != documentType)
				{
					throw DataContract.RaiseArgumentException("documentOptions", "Document options content type does not match given document type: expected {0} and to {1}.", documentType, documentOptions.Content.DocumentType);
				}

				document = documentOptions.Content;
			}
			else
			{
				document = documentServices.CreateNewContent(parent, documentOptions);
			}

			//
			// Get the name for the new file
			//
			var extension = documentServices.FileExtension;

			// A null or empty baseName falls back to the extension's NewFilePrefix.
			string name = GetNewFileName(parent, string.IsNullOrEmpty(baseName) ? extension.NewFilePrefix : baseName, extension.Extension, checkNameInSubFolders);
			
			//
			// Notify project/file is created
			//
			var project = parent.Project;
			// The owning project becomes active before the file is created, so that the
			// notifications that follow refer to it.
			if (project != null)
				NotifyActiveProjectChanged(project);

			//
			// Update the repository
			//
			var file = CreateNewVersionableFile(parent, name, document.Content, options);

			// Set prototype start screen
			if (project != null &&
				extension.Extension == _documentTypeServices.GetDocumentServices(DocumentType.Screen).FileExtension.Extension &&
				project.StartScreens.Count == 0)
			{
				AddStartScreen(file, project);
			}

			//
			// Save content for the file
			//
			if (save)
			{
				// The save result is discarded by the empty callback.
				Save(file, false, false, false, x => { });
			}

			//
			// Notify client of new file
			//
			NotifyDocumentCreated(file);

			return file;
		}

		public bool SetDefaultViewport(DeviceInfo deviceInfo, Dimensions size, Project project)
		{
			// A null project returns false. A request that matches the current device id,
			// orientation and viewport returns true without writing.
			if (project == null)
			{
				return false;
			}
			else
			{
				//
				// Check for no-op
				//
				if (project.Defaults.Device.Id == deviceInfo.Id
					&& project.Defaults.Device.Orientation == deviceInfo.Orientation
					&& size == project.Defaults.Viewport)
				{
					return true;
				}
			}

			string deviceId = project.Defaults.Device.Id;
			DeviceOrientation orientation = project.Defaults.Device.Orientation;
			var viewport = project.Defaults.Viewport;

			// The new values are applied in memory first. Only projects that are not new are
			// written, and a failed write restores the saved old values and returns false.
			project.Defaults.Device.Id = deviceInfo.Id;
			project.Defaults.Device.Orientation = deviceInfo.Orientation;
			project.Defaults.Viewport = size;

			try
			{
				if (!project.IsNew)
				{
					SaveReference(project.ProjectFile.Content, project);
				}
			}
			catch (Exception ex)
			{
				project.Defaults.Device.Id = deviceId;
				project.Defaults.Device.Orientation = orientation;
				project.Defaults.Viewport = viewport;

				_Log.Error("Couldn't write project defaults", ex);
				return false;
			}

			return true;
		}

		public ProjectHomeSortType GetProjectHomeSortType(Project project)
		{
			return project.ProjectHomeSortType;
		}

		public void SetProjectHomeSortType(Project project, ProjectHomeSortType value)
		{
			// On a write failure the error is logged but the new value stays in memory, unlike
			// SetDefaultViewport, which restores the old values.
			if (project.ProjectHomeSortType != value)
			{
				project.ProjectHomeSortType = value;
				try
				{
					if (!project.IsNew)
					{
						SaveReference(project.ProjectFile.Content, project);
					}
				}
				catch (Exception ex)
				{
					_Log.Error("Couldn't write ProjectHomeSortType.", ex);
				}
			}
		}

		public bool AddStartScreen(File file, Project project)
		{
			var startScreen = file.Content;
			// A screen that is already a start screen is not added again and the call returns
			// true. If the write fails, the addition is undone and the call returns false.
			if (!project.StartScreens.Contains(startScreen))
			{
				project.StartScreens.Add(startScreen);
				try
				{
					if (!project.IsNew)
					{
						SaveReference(project.ProjectFile.Content, project);
					}
				}
				catch (Exception)
				{
					project.StartScreens.Remove(startScreen);
					return false;
				}
			}
			return true;
		}

		public bool Activate(File file, object parameter = null)
		{
			DataContract.NotNull(file, "file");

			// An open item is looked for first and activates both itself and its project. If none
			// matches, the file is matched against open project files. The call returns false when
			// neither matches.
			var item = _workspace.OpenItems.Find(o => o.File.AreEqualFullNames(file));

			if (item != null)
			{
				NotifyActiveDocumentChanged(item, parameter);
				NotifyActiveProjectChanged(item.Project);
				return true;
			}
			else
			{
				var project = _workspace.OpenProjects.Find(o => o.ProjectFile.AreEqualFullNames(file));
				if (project != null)
				{
					NotifyActiveProjectChanged(project);
					return true;
				}
			}

			return false;
		}

		public bool Deactivate(OpenItem openItem)
		{
			// Only the active document can be deactivated; for any other item nothing changes and
			// false is returned.
			if (openItem == ActiveDocument)
			{
				NotifyActiveDocumentChanged(null);
				return true;
			}

			return false;
		}

		public void SaveCurrentAs(File updatedItemFile, AsyncCallback<SaveResult> callback)
		{
			DataContract.NotNull(updatedItemFile, "updatedItemFile");
			DataContract.NotNull(callback, "callback");

			// Throws when no document is active; otherwise the active document's content is saved
			// into the given file.
			OpenItem item = ActiveDocument;
			if (item == null)
				throw new InvalidOperationException(SR.NoCurrentItem);

			Save(ActiveDocument, ActiveDocument.Content, updatedItemFile, callback);
		}
	}
}
