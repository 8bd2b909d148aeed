namespace Infragistics.Prototypes.Shell.UnsavedItems
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Linq;
	using System.Windows.Media;
	using Infragistics.Prototypes.Activation;
	using Infragistics.Prototypes.Extensions;
	using Infragistics.Prototypes.Extensions.Commands;
	using Infragistics.Prototypes.Extensions.Mvc;
	using Infragistics.Prototypes.Formats.Balsamiq;
	using Infragistics.Prototypes.Model;
	using Infragistics.Prototypes.Model.Files;
	using Infragistics.Prototypes.Model.Ide;
	using Infragistics.Prototypes.Services;
	using Infragistics.Prototypes.Services.Events;
	using Infragistics.Prototypes.Shell.Behaviors.DragDrop;
	using Infragistics.Prototypes.Shell.Controls;
	using Infragistics.Prototypes.Shell.Controls.FolderPicker;
	using Infragistics.UX.Logging;

	/// <summary>
	/// View model for the UnsavedDocumentsDialog that allows saving the present unsaved documents.
	/// </summary>
	public class UnsavedDocumentsViewModel : ViewModelBase
	{
		#region Fields

		private readonly string _defaultSaveFolder;
		private readonly IEnumerable<OpenItem> _allProjectOpenItems;
		private readonly Func<DocumentType, string> _documentPrefixResolver;
		private readonly Controls.ProjectTreeViewModel _projectTreeViewModel;
		private readonly IShellServices _shellServices;

		private ImageSource _currentThumbnailImage;
		private Project _project;
		private string _folder;
		private bool _invokedFromCloseAction;
		private bool _closingEnvironment;
		private bool _isFolderSet;

		private string _name;
		private EventHandler<UnsavedDocumentsResultEventArgs> _doneEvent;
		private EventHandler<EventArgs> _folderPickerDoneEvent;
		#endregion //Fields

		#region Properties
		#region Public Properties

		/// <summary>
		/// Gets or sets the Relay command for the browse folder command.
		/// </summary>
		public RelayCommand BrowseCommand { get; set; }

		/// <summary>
		/// Gets or sets the name of the project.
		/// </summary>
		public string Name
		{
			get { return _name; }
			set
			{
				_name = value;
				this.RaisePropertyChanged(() => this.Name);
			}
		}

		/// <summary>
		/// Gets or sets the folder to save the project or documents.
		/// </summary>
		public string Folder
		{
			get
			{
				return _folder;
			}
			set
			{
				_folder = value;
				foreach (var item in this.UnsavedItems)
				{
					item.ParentFolderUpdated();
				}
				// The name is the text after the last separator, so the project name follows the
				// folder's last segment. If there is no separator, LastIndexOf returns -1 and the
				// whole folder string becomes the name. Items are told about the new parent folder
				// before Name changes.
				var lastBackSlashIndex = Folder.LastIndexOf(FileExtensions.Separator, StringComparison.Ordinal);
				Name = Folder.Substring(lastBackSlashIndex + 1, Folder.Length - lastBackSlashIndex - 1);
				this.RaisePropertyChanged(() => this.Folder);
			}
		}

		/// <summary>
		/// Gets a value indicating whether discard all can be called or not.
		/// </summary>
		public bool CanDiscardAll
		{
			get
			{
				if (this.Project != null)
				{
					// A new project with exactly one unsaved item cannot be discarded when the
					// dialog was opened from a plain save. The user has to pick a folder or
					// cancel.
					if (!_invokedFromCloseAction && !ClosingEnvironment && this.Project.IsNew && this.UnsavedItems.Count == 1)
					{
						return false;
					}
					// When there is more than one item, or the dialog comes from a close action,
					// discarding is allowed. Without a project it is always allowed.
					return this.UnsavedItems.Count > 1 || this.Project.IsNew || _invokedFromCloseAction || ClosingEnvironment;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets a value indicating whether there are any unsaved items that can be saved or not.
		/// </summary>
		public bool CanSave
		{
			get
			{
				if (this.Project != null)
				{
					// A saved project that is not for loose files can save straight away. A new or
					// loose-files project needs a folder first.
					if ((!this.Project.IsNew && !this.Project.IsForLooseFiles) || IsFolderSet)
					{
						// A new or loose-files project with its folder set can save even when
						// every item is discarded. A saved project needs at least one item still
						// kept.
						if (this.Project.IsNew || this.Project.IsForLooseFiles)
						{
							return true;
						}
						return this.UnsavedItems.Any(
							x => !x.IsDiscarded);
					}
					return false;
				}
				return true;
			}
		}

		/// <summary>
		/// Gets the discard all button label.
		/// </summary>
		public string DiscardAllLabel
		{
			get
			{
				if (this.Project != null)
				{
					if (this.UnsavedItems.Count <= 1)
					{
						return SR.UnsavedDialog_Discard;
					}
					else
					{
						return SR.UnsavedDialog_DiscardAll;
					}
				}
				return SR.UnsavedDialog_DiscardAll;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the any of the unsaved items folders is set or not.
		/// </summary>
		public bool IsFolderSet
		{
			get
			{
				return _isFolderSet;
			}
			set
			{
				_isFolderSet = value;
				this.RaisePropertyChanged(() => this.IsFolderSet);
				this.RaisePropertyChanged(() => this.CanSave);
				foreach (var item in this.UnsavedItems)
				{
					item.RaisePropertyChanged(() => item.IsEnabled);
				}
				this.RaisePropertyChanged(() => this.FolderUnsetTitle);
			}
		}

		/// <summary>
		/// Gets the folder title label.
		/// </summary>
		public string FolderUnsetTitle
		{
			get
			{
				// Project is dereferenced without a null check, so this getter assumes Project has
				// been assigned.
				if (Project.IsForLooseFiles && !_invokedFromCloseAction)
				{
					return SR.UnsavedDialog_SaveAsTitle;
				}
				return SR.UnsavedDialog_ProjectNewTitle;
			}
		}

		/// <summary>
		/// Gets the collections of UnsavedDevice for the items present.
		/// </summary>
		public ObservableCollection<UnsavedDevice> UnsavedDevices { get; private set; }

		/// <summary>
		/// Gets the collection of unsaved document view models with information of modified or new documents.
		/// </summary>
		public ObservableCollection<UnsavedDocumentItemViewModel> UnsavedItems { get; private set; }

		/// <summary>
		/// Gets the current Thumbnail image for the selected item.
		/// </summary>
		public ImageSource CurrentThumbnailImage
		{
			get
			{
				return _currentThumbnailImage;
			}
			internal set
			{
				_currentThumbnailImage = value;
				this.RaisePropertyChanged(() => this.CurrentThumbnailImage);
			}
		}

		#endregion //Public Properties
		#region Internal Properties

		internal IEnumerable<UnsavedDocumentItemViewModel> UnsavedNotDiscardedItems
		{
			get { return this.UnsavedItems.Where(x => !x.IsDiscarded); }
		}

		internal IEnumerable<UnsavedDocumentItemViewModel> UnsavedDiscardedItems
		{
			get { return this.UnsavedItems.Where(x => x.IsDiscarded); }
		}

		/// <summary>
		/// Gets or sets a value indicating whether the modal has been opened from close action.
		/// </summary>
		internal bool InvokedFromCloseAction
		{
			get
			{
				return _invokedFromCloseAction;
			}
			set
			{
				_invokedFromCloseAction = value;
				this.RaisePropertyChanged(() => this.CanDiscardAll);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the modal has been opened from save action.
		/// </summary>
		internal bool InvokedFromSaveAsAction { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether the environment is being closed or not.
		/// </summary>
		internal bool ClosingEnvironment
		{
			get
			{
				return _closingEnvironment;
			}
			set
			{
				_closingEnvironment = value;
				this.RaisePropertyChanged(() => this.CanDiscardAll);
			}
		}

		internal Project Project
		{
			get
			{
				return _project;
			}
			set
			{
				_project = value;
				// A new project gets the default save folder plus its own name as its folder. Any
				// other project keeps the parent folder of its project file.
				Folder = _project.IsNew ? _defaultSaveFolder + FileExtensions.Separator + _project.Name : _project.ProjectFile.ParentFolder.ToString();
				// The folder counts as chosen for a saved project that is not for loose files. It
				// also counts for a loose-files project opened from a close or environment-closing
				// action. A new project starts unset until the user browses.
				IsFolderSet = (!_project.IsForLooseFiles && !_project.IsNew) || (_project.IsForLooseFiles && (_invokedFromCloseAction || ClosingEnvironment));
				// Setting Folder above already set Name to the last folder segment. Here that is
				// replaced by the project's own name except for a new, non-loose project, which
				// keeps the segment from its default folder.
				if (Project != null && (Project.IsForLooseFiles || !Project.IsNew))
				{
					Name = Project.Name;
				}
				this.RaisePropertyChanged(() => this.CanDiscardAll);
			}
		}
		#endregion //Internal Properties
		#endregion //Properties

		#region Constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="UnsavedDocumentsViewModel"/> class.
		/// </summary>
		public UnsavedDocumentsViewModel()
		{
			this.UnsavedItems = new ObservableCollection<UnsavedDocumentItemViewModel>();
			this.BrowseCommand = new RelayCommand(this.OnBrowseFolder);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="UnsavedDocumentsViewModel" /> class.
		/// </summary>
		public UnsavedDocumentsViewModel(
			IShellServices services,
			IThumbnailServices thumbnailServices,
			Func<DocumentType, string> documentPrefixResolver,
			Project project,
			IEnumerable<OpenItem> unsavedItems,
			IEnumerable<OpenItem> allProjectOpenItems,
			string defaultSaveFolder,
			Controls.ProjectTreeViewModel projectTreeViewModel,
			bool invokedFromCloseAction,
			bool closingEnvironment,
			bool invokedFromSaveAsAction)
			: this()
		{
			_shellServices = services;
			_defaultSaveFolder = defaultSaveFolder;
			_allProjectOpenItems = allProjectOpenItems;
			_documentPrefixResolver = documentPrefixResolver;
			_projectTreeViewModel = projectTreeViewModel;
			// These flags must be set before Project, because the Project setter reads them to
			// compute IsFolderSet and CanDiscardAll.
			ClosingEnvironment = closingEnvironment;
			InvokedFromCloseAction = invokedFromCloseAction;
			InvokedFromSaveAsAction = invokedFromSaveAsAction;
			Project = project;
			if (unsavedItems != null)
			{
				foreach (var item in unsavedItems)
				{
					// Only modified or new items become entries, so open items with nothing to
					// save never appear in the dialog.
					if (!item.IsModified && !item.IsNew)
					{
						continue;
					}
					var tmpUnsavedDocument = new UnsavedDocumentItemViewModel(thumbnailServices, services, item, this);
					tmpUnsavedDocument.Bind();
					this.UnsavedItems.Add(tmpUnsavedDocument);
				}
			}
			// If no item qualified, UnsavedDevices stays null and nothing is highlighted. Code
			// touching UnsavedDevices must allow for that.
			if (this.UnsavedItems.Count > 0)
			{
				//Populate TreeView with initial info
				BuildUnsavedDevices(this.UnsavedItems);
				this.CurrentThumbnailImage = this.UnsavedItems.First().ThumbnailImage;
				Highlight(this.UnsavedItems.First());
			}
		}
		#endregion //Constructor

		#region Events

		/// <summary>
		/// Event raised when the unsaved documents process has been done.
		/// </summary>
		public event EventHandler<UnsavedDocumentsResultEventArgs> Done
		{
			add { this._doneEvent += value; }
			remove { this._doneEvent -= value; }
		}

		/// <summary>
		/// Event raised when an action that involves loading a folder picker has been performed
		/// </summary>
		public event EventHandler<EventArgs> FolderPickerDone
		{
			add { this._folderPickerDoneEvent += value; }
			remove { this._folderPickerDoneEvent -= value; }
		}
		#endregion //Events

		#region Event Handlers

		/// <summary>
		/// Called when a project rename action has ocurred
		/// </summary>
		/// <param name="projectActionEventArgs">Aggregated event arguments.</param>
		public void OnProjectRenamed(ProjectActionEventArgs projectActionEventArgs)
		{
			this.Name = projectActionEventArgs.Project.Name;
		}
		#endregion //Event Handlers

		#region Methods
		#region Internal Methods

		/// <summary>
		/// Initiates the save process for the next project or item that needs to be saved.
		/// </summary>
		internal void Save()
		{
			this.ValidateUnsavedItems(
			   result =>
			   {
				   if (result.IsYes)
				   {
					   // Save runs only after every validation passes, or when every item is
					   // discarded. A No result ends here with no Done event, so the dialog stays
					   // open.
					   var unsavedItemResults = new Collection<UnsavedDocumentResultAction>();
					   var fullPath = this.Folder;
					   var unsavedData = new UnsavedProjectResultAction
					   {
						   FullSavePath = this.Folder,
						   Name = this.Name,
					   };
					   // The project file goes directly in the chosen folder, under the name shown
					   // in the dialog.
					   unsavedData.File = File.Create(fullPath, string.Empty, unsavedData.Name, Project.FileExtension);
					   foreach (var unsavedItem in this.UnsavedItems)
					   {
						   // For a loose-files project closed from a close action, the item's
						   // relative path acts as the root folder and the separator as the path.
						   // Otherwise every file sits under the dialog folder at its relative
						   // path.
						   var file = _invokedFromCloseAction ?
							File.Create(this.Project.IsForLooseFiles ? unsavedItem.RelativePath : fullPath, this.Project.IsForLooseFiles ? FileExtensions.Separator : unsavedItem.RelativePath, unsavedItem.Name, unsavedItem.Item.File.Extension) :
							File.Create(fullPath, unsavedItem.RelativePath, unsavedItem.Name, unsavedItem.Item.File.Extension);
						   file.Content = this._shellServices.EnvironmentServices.RepositoryServices.BuildReference(file);
						   // Discarded items are reported too, with Discard set, so the receiver
						   // sees every entry and can tell saved from dropped.
						   var result1 = new UnsavedDocumentResultAction
						   {
							   Discard = unsavedItem.IsDiscarded,
							   Item = unsavedItem.Item,
							   FullSavePath = unsavedItem.FullPath,
							   File = file,
							   Name = unsavedItem.Name,
						   };
						   unsavedItemResults.Add(result1);
					   }

					   if (_doneEvent != null)
					   {
						   _doneEvent(this, UnsavedDocumentsResultEventArgs.Save(unsavedData, unsavedItemResults));
					   }
				   }
			   });
		}

		/// <summary>
		/// Discards all of the unsaved documents and raises a Discarded event.
		/// </summary>
		internal void DiscardAll()
		{
			// Every item is marked discarded first, so the Discard flag in each result is always
			// true.
			foreach (var item in this.UnsavedItems)
			{
				item.IsDiscarded = true;
			}

			var unsavedItemResults = new Collection<UnsavedDocumentResultAction>();
			foreach (var unsavedItem in this.UnsavedItems)
			{
				var result = new UnsavedDocumentResultAction
				{
					Discard = unsavedItem.IsDiscarded,
					Item = unsavedItem.Item,
					Name = unsavedItem.Name,
				};
				unsavedItemResults.Add(result);
			}
			if (_doneEvent != null)
			{
				_doneEvent(this, UnsavedDocumentsResultEventArgs.DiscardAll(unsavedItemResults));
			}
		}

		/// <summary>
		/// Notifies that operation should be aborted.
		/// </summary>
		internal void Cancel()
		{
			if (_doneEvent != null)
			{
				_doneEvent(this, UnsavedDocumentsResultEventArgs.Cancel);
			}
		}

		/// <summary>
		/// Highlights the UnsavedItem when hovering the move to relative path prompt.
		/// </summary>
		/// <param name="unsavedItem">Item to highlight.</param>
		internal void Highlight(UnsavedDocumentItemViewModel unsavedItem)
		{
			foreach (var item in this.UnsavedItems)
			{
				// Highlighting only applies when there are several items. With a single item none
				// is marked as hovered.
				item.IsHovered = this.UnsavedItems.Count > 1 && item == unsavedItem;
			}
		}

		/// <summary>
		/// Removes the discarded document from the UnsavedDevices collection, saving once all documents are discarded.
		/// </summary>
		/// <param name="unsavedDocumentItemViewModel">View Model to discard.</param>
		internal void DiscardDocument(UnsavedDocumentItemViewModel unsavedDocumentItemViewModel)
		{
			// Once the last item is discarded, Save runs. With every item discarded, validation is
			// skipped and Done fires at once. The device-tree clean-up below still runs
			// afterwards.
			if (this.UnsavedItems.All(x => x.IsDiscarded))
			{
				// All items have been discarded, so complete the save
				this.Save();
			}

			// The item leaves its device group, and an empty group is removed, so the tree never
			// shows a device with no documents.
			var device = this.UnsavedDevices.FirstOrDefault(x => x.Device == unsavedDocumentItemViewModel.Device);
			if (device != null)
			{
				device.UnsavedItems.Remove(unsavedDocumentItemViewModel);
				if (device.UnsavedItems.Count == 0)
				{
					this.UnsavedDevices.Remove(device);
				}
			}
		}
		#endregion // Internal Methods
		#region Protected Methods

		/// <summary>
		/// Called when target has been bound.
		/// </summary>
		protected override void OnBind()
		{
			// call base
			base.OnBind();

			// listen to event aggregator
			if (this._shellServices != null)
			{
				//Subscribe to project renamed events
				this._shellServices
					.EventAggregator
						.GetEvent<ProjectRenamedEvent>()
							.Subscribe(this.OnProjectRenamed);
			}
		}

		/// <summary>
		/// Called when target has been unbound.
		/// </summary>
		protected override void OnUnbind()
		{
			// unlisten to event aggregator
			if (this._shellServices != null)
			{
				this._shellServices
					.EventAggregator
						.GetEvent<ProjectRenamedEvent>()
							.Unsubscribe(this.OnProjectRenamed);
			}

			// unbind the dialogs
			foreach (var item in this.UnsavedItems)
			{
				item.Unbind();
			}
			// Items are unbound and cleared so that a rebind does not keep handlers from the
			// earlier session.
			this.UnsavedItems.Clear();

			// call base
			base.OnUnbind();
		}
		#endregion // Protected Methods
		#region Private Methods

		[LocalizationRequired(false)]
		private void OnBrowseFolder()
		{
			FolderPickerDialog.Show(SR.FolderPicker_PickProjectFolder, this.Folder, _shellServices.EventAggregator, this.OnFolderSelected, false);
		}

		[LocalizationRequired(false)]
		private void OnFolderSelected(FolderPickerResultEventArgs result)
		{
			if (result.IsOk)
			{
				//The Project could exist already, check for it
				var projectsInFolder = _shellServices.GetParentProject(new Folder { Name = result.Folder });
				// With no project in the chosen folder, a temporary project named after the folder
				// is built only to preview the tree. It gets a random folder name so it cannot
				// point at a real project file.
				if (projectsInFolder == null)
				{
					this.Folder = result.Folder;
					this.IsFolderSet = true;

					var newProject = Project.CreateProject(Features.GetMajorVersion());
					var folder = new Folder { Name = Guid.NewGuid().ToString() };
					var targetFile = new File(folder, this.Name + Project.FileExtension);

					File.SetSource(newProject, targetFile);

					newProject.Name = this.Name;
					_projectTreeViewModel.Refresh(_shellServices, newProject, false, true);
				}
				else
				{
					_projectTreeViewModel.Refresh(_shellServices, projectsInFolder, false, true);
					this.IsFolderSet = true;
					// When a project exists, the dialog switches to that project's root folder and
					// name. The IsFolderSet assignment just before has already raised CanSave and
					// each item's IsEnabled.
					this.Folder = projectsInFolder.ProjectFile.RootFolder.FullName;
					foreach (var unsavedItemViewModel in this.UnsavedNotDiscardedItems)
					{
						if (unsavedItemViewModel.IsEnabled)
						{
							// Each enabled item keeps the picked subfolder as its relative path
							// under the project root, so saving into a nested folder still places
							// files there.
							unsavedItemViewModel.RelativePath = FileExtensions.MakeRelativePath(this.Folder, result.Folder);
						}
					}
					this.Name = projectsInFolder.Name;
				}
			}
			// The tree selection is cleared and FolderPickerDone fires whether or not the picker
			// was confirmed.
			_projectTreeViewModel.UnselectAllFolders(false);
			if (_folderPickerDoneEvent != null)
			{
				_folderPickerDoneEvent(this, new EventArgs());
			}
		}

		private void ValidateUnsavedItems(Action<NotificationResultEventArgs> callback)
		{
			// skip the validation when every unsaved item has been discarded
			var allItemsDiscarded = (this.UnsavedItems != null &&
				this.UnsavedItems.Count > 0 &&
				this.UnsavedItems.FirstOrDefault(x => !x.IsDiscarded) == null);
			if (allItemsDiscarded)
			{
				callback.Invoke(NotificationResultEventArgs.Yes);
				return;
			}

			//Validate file path
			if (!this.ValidateProjectPath())
			{
				callback.Invoke(NotificationResultEventArgs.No);
				return;
			}

			//Check if file names are valid based on filesystem rules
			if (!this.ValidateProjectFilesSyntax())
			{
				callback.Invoke(NotificationResultEventArgs.No);
				return;
			}

			//Check if file paths are duplicated
			if (!this.ValidateRepeatedProjectFilesNames())
			{
				callback.Invoke(NotificationResultEventArgs.No);
				return;
			}

			//Check if files are already in use by currently opened projects
			if (!this.ValidateOpenProjectFiles())
			{
				callback.Invoke(NotificationResultEventArgs.No);
				return;
			}

			//Check if some files already exist
			this.ValidateExistingProjectFiles(callback);
		}

		private bool ValidateProjectFilesSyntax()
		{
			foreach (var unsavedItemViewModel in UnsavedNotDiscardedItems)
			{
				if (string.IsNullOrEmpty(unsavedItemViewModel.Name))
				{
					_shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_DocumentsNameRequired);
					return false;
				}
				if (!FileExtensions.IsValidFileName(unsavedItemViewModel.Name))
				{
					_shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorDocumentNameNotValid(unsavedItemViewModel.Name));
					return false;
				}
				// The length check covers the whole path, so a long folder can reject a short
				// name.
				var fullPath = this.Folder + FileExtensions.Separator + unsavedItemViewModel.Name + unsavedItemViewModel.Item.File.Extension;
				if (!FileExtensions.IsValidFileLength(fullPath))
				{
					_shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorDocumentNameExceedsAllowedLength(unsavedItemViewModel.Name));
					return false;
				}
				// Loose files need an absolute path, or the bare separator meaning the root.
				// Project files need a valid relative path, or the separator.
				if (unsavedItemViewModel.Item.Project.IsForLooseFiles)
				{
					if (!string.IsNullOrEmpty(unsavedItemViewModel.RelativePath) &&
						FileExtensions.IsValidAbsolutePath(unsavedItemViewModel.RelativePath))
					{
						continue;
					}
					if (unsavedItemViewModel.RelativePath == FileExtensions.Separator)
					{
						continue;
					}
					_shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorDocumentPathNotValid(unsavedItemViewModel.Name, unsavedItemViewModel.RelativePath));
					return false;
				}
				if ((string.IsNullOrEmpty(unsavedItemViewModel.RelativePath) ||
				     !FileExtensions.IsValidRelativePath(unsavedItemViewModel.RelativePath)) &&
				    unsavedItemViewModel.RelativePath != FileExtensions.Separator)
				{
					_shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorDocumentPathNotValid(unsavedItemViewModel.Name, unsavedItemViewModel.RelativePath));
					return false;
				}
			}
			return true;
		}

		private void ValidateExistingProjectFiles(Action<NotificationResultEventArgs> callback)
		{
			var existingFilesString = string.Empty;

			foreach (var unsavedItemViewModel in UnsavedNotDiscardedItems)
			{
				// Only new items can overwrite a file on disk. Modified items are expected to
				// replace their own file.
				if (!unsavedItemViewModel.Item.IsNew)
				{
					continue;
				}
				var fileFullPath = unsavedItemViewModel.FullPathWithSeparator + unsavedItemViewModel.Name + unsavedItemViewModel.Item.File.Extension;
				if (System.IO.File.Exists(fileFullPath))
				{
					existingFilesString += String.IsNullOrEmpty(existingFilesString) ?
						(unsavedItemViewModel.RelativePathWithSeparator + unsavedItemViewModel.Name) :
						Environment.NewLine + unsavedItemViewModel.RelativePathWithSeparator + unsavedItemViewModel.Name;
				}
			}

			if (!String.IsNullOrEmpty(existingFilesString))
			{
				// The user's Yes or No answer is passed straight on as the validation result, so
				// confirming allows overwriting.
				_shellServices.NotificationServices.Show(
					NotificationType.YesNo,
					SR.UnsavedDialog_ErrorFilesAlreadyExist + Environment.NewLine + Environment.NewLine + existingFilesString,
					callback);
				return;
			}
			callback.Invoke(NotificationResultEventArgs.Yes);
		}

		private bool ValidateOpenProjectFiles()
		{
			var existingItemsInUse = string.Empty;

			if (_allProjectOpenItems != null && _allProjectOpenItems.Any())
			{
				foreach (var unsavedItem in this.UnsavedNotDiscardedItems)
				{
					var unsavedItemPath = unsavedItem.FullPathWithSeparator;
					// A new open item clashes only when this item is at the root and the name plus
					// extension match without regard to case. A saved open item clashes when its
					// full path matches. The item is never compared with itself.
					var existingItem = _allProjectOpenItems.FirstOrDefault(
						x => x != unsavedItem.Item &&
							((x.IsNew &&
							unsavedItem.RelativePath == FileExtensions.Separator &&
							x.Name.ToLowerSafe() + x.File.Extension == unsavedItem.Name.ToLowerSafe() + unsavedItem.Item.File.Extension) ||
							(!x.IsNew &&
							x.File.FullName.ToLowerSafe() == (unsavedItemPath + unsavedItem.Name + unsavedItem.Item.File.Extension).ToLowerSafe())));

					//If existing item references same name and extension of unsaved item (so it is the same item) but is inside unsaved discarded items, don't validate it
					if (existingItem != null &&
					   !this.UnsavedDiscardedItems.Any(x => x.Item == existingItem))
					{
						var documentPrefixTranslated = this._documentPrefixResolver(unsavedItem.Item.DocumentType);
						existingItemsInUse = existingItemsInUse + Environment.NewLine + SR.UnsavedDialog_ErrorDocumentInUse(documentPrefixTranslated, unsavedItem.RelativePath, unsavedItem.Name, existingItem.IsNew ? existingItem.Name : existingItem.File.FullName);
					}
				}
			}

			if (!string.IsNullOrEmpty(existingItemsInUse))
			{
				_shellServices.NotificationServices.WarningPopup(
					SR.UnsavedDialog_ErrorDocumentsAlreadyInUse + Environment.NewLine + existingItemsInUse);
				return false;
			}
			return true;
		}

		private bool ValidateRepeatedProjectFilesNames()
		{
			var uniqueNamesList = new HashSet<string>();
			var existingItemsWithSameName = string.Empty;

			// Only entries whose relative path, name and extension repeat without regard to case
			// are kept. The HashSet below lists each duplicate once. For example, two items "\a"
			// with ".x" give a single "\a" line.
			var items = this.UnsavedNotDiscardedItems.OrderBy(x => x.RelativePath + x.Name + x.Item.File.Extension).WhereRepeated(x => (x.RelativePath + x.Name + x.Item.File.Extension).ToLowerSafe());

			foreach (var unsavedItemViewModel in items)
			{
				var fileRelativePath = unsavedItemViewModel.RelativePath + unsavedItemViewModel.Name;
				if (!uniqueNamesList.Contains(fileRelativePath))
				{
					uniqueNamesList.Add(fileRelativePath);
					existingItemsWithSameName = existingItemsWithSameName + (string.IsNullOrEmpty(existingItemsWithSameName) ? fileRelativePath : Environment.NewLine + fileRelativePath);
				}
			}

			if (!string.IsNullOrEmpty(existingItemsWithSameName))
			{
				_shellServices.NotificationServices.WarningPopup(
					SR.UnsavedDialog_ErrorEachProjectFileMustHaveADifferentName(existingItemsWithSameName));
				return false;
			}
			return true;
		}

		private bool ValidateProjectPath()
		{
			// Test runs skip path checks, so tests do not depend on the local file system.
			if (AppConfig.TestRun)
			{
				return true;
			}
			//Check if project name is valid based on filesystem rules
			if (!this.Project.IsForLooseFiles)
			{
				if (string.IsNullOrEmpty(this.Folder) ||
					!FileExtensions.IsValidAbsolutePath(this.Folder) ||
					!FileExtensions.IsWritablePath(this.Folder))
				{
					_shellServices.NotificationServices.WarningPopup(SR.UnsavedDialog_ErrorProjectPathNotValid(Folder));
					return false;
				}
			}
			return true;
		}

		private void BuildUnsavedDevices(IEnumerable<UnsavedDocumentItemViewModel> unsavedItems)
		{
			this.UnsavedDevices = new ObservableCollection<UnsavedDevice>();
			foreach (var unsavedItem in unsavedItems)
			{
				//We need to show the nodes grouped by device, check if device node already exists
				var unsavedDevice = this.UnsavedDevices.FirstOrDefault(x => x.Device == unsavedItem.Device);

				if (unsavedDevice == null)
				{
					unsavedDevice = new UnsavedDevice
					{
						Device = unsavedItem.Device,
						UnsavedItems = new ObservableCollection<UnsavedDocumentItemViewModel>
						{
							unsavedItem
						},
					};
					this.UnsavedDevices.Add(unsavedDevice);
				}
				else
				{
					unsavedDevice.UnsavedItems.Add(unsavedItem);
				}
			}
		}
		#endregion //Private Methods
		#endregion //Methods
	}
}
