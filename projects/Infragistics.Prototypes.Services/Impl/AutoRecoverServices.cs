namespace Infragistics.Prototypes.Services.Impl
{
	using Infragistics;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reflection;
using System.Text;
using Events;
using Extensions;
using Extensions.Events;
using Model;
using Model.Files;
using Model.Ide;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
	using Infragistics.UX.Logging;
	using Prototypes;
	using File = System.IO.File;

	/// <summary>
	/// Provides information about recent documents and projects
	/// </summary>
	public class AutoRecoverServices : IAutoRecoverServices
	{
		/// <summary>
		/// Name of the Folder which contains files and folders that should be ignored from project, such as project file, auto-created folders for autorecover and archive
		/// </summary>
		public const string AutoRecoverFolderName = ".autoRecover";

		/// <summary>
		/// AutoRecover folder for new projects and new documents.
		/// </summary>
		public const string AutoRecoverNewFolder = ".new";

		/// <summary>
		/// Autorecover folder for current project. New documents are placed in .autorecover/.new subfolder
		/// </summary>
		public static string NewProjectsAutoRecoverFolder { get; set; }
		/// <summary>
		/// AutorecoverFolder
		/// </summary>
		public static string AutoRecoverFolder { get; set; }

		readonly IDocumentTypeServices _documentTypeServices;
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(AutoRecoverServices));
		private readonly object _syncBackup = new object();
		private readonly DataXmlWriterSettings _writerSettings;
		private readonly int _backupInterval;
		private System.Threading.Timer _timer;
		private string _installationId;
		private bool _backupInProgress;
		private bool _exitBackup;

		/// <summary>
		/// New instance of <see cref="AutoRecoverServices"/>
		/// </summary>
		/// <param name="eventAggregator"></param>
		/// <param name="documentTypeServices">Exposed types from each product registered</param>
		/// <param name="projectsDefaultFolder">Default projects folder path</param>
		/// <param name="backupInterval">After every iteration of an interval, backup the content</param>
		public AutoRecoverServices(IEventAggregator eventAggregator, IDocumentTypeServices documentTypeServices, string projectsDefaultFolder, int backupInterval = 10000)
		{
			this._writerSettings = new DataXmlWriterSettings(true, DataXmlFormat.Beautified)
			{
				HonorContentProperties = false
			};

			this.ProjectsToBackup = new ProjectsToBackup();

			eventAggregator.GetEvent<ProjectSavedEvent>().Subscribe(OnProjectSaved);
			eventAggregator.GetEvent<ProjectClosedEvent>().Subscribe(OnProjectClosed);
			eventAggregator.GetEvent<ProjectOpenedEvent>().Subscribe(OnProjectOpened);
			eventAggregator.GetEvent<DocumentSavedEvent>().Subscribe(OnDocumentSaved);
			eventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(OnDocumentClosed);
			eventAggregator.GetEvent<DocumentOpenedEvent>().Subscribe(OnDocumentOpened);
			eventAggregator.GetEvent<DocumentRenamedEvent>().Subscribe(OnDocumentRenamed);

			this._backupInterval = backupInterval;
			// The first tick fires at once on a thread-pool thread. It cannot write yet because
			// GetLocalModificationTime can only be set after the constructor returns, so the
			// fields assigned below are in place first.
			this.StartBackup();

			// Static and shared. For example, "C:\Projects" gives "C:\Projects\.new". Constructing
			// another instance replaces it for all.
			NewProjectsAutoRecoverFolder = Path.Combine(projectsDefaultFolder, AutoRecoverNewFolder);

			this._documentTypeServices = documentTypeServices;
		}

		/// <summary>
		/// Function to be used to get the last modification time. (if item was modified externally)
		/// </summary>
		public Func<DocRef, DateTime> GetLocalModificationTime { get; set; }

		/// <summary>
		/// Installation id to be used to make folder name postify where the app can have multiple instances running
		/// </summary>
		public string InstallationId
		{
			get
			{
				return this._installationId;
			}

			set
			{
				this._installationId = value;
                // This is a relative path, .autoRecover plus GetHash(8) of the id, so instances
                // with different ids keep separate copies inside the same project. It is static,
                // so the most recent setter call applies to every instance.
                AutoRecoverFolder = Path.Combine(AutoRecoverFolderName, this._installationId.GetHash(8));
			}
		}

		/// <summary>
		/// Delegate with parameters: file, content path, repository options, content
		/// </summary>
		public Func<Model.Files.File, string, RepositoryOptions, DataObject, DocRef> Create { get; set; }

		internal ProjectsToBackup ProjectsToBackup
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets all the file search patterns from all installed products and from docRefpickers registered.
		/// </summary>
		private IList<string> AllowedTypeSearchPattern
		{
			get
			{
				return this._documentTypeServices.DocumentSearchPattern.Concat("*" + Project.FileExtension).ToList();
			}
		}

		/// <summary>
		/// Start backup or restart backup after it has been stopped
		/// </summary>
		public void StartBackup()
		{
			// Fires immediately, then every _backupInterval milliseconds. With the default of
			// 10000, that is every 10 seconds.
			this._timer = new System.Threading.Timer((s) => { this.Backup(); }, null, 0, this._backupInterval);
			this._exitBackup = false;
		}

		/// <summary>
		/// Manually adds an item to backup
		/// </summary>
		/// <param name="openItem"></param>
		public void AddItemToBackup(OpenItem openItem)
		{
			this.ProjectsToBackup.AddDocument(openItem);
		}

		/// <summary>
		/// Removes all the files and folders from the project's autoRecover folder
		/// </summary>
		/// <param name="project"></param>
		public void CleanAutoRecoverFolder(Project project)
		{
			var path = GetAutoRecoverFolder(project);
			try
			{
				// A failure is only logged, and the folder may remain.
				path.DeleteDirectory(true);
			}
			catch (Exception)
			{
				_Log.Info("CleanAutoRecoverFolder failed for project " + project.Name);
			}
		}

		/// <summary>
		/// Stop the backup of the documents, doesn't dispose the backup
		/// </summary>
		public void StopBackup()
		{
			this._timer.Dispose();
			this._exitBackup = true;
		}

		/// <summary>
		/// Document was renamed
		/// </summary>
		/// <param name="documentRenamedEventArgs"></param>
		public void OnDocumentRenamed(DocumentRenamedEventArgs documentRenamedEventArgs)
		{
			this.RenameBackup(documentRenamedEventArgs.File, documentRenamedEventArgs.NewNameString);
		}

		/// <summary>
		/// Project saved the autoreocover file is removed
		/// </summary>
		/// <param name="obj"></param>
		public void OnProjectSaved(ProjectActionEventArgs obj)
		{
			this.RemoveBackup(obj.Project.ProjectFile.Content, false);
		}

		/// <summary>
		/// Document was closed, the recover information is removed and the document is no longer autosaved.
		/// </summary>
		/// <param name="obj"></param>
		public void OnDocumentClosed(DocumentClosedEventArgs obj)
		{
			this.RemoveBackup(obj.Document.File.Content);
		}

		/// <summary>
		/// A document was saved the autorecover file is removed if it exists.
		/// </summary>
		/// <param name="obj"></param>
		public void OnDocumentSaved(DocumentActionEventArgs obj)
		{
			this.RemoveBackup(obj.Document.File.Content, false);
			// RemoveBackup with false keeps documents that are already tracked. This also
			// registers a saved document that was not yet tracked.
			this.ProjectsToBackup.AddDocument(obj.Document);
		}

		/// <summary>
		/// A new document was opened
		/// </summary>
		/// <param name="obj"></param>
		public void OnDocumentOpened(DocumentOpenedEventArgs obj)
		{
			this.ProjectsToBackup.AddDocument(obj.Document);
		}

		/// <summary>
		/// Project was closed, all the information is removed and the project is removed from the <see cref="ProjectsToBackup"/> collection
		/// </summary>
		/// <param name="obj"></param>
		public void OnProjectClosed(ProjectActionEventArgs obj)
		{
			this.RemoveBackup(obj.Project.ProjectFile.Content);
			var projectRecoverFolder = GetAutoRecoverFolder(obj.Project);
            // Also deletes the folder derived from the project's current state, in case it differs
            // from the one ProjectsToBackup tracked.
            if (Directory.Exists(projectRecoverFolder))
			{
				projectRecoverFolder.DeleteDirectory(true);
			}
		}

		/// <summary>
		/// A project was opened, the project and all the documents added will be autosaved if they are modified or new
		/// </summary>
		/// <param name="obj"></param>
		public void OnProjectOpened(ProjectActionEventArgs obj)
		{
			// Loose-file projects are never backed up as projects.
			if (!obj.Project.IsForLooseFiles)
			{
				this.ProjectsToBackup.AddProject(obj.Project);
			}
		}
		/// <summary>
		/// Backups and saves an autorecover file for every modified or new document or project
		/// </summary>
		public void Backup()
		{
			// A timer tick that arrives while an earlier pass is still running returns here at
			// once, so ticks are dropped rather than queued behind the lock.
			if (this._backupInProgress)
			{
				return;
			}

			// Nothing is written until GetLocalModificationTime is assigned. The timer starts in
			// the constructor with a due time of 0, so the first ticks do nothing until then.
			if (this.GetLocalModificationTime == null)
			{
				return;
			}

			this._backupInProgress = true;
			lock (this._syncBackup)
			{
				try
				{
					foreach (var project in this.ProjectsToBackup.Items)
					{
						foreach (var document in project.Documents)
						{
							// Checked before each document so that StopBackup ends a running pass
							// between documents. Disposing the timer does not interrupt a callback
							// that is already executing.
							if (this._exitBackup)
							{
								return;
							}

							if (document.IsNew || document.IsModified || document.IsDuplicate)
							{
								// A document is rewritten only when it has no recover copy yet, or
								// when it changed at or after the last recover save. For example,
								// a copy saved at 10:00:05 and an edit at 10:00:07 trigger a
								// rewrite.
								if (!File.Exists(document.File.AutoRecoverPath)
									|| document.File.RecoverFileSaveDate <= this.GetLocalModificationTime(document.ContentReference))
								{
									project.Project.ProjectFile.AutoRecoverPath = Path.Combine(project.AutoRecoverFolder, project.Project.ProjectFile.Name);
									if (project.Project.IsNew)
									{
										// A new project's recover folder is the whole project, so
										// documents keep their relative folders directly under it.
										document.File.AutoRecoverPath = Path.Combine(project.AutoRecoverFolder, document.File.RelativeFolder, document.File.Name);
									}
									else if (document.File.IsNew)
									{
										// New files of a saved project go to the .new subfolder,
										// which is where RecoverNewFiles looks for them.
										var projectNewFolder = Path.Combine(project.AutoRecoverFolder, AutoRecoverNewFolder);
										document.File.AutoRecoverPath = Path.Combine(projectNewFolder, document.File.RelativeFolder, document.File.Name);
									}
									else						
									{
										document.File.AutoRecoverPath = Path.Combine(project.AutoRecoverFolder, document.File.RelativeFolder, document.File.Name);
									}
									this.SaveRecoverFile(document);

									// The project file is rewritten with every document, so a
									// recover folder never holds documents without a project file.
									this.SaveRecoverFile(project.Project.ProjectFile.AutoRecoverPath, project.Project);
								}
							}
						}
					}
				}
				catch (Exception e)
				{
					_Log.Info(e, "Backup failed");
				}
				finally
				{
					this._backupInProgress = false;
				}
			}
		}

		/// <summary>
		/// Remove recover info for a docRef that no longer matches the content.
		/// This can happen when the document is modified outside of the environment.
		/// </summary>
		/// <param name="docRef"></param>
		public void RemoveBackup(DocRef docRef)
		{
			this.RemoveBackup(docRef, true);
		}

		/// <summary>
		/// Checks the autorecover folder for new files and adds them to the project
		/// </summary>
		/// <param name="project"></param>
		public void RecoverNewFiles(Project project)
		{
			try
			{
				var projectFolder = GetAutoRecoverFolder(project);
				// For a saved project, only the .new subfolder holds files that are absent from
				// disk. For a new project, the whole recover folder is scanned.
				if (!project.IsNew)
				{
					projectFolder = Path.Combine(projectFolder, AutoRecoverNewFolder);
				}
				if (!Directory.Exists(projectFolder))
				{
					return;
				}

				DirectoryInfo dir = new DirectoryInfo(projectFolder);
				foreach (var fileAutorecover in dir.EnumerateFilesSafe(SearchOption.AllDirectories, AllowedTypeSearchPattern))
				{
					try
					{
						// Hidden and system files, project files, and anything under the archive
						// folder are skipped. Project files are recovered by RecoverNewProjects.
						if (!fileAutorecover.Attributes.HasFlag(FileAttributes.Hidden) && !fileAutorecover.Attributes.HasFlag(FileAttributes.System)
							&& !fileAutorecover.Name.EndsWith(".proj") && //projects are recovered separately
							!fileAutorecover.Directory.FullName.Contains(Project.ArchiveFolderName))
						{
							var file = project.Files.FirstOrDefault(x => x.Content.FullName == fileAutorecover.FullName);
							if (file != null)
							{
								file.AutoRecoverPath = fileAutorecover.FullName;
								file.RecoverFileSaveDate = fileAutorecover.LastWriteTime.ToUniversalTime();
								file.IsNew = true;
								file.IsRecovered = true;
							}
							else
							{
								// The path relative to the scanned folder gives the file the same
								// place under the project root. For example, .new\Screens\a.ext
								// gives "Screens".
								var relativePath = projectFolder.MakeRelativePath(fileAutorecover.Directory.FullName);
								var recoverfile = Model.Files.File.Create(project.ProjectFile.RootFolder.FullName, relativePath, fileAutorecover.Name.Replace(fileAutorecover.Extension, string.Empty), fileAutorecover.Extension);
								recoverfile.IsNew = true;
								// Created folders get their DocRefs before the file does, so the
								// merged tree is fully referenced.
								BuildReferences(recoverfile.RootFolder, project.ProjectFile.RootFolder.FullName);
								recoverfile.Content = new DocRef(recoverfile.RelativePath, project.ProjectFile.RootFolder.FullName);
								recoverfile.AutoRecoverPath = fileAutorecover.FullName;
								recoverfile.RecoverFileSaveDate = fileAutorecover.LastWriteTime.ToUniversalTime();
								recoverfile.IsRecovered = true;
								FolderExtensions.MergeFiles(project, recoverfile.RootFolder);
							}
						}
					}
					catch (Exception ex)
					{
						// One failing file is logged and skipped, and the scan continues.
						_Log.Info(ex, "New File " + fileAutorecover.FullName + " couldn't be added to the recovered project");
					}
				}
			}
			catch (Exception ex)
			{
				_Log.Info(ex, "RecoverNewFiles for project " + project.Name + " failed");
			}
		}

		/// <summary>
		/// Gets all the projects that have only the project file on the autorecover folder
		/// </summary>
		public List<Model.Files.File> RecoverNewProjects()
		{
			var projects = new List<Model.Files.File>();
			if (!Directory.Exists(NewProjectsAutoRecoverFolder))
			{
				return projects;
			}

			var projectDirectories = new DirectoryInfo(NewProjectsAutoRecoverFolder).EnumerateDirectoriesSafe().ToList();

			foreach (var projectFolder in projectDirectories)
			{
				var projectRootFolder = new Folder()
				{
					Name = Path.Combine(NewProjectsAutoRecoverFolder, projectFolder.Name),
				};

				var projectFile = new Model.Files.File(projectRootFolder, projectFolder.Name + ".proj");
				// A folder with nothing but the project file has nothing to recover, so it is
				// deleted.
				if (this.OnlyProjectFileExists(projectFolder.FullName, projectFile.Name))
				{
					projectFolder.FullName.DeleteDirectory(true);
					continue;
				}

				projectFile.IsNew = true;
				// For a recovered new project this holds the folder, not a file.
				projectFile.AutoRecoverPath = projectFolder.FullName;
				projectFile.IsRecovered = true;
				projects.Add(projectFile);
			}

			return projects;
		}

		/// <summary>
		/// Gets the autorecover file for the file if exists, otherwise returns the file
		/// </summary>
		/// <param name="projectRootPath">Project root path, used to get the autorecover folder to search on and to get the relative path for the file</param>
		/// <param name="fullName">File full path</param>
		/// <returns></returns>
		public string GetAutoRecoverFile(string projectRootPath, string fullName)
		{
			if (string.IsNullOrEmpty(projectRootPath))
			{
				return fullName;
			}

			// "*.ext" patterns become ".ext" suffixes. Types outside the list never have a recover
			// copy looked up.
			bool allowedFileType = AllowedTypeSearchPattern.Any(pattern => fullName.EndsWith(pattern.Replace("*", string.Empty)));
			if (!allowedFileType)
			{
				return fullName;
			}

			var fileDocument = new FileInfo(fullName);
			var relativePath = projectRootPath.MakeRelativePath(fileDocument.FullName);

			var autorecoverFileName = GetAutorecoverFile(projectRootPath, Model.Files.File.Create(projectRootPath, relativePath, fileDocument.Name.Replace(fileDocument.Extension, string.Empty), fileDocument.Extension));
			if (File.Exists(autorecoverFileName))
			{
				var autoRecoverLastWrite = new FileInfo(autorecoverFileName).LastWriteTime.ToUniversalTime();
				// A recover copy is used only if it was written at or after the original's last
				// modification. An older copy is deleted below so it is not offered again.
				if (autoRecoverLastWrite >= this.GetLocalModificationTime(new DocRef(fullName)).ToUniversalTime())
				{
					return autorecoverFileName;
				}

				File.Delete(autorecoverFileName);
				return fullName;
			}

			return fullName;
		}

		/// <summary>
		/// Updates the file autorecover information about the autorecover path, save date and if the file is new.
		/// This method is used when a project is opened and the files are registered.
		/// </summary>
		/// <param name="file"></param>
		public void UpdateFileAutoRecoverInfo(Model.Files.File file)
		{
			if (file.RootFolder != null)
			{
				var fullName = file.FullName;
				var autorecoverFileName = GetAutorecoverFile(file.GetProject(), file);
				if (File.Exists(autorecoverFileName))
				{
					var autoRecoverLastWrite = new FileInfo(autorecoverFileName).LastWriteTime.ToUniversalTime();
					if (autoRecoverLastWrite >= this.GetLocalModificationTime(new DocRef(fullName)).ToUniversalTime())
					{
						file.AutoRecoverPath = autorecoverFileName;
						file.RecoverFileSaveDate = autoRecoverLastWrite;
					}
				}
			}
		}

		/// <summary>
		/// Gets the file to be saved on the autorecover folder
		/// </summary>
		/// <param name="project"></param>
		/// <param name="file"></param>
		/// <returns></returns>
		public static string GetAutorecoverFile(Project project, Model.Files.File file)
		{
			if (project == null)
			{
				return string.Empty;
			}
			return GetAutorecoverFile(project.ProjectFile.RootFolder.FullName, file);
		}

		/// <summary>
		/// Gets the autorecover file if exists, otherwise returns an empty string.
		/// </summary>
		/// <param name="projectRootPath"></param>
		/// <param name="file"></param>
		/// <returns></returns>
		public static string GetAutorecoverFile(string projectRootPath, Model.Files.File file)
		{
			string autoRecoverFolder = string.Empty;
			// Roots under NewProjectsAutoRecoverFolder already lie in the recover area, so they
			// are used as-is. This is a substring match.
			if (projectRootPath.Contains(NewProjectsAutoRecoverFolder))
			{
				autoRecoverFolder = projectRootPath;
			}
			else
			{
				autoRecoverFolder = Path.Combine(projectRootPath, AutoRecoverFolder);
			}

			// Checks the mirrored path first, then the .new subfolder. This matches where Backup
			// writes. Returns empty when neither exists.
			var autoRecoverFile = Path.Combine(autoRecoverFolder, file.RelativeFolder, file.Name);
			if (!File.Exists(autoRecoverFile))
			{
				autoRecoverFile = Path.Combine(autoRecoverFolder, AutoRecoverNewFolder, file.RelativeFolder, file.Name);
			}
			if (!File.Exists(autoRecoverFile))
			{
				return string.Empty;
			}

			return autoRecoverFile;
		}

		/// <summary>
		/// Get the autorecover folder based on the project state
		/// </summary>
		/// <param name="project"></param>
		/// <returns></returns>
		public static string GetAutoRecoverFolder(Project project)
		{
			var rootFolder = project.ProjectFile.RootFolder;
			if (project.ProjectFile.IsNew)
			{
                return Path.Combine(NewProjectsAutoRecoverFolder, project.ProjectFile.NameWithoutExtension);
			}

            return Path.Combine(rootFolder.FullName, AutoRecoverFolder);
		}

		/// <summary>
		/// Save the recovered info for the document
		/// </summary>
		/// <param name="document"></param>
		public void SaveRecoverFile(OpenItem document)
		{
			_Log.Debug("SaveRecoverFile " + document.File.AutoRecoverPath);
			this.SaveRecoverFile(document.File.AutoRecoverPath, document.Content);
			// The save date is read back from the file system in UTC, so it compares directly with
			// the LastWriteTime checks used when reopening.
			document.File.RecoverFileSaveDate = new FileInfo(document.File.AutoRecoverPath).LastWriteTime.ToUniversalTime();
		}

		/// <summary>
		/// Saves the content to the autorecover path.
		/// </summary>
		/// <param name="path"></param>
		/// <param name="content"></param>
		public void SaveRecoverFile(string path, DataObject content)
		{
			var writerSettings = this._writerSettings;
			string xmlDestinationDataObject = DataXmlWriter.SaveToString(content, writerSettings);

			if (EnvironmentHelper.IsWin)
			{
				try
				{
					string autoRecoverFolderToHide = null;
					if (path.Contains(NewProjectsAutoRecoverFolder))
					{
						autoRecoverFolderToHide = NewProjectsAutoRecoverFolder;
					}
					else if (path.Contains(AutoRecoverFolderName))
					{
						var autoRecoverIndex = path.IndexOf(AutoRecoverFolderName, StringComparison.OrdinalIgnoreCase);
						// Drops the separator before .autoRecover so the hidden folder sits in the
						// project root. If the path starts with the folder name, Substring throws,
						// and the empty catch skips hiding.
						var projectFolder = path.Substring(0, autoRecoverIndex - 1); //minus '\'
                        autoRecoverFolderToHide = Path.Combine(projectFolder, AutoRecoverFolderName);
					}

					// The Hidden attribute is set only when the folder is created, and only on
					// Windows.
					if (!string.IsNullOrEmpty(autoRecoverFolderToHide) && !Directory.Exists(autoRecoverFolderToHide))
					{
						Directory.CreateDirectory(autoRecoverFolderToHide);
                        File.SetAttributes(autoRecoverFolderToHide, FileAttributes.Hidden);
					}
				}
				catch (Exception){}
			}

			// Creates the containing folders before writing. With append set to false, any
			// previous copy is overwritten.
			Directory.CreateDirectory(path.GetAbsolutePath());
			using (var fsSourceDataObject = new StreamWriter(path, false, Encoding.UTF8))
			{
				fsSourceDataObject.Write(xmlDestinationDataObject);
			}
		}

		/// <summary>
		/// Rename the autoRecover saved file.
		/// </summary>
		/// <param name="oldFile">old file information</param>
		/// <param name="newName">new name without path and extension</param>
		public void RenameBackup(Model.Files.File oldFile, string newName)
		{
			var newAutoRecoverPath = oldFile.AutoRecoverPath;
			var newFileName = Path.Combine(newAutoRecoverPath.GetAbsolutePath(), newName);
			if (File.Exists(newAutoRecoverPath))
			{
				// The path is updated before the move. If the move fails, the file points at the
				// new name while the copy stays under the old one.
				oldFile.AutoRecoverPath = newFileName;
				try
				{

					File.Move(newAutoRecoverPath, newFileName);
				}
				catch (Exception e)
				{
					_Log.Info(e, "RenameBackup failed");
				}
			}
		}

		/// <summary>
		/// Returns true if the directory only has the project file, xml files and assets don't count
		/// </summary>
		/// <param name="directory"></param>
		/// <param name="projectFileName"></param>
		/// <returns></returns>
		internal bool OnlyProjectFileExists(string directory, string projectFileName)
		{
			var dir = new DirectoryInfo(directory);
			if (dir.Exists)
			{
				var files = dir.EnumerateFilesSafe(SearchOption.AllDirectories, this.AllowedTypeSearchPattern).Where(x=>!x.DirectoryName.Contains(Project.ArchiveFolderName) && !x.DirectoryName.Contains(Project.AssetsFolderName));
				// Archive and assets files do not count. The result is true only when exactly one
				// file remains and it is the project file. An empty folder returns false and is
				// kept.
				if (files.Count() == 1)
				{
					var file = files.FirstOrDefault(x => x.Name == projectFileName);
					return file != null;
				}
			}
			return false;
		}
		/// <summary>
		/// Remove recover info for a docRef that no longer matches the content.
		/// This can happen when the document is modified outside of the environment.
		/// </summary>
		/// <param name="docRef"></param>
		/// <param name="stopMonitoringDocument"></param>
		private void RemoveBackup(DocRef docRef, bool stopMonitoringDocument)
		{
			// Shares the lock with Backup, so folders are not deleted while a pass is writing into
			// them.
			lock (this._syncBackup)
			{
				try
				{
					_Log.Debug("RemoveBackup " + docRef.FullName);
					// When docRef is a project file, the whole recover area is deleted and the
					// project stops being monitored, whatever the value of stopMonitoringDocument.
					// OnProjectSaved therefore also drops the project.
					var project = this.ProjectsToBackup.ResolveProject(docRef);
					if (project != null)
					{
						var projectNewFolder = Path.Combine(project.AutoRecoverFolder, AutoRecoverNewFolder);
						if (Directory.Exists(projectNewFolder))
						{
							projectNewFolder.DeleteDirectory(true);
						}
						if (Directory.Exists(project.AutoRecoverFolder))
						{
							project.AutoRecoverFolder.DeleteDirectory(true);
						}

						this.ProjectsToBackup.RemoveProject(project);
					}
					else
					{
						var document = this.ProjectsToBackup.ResolveDocument(docRef);

						// remove recover flags and try to delete recover file
						if (document == null)
						{
							return;
						}

						project = this.ProjectsToBackup.ResolveProjectFromDocument(document.File.Content);
						if (project == null)
						{
							return;
						}

						string recoverFile = document.File.AutoRecoverPath;
						// The flags are cleared before the delete, so the document no longer
						// points at the copy even if the delete throws.
						document.File.AutoRecoverPath = string.Empty;
						document.File.IsRecovered = false;
						document.File.RecoverFileSaveDate = DateTime.MinValue;

						if (stopMonitoringDocument)
						{
							this.ProjectsToBackup.RemoveDocument(document);
						}

						if (File.Exists(recoverFile))
						{
							File.Delete(recoverFile);
						}
					}
				}
				catch (Exception e)
				{
					_Log.Info(e, "RemoveBackup failed");
				}
			}
		}

		private void BuildReferences(Folder folder, string rootFolder)
		{
			if (folder == null)
			{
				return;
			}
			// DocRefs are relative to the project root. Only child folders are recursed into;
			// plain files cast to null and return at once.
			folder.Content = new DocRef(folder.RelativePath, rootFolder);
			foreach (var file in folder.Files)
			{
				this.BuildReferences(file as Folder, rootFolder);
			}
		}
	}
}
