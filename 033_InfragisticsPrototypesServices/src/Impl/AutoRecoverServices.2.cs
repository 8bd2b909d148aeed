/*
 * Periodically writes unsaved documents of open projects to auto-recover folders and later finds
 * those files again so they can be restored. A timer calls Backup on a fixed interval; Backup
 * walks the ProjectsToBackup list, which the document and project event handlers fill on open and
 * save and empty on close and save. Each modified or duplicate document gets an AutoRecoverPath
 * under its project's folder and is written as XML together with its project file. Backup and
 * RemoveBackup take the same lock, so a backup pass and a deletion never interleave.
 * RecoverNewProjects, RecoverNewFiles, GetAutoRecoverFile and UpdateFileAutoRecoverInfo read the
 * folders back, and the last two prefer a recover file only when it is newer than the local copy.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Session;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Services.Events;
using Infragistics.UX.Logging;
using Infragistics.Models.Data;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.Impl
{
    public class AutoRecoverServices : IAutoRecoverServices
    {
        /// <summary>
        /// Name of the per-project folder under a saved project's root; the static
        /// AutoRecoverFolder property adds a subfolder to it.
        /// </summary>
        public const string AutoRecoverFolderName = ".autoRecover";
        /// <summary>
        /// Subfolder that holds backups of files not yet saved in an existing project; it is also
        /// combined with the default projects folder to hold backups of projects that were never
        /// saved.
        /// </summary>
        public const string AutoRecoverNewFolder = ".new";
		
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(AutoRecoverServices));
        
	    private readonly IDocumentTypeServices _documentTypeServices;
        
		private readonly DataXmlWriterSettings _writerSettings;
        /// <summary>
        /// Fires Backup on a thread-pool thread; it is replaced by StartBackup and disposed by
        /// StopBackup.
        /// </summary>
        private Timer _timer;
        private string _installationId;
        /// <summary>
        /// Set while a pass runs, so a timer tick that arrives during a slow pass returns at once
        /// instead of queuing behind the lock.
        /// </summary>
        private bool _backupInProgress;
        private int _backupInterval;
        /// <summary>
        /// Checked before each document inside Backup, so a pass already running stops soon after
        /// StopBackup.
        /// </summary>
        private bool _exitBackup;
        /// <summary>
        /// Shared by Backup and RemoveBackup so backup files are not written while another thread
        /// deletes them.
        /// </summary>
        private readonly object _syncBackup = new object();

        /// <summary>
        /// backupInterval is the timer period in milliseconds, 10000 by default. The handlers
        /// subscribed here keep ProjectsToBackup in step with what the user has open.
        /// </summary>
        public AutoRecoverServices(IEventAggregator eventAggregator, IDocumentTypeServices documentTypeServices, string projectsDefaultFolder, int backupInterval = 10000)
        {
            // One settings object is reused for every XML write in SaveRecoverFile.
            _writerSettings = new DataXmlWriterSettings(true, Infragistics.Models.Data.Serialization.DataXmlFormat.Attributes, false)
						{
							HonorContentProperties = false
						};
            ProjectsToBackup = new ProjectsToBackup();
            eventAggregator.GetEvent<ProjectSavedEvent>().Subscribe(OnProjectSaved);
            eventAggregator.GetEvent<DocumentSavedEvent>().Subscribe(OnDocumentSaved);
            eventAggregator.GetEvent<DocumentClosedEvent>().Subscribe(OnDocumentClosed);
            eventAggregator.GetEvent<DocumentOpenedEvent>().Subscribe(OnDocumentOpened);
            eventAggregator.GetEvent<DocumentRenamedEvent>().Subscribe(OnDocumentRenamed);

            _backupInterval = backupInterval;
            StartBackup();
            NewProjectsAutoRecoverFolder = Path.Combine(projectsDefaultFolder, AutoRecoverNewFolder);
            _documentTypeServices = documentTypeServices;
        }

        /// <summary>
        /// Static and shared by every instance; ProjectToBackup reads it to place backups of
        /// projects that have never been saved.
        /// </summary>
        public static string NewProjectsAutoRecoverFolder { get; set; }

        /// <summary>
        /// A relative path (".autoRecover" plus a subfolder) that callers combine with a project
        /// root. It stays unset until InstallationId is assigned.
        /// </summary>
        public static string AutoRecoverFolder { get; set; }

        /// <summary>
        /// Must be assigned before a backup pass or a recovery lookup runs. Backup,
        /// GetAutoRecoverFile and UpdateFileAutoRecoverInfo call it without a null check.
        /// </summary>
        public Func<DocRef, DateTime> GetLocalModificationTime { get; set; }

        public string InstallationId 
        {
            get
            {
                return _installationId;
            }
            set
            {
                _installationId = value;
                // Changing the id afterwards does not move folders already stored in tracked
                // ProjectToBackup entries; they keep the path computed when they were created or
                // last updated.
                AutoRecoverFolder = Path.Combine(AutoRecoverFolderName, value.GetHash(8));
            }
        }

        public Func<File, string, RepositoryOptions, DataObject, DocRef> Create { get; set; }

        internal ProjectsToBackup ProjectsToBackup { get; private set; }
        
        public void StartBackup()
        {
            // A due time of 0 makes the first pass start immediately; later passes follow every
            // _backupInterval milliseconds.
            _timer = new Timer(s => Backup(), null, 0, _backupInterval);
            _exitBackup = false;
        }

        public void StopBackup()
        {
            _timer.Dispose();
            _exitBackup = true;
        }

        public void OnDocumentRenamed(DocumentRenamedEventArgs documentRenamedEventArgs)
        {
            // Renames the backup on disk so it keeps matching the document's new name.
            RenameBackup(documentRenamedEventArgs.Document.File, documentRenamedEventArgs.NewName);
        }

        public void OnProjectSaved(ProjectActionEventArgs obj)
        {
            // Saving a project deletes its backup folder, but the entry stays tracked if
            // RemoveProject finds documents or new files still in it.
            RemoveBackup(obj.Project.ProjectFile.Content, false);
        }

        public void OnDocumentClosed(DocumentClosedEventArgs obj)
        {
            // Closing deletes the document's backup and also stops tracking it.
            RemoveBackup(obj.Document.File.Content, true);
        }

        public void OnDocumentSaved(DocumentActionEventArgs obj)
        {
            // Saving deletes the now-stale backup. AddDocument then re-registers the document; it
            // ignores duplicates and moves the project folder when a new project has just been
            // saved for the first time.
            RemoveBackup(obj.Document.File.Content, false);
            ProjectsToBackup.AddDocument(obj.Document);
        }

        public void OnDocumentOpened(DocumentOpenedEventArgs obj)
        {
            ProjectsToBackup.AddDocument(obj.Document);
        }

        

        public void Backup()
        {
            // This check comes before the lock, so overlapping ticks return at once instead of
            // blocking.
            if (_backupInProgress)
            {
                return;
            }
            _backupInProgress = true;
            string autorecoverFolder;
            lock (_syncBackup)
            {
                try
                {
                    foreach (var projectToBackup in ProjectsToBackup.Items)
                    {
                        foreach (var doc in projectToBackup.Documents)
                        {
                            // An early return still runs the finally block, so the in-progress
                            // flag is cleared.
                            if (_exitBackup)
                            {
                                return;
                            }

                            // Only documents with unsaved changes or duplicates are written;
                            // untouched documents keep whatever backup they already have.
                            if (doc.IsModified || doc.IsDuplicate)
                            {
                                // Writes when no recover file exists yet, or when its save time is
                                // not later than the local modification time. For example, a
                                // backup taken at 10:00 with a local change at 10:05 is rewritten,
                                // while a backup taken at 10:06 is left alone.
                                if (!System.IO.File.Exists(doc.File.AutoRecoverPath) || doc.File.RecoverFileSaveDate <= GetLocalModificationTime(doc.ContentReference))
                                {
                                    // Recomputed on every write because UpdateAutorecoverFolder
                                    // can move the project's folder after it is saved.
                                    projectToBackup.Project.ProjectFile.AutoRecoverPath = Path.Combine(projectToBackup.AutoRecoverFolder,
                                                                                      projectToBackup.Project.ProjectFile.Name);
                                    // Three layouts: a never-saved project keeps files flat in its
                                    // folder; a new file in a saved project goes under ".new" plus
                                    // its relative folder; any other file mirrors its relative
                                    // folder. GetAutorecoverFile and RecoverNewFiles look up these
                                    // same layouts.
                                    if (projectToBackup.Project.IsNew)
                                    {
                                        doc.File.AutoRecoverPath = Path.Combine(projectToBackup.AutoRecoverFolder, doc.File.Name);
                                    }
                                    else if (doc.File.IsNew)
                                    {
                                        autorecoverFolder = Path.Combine(projectToBackup.AutoRecoverFolder, AutoRecoverNewFolder);
                                        doc.File.AutoRecoverPath = Path.Combine(autorecoverFolder, doc.File.RelativeFolder, doc.File.Name);
                                    }
                                    else
                                    {
                                        doc.File.AutoRecoverPath = Path.Combine(projectToBackup.AutoRecoverFolder,
                                                                                      doc.File.RelativeFolder, doc.File.Name);
                                    }
                                    SaveRecoverFile(doc);
                                    // The project file is rewritten after each document, so a
                                    // project folder that holds backups always has its project
                                    // file too; OnlyProjectFileExists relies on this.
                                    SaveRecoverFile(projectToBackup.Project.ProjectFile.AutoRecoverPath, projectToBackup.Project);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure ends the whole pass, and the documents left are tried again on
                    // the next tick.
                    _Log.Info(ex, "Backup failed");
                }
                finally
                {
                    _backupInProgress = false;
                }
            }
        }

        public void RemoveBackup(DocRef docRef)
        {
            RemoveBackup(docRef, true);
        }

        /// <summary>
        /// Looks in the ".new" area of a saved project, or the project's own folder if it was never
        /// saved. Each backup found either marks the matching project file as recovered or is added
        /// to the project as a new, recovered file.
        /// </summary>
        public void RecoverNewFiles(Project project)
        {
            try
            {
                string autorecoverProjectFolder;
                if (project.IsNew)
                {
                    autorecoverProjectFolder = Path.Combine(NewProjectsAutoRecoverFolder, project.Name);
                }
                else
                {
                    autorecoverProjectFolder = Path.Combine(project.ProjectFile.RootFolder.FullName, AutoRecoverFolder, AutoRecoverNewFolder);
                }
                if (!Directory.Exists(autorecoverProjectFolder))
                {
                    return;
                }

                var rootFolder = new DirectoryInfo(autorecoverProjectFolder);
                foreach (var fileAutorecover in rootFolder.EnumerateFilesSafe(SearchOption.AllDirectories,_documentTypeServices.AllowedTypesSearchPattern))
                {
                    try
                    {
                        // The project's own ".proj" copy written by SaveRecoverFile is skipped, as
                        // are hidden and system files.
                        if (fileAutorecover.Attributes.HasFlag(FileAttributes.Hidden) ||
                            fileAutorecover.Attributes.HasFlag(FileAttributes.System) ||
                            fileAutorecover.Name.EndsWith(".proj"))
                        {
                            continue;
                        }

                        // Matches on full path, so this finds the entry only when the project
                        // file's content points at the backup location itself.
                        var existingFile = project.Files.FirstOrDefault(x => x.Content.FullName == fileAutorecover.FullName);
                        if (existingFile != null)
                        {
                            existingFile.AutoRecoverPath = fileAutorecover.FullName;
                            existingFile.RecoverFileSaveDate = fileAutorecover.LastWriteTime.ToUniversalTime();
                            existingFile.IsNew = true;
                            existingFile.IsRecovered = true;
                        }
                        else
                        {
                            // The backup's folder, taken relative to the recovery folder, becomes
                            // the new file's folder relative to the project root, which rebuilds
                            // the project layout.
                            string path = FileExtensions.MakeRelativePath(autorecoverProjectFolder, fileAutorecover.Directory.FullName);
                            var newFile = File.Create(project.ProjectFile.RootFolder.FullName, path,
                                                      fileAutorecover.Name.Replace(fileAutorecover.Extension, string.Empty),
                                                      fileAutorecover.Extension);

                            newFile.IsNew = true;
                            // Gives every folder in the new file's folder chain a DocRef rooted at
                            // the project before it is merged into the project tree.
                            BuildReferences(newFile.RootFolder, project.ProjectFile.RootFolder.FullName);
                            newFile.Content = new DocRef(newFile.RelativePath, project.ProjectFile.RootFolder.FullName);
                            newFile.AutoRecoverPath = fileAutorecover.FullName;
                            newFile.RecoverFileSaveDate = fileAutorecover.LastWriteTime.ToUniversalTime();
                            newFile.IsRecovered = true;
                            FolderExtensions.MergeFiles(project, newFile.RootFolder);
                        }
                    }
                    catch (Exception ex)
                    {
                        _Log.Info(ex, "New File " + fileAutorecover.FullName + " couldn't be added to the recovered project");
                    }
                }
            }
            catch(Exception ex)
            {
                _Log.Info(ex, "RecoverNewFiles for project "+project.Name+" failed");
            }
        }

        /// <summary>
        /// Each subfolder of the new-projects area is treated as one unsaved project whose project
        /// file is "&lt;folder&gt;\&lt;folder&gt;.proj".
        /// </summary>
        public List<File> RecoverNewProjects()
        {
            var recoveredProjects = new List<File>();

            if (!Directory.Exists(NewProjectsAutoRecoverFolder))
            {
                return recoveredProjects;
            }

            var directories = new DirectoryInfo(NewProjectsAutoRecoverFolder)
                                  .EnumerateDirectoriesSafe()
                                  .ToList();

            foreach (var directory in directories)
            {
                var projectFile = File.Create(new FileInfo(
                    Path.Combine(NewProjectsAutoRecoverFolder, directory.Name, directory.Name + ".proj")));
                // A folder that holds nothing but the project file, or no matching files at all,
                // has no document worth restoring, so it is deleted rather than offered for
                // recovery.
                if (OnlyProjectFileExists(directory.FullName, projectFile.Name))
                {
                    directory.FullName.DeleteDirectory(true);
                }
                else
                {
                    projectFile.IsNew = true;
                    // For recovered new projects, AutoRecoverPath holds the folder, not a file.
                    projectFile.AutoRecoverPath = directory.FullName;
                    projectFile.IsRecovered = true;
                    recoveredProjects.Add(projectFile);
                }
            }

            return recoveredProjects;
        }

        /// <summary>
        /// Returns the path to open: the recover file when it is newer than the local file,
        /// otherwise fullName. Any older recover file it finds is deleted.
        /// </summary>
        public string GetAutoRecoverFile(string projectRootPath, string fullName)
        {
            if (string.IsNullOrEmpty(projectRootPath))
            {
                return fullName;
            }
            // Patterns are matched by dropping "*", so a pattern "*.ext" becomes a plain ".ext"
            // suffix test on the name.
            var any = _documentTypeServices.AllowedTypesSearchPattern.Any(
                                                            pattern =>
                                                            fullName.EndsWith(pattern.Replace("*", string.Empty)));

            if (!any)
            {
                return fullName;
            }
            var fileInfo = new FileInfo(fullName);

            var path = FileExtensions.MakeRelativePath(projectRootPath, fileInfo.FullName);
            // A temporary File is built only to reuse the static lookup, which returns an empty
            // string when no backup exists; File.Exists then fails and fullName is returned.
            var autorecoverPath = GetAutorecoverFile(projectRootPath, File.Create(projectRootPath, path,
                                                      fileInfo.Name.Replace(fileInfo.Extension, string.Empty),
                                                      fileInfo.Extension));

            if (System.IO.File.Exists(autorecoverPath))
            {
                var autorecoverSaveDate = new FileInfo(autorecoverPath).LastWriteTime.ToUniversalTime();
                // The comparison is strict, so when the two times are equal the local file wins
                // and the backup is deleted.
                if (autorecoverSaveDate > GetLocalModificationTime(new DocRef(fullName)).ToUniversalTime())
                {
                    return autorecoverPath;
                }

                System.IO.File.Delete(autorecoverPath);
                return fullName;
            }
            return fullName;
        }

        /// <summary>
        /// This method is used for the files that are part of a project but are not monitored
        /// </summary>
        public void UpdateFileAutoRecoverInfo(File file)
        {
            // A file with no root folder cannot be placed inside a project, so there is nothing to
            // look up.
            if (file.RootFolder == null)
            {
                return;
            }

            var fullFileName = file.FullName;
            // GetProject returning null gives an empty path, which makes the Exists check below
            // fail.
            var fileAutorecover = GetAutorecoverFile(file.GetProject(), file);
            if (System.IO.File.Exists(fileAutorecover))
            {
                var date = new FileInfo(fileAutorecover).LastWriteTime.ToUniversalTime();
                // Recover data is attached only when it is newer than the local file; an older
                // backup is left on disk untouched here.
                if (date > GetLocalModificationTime(new DocRef(fullFileName)).ToUniversalTime())
                {
                    file.AutoRecoverPath = fileAutorecover;
                    file.RecoverFileSaveDate = date;
                }
            }

        }

        /// <summary>
        /// Returns an empty string when there is no project, and callers treat that result as "no
        /// backup".
        /// </summary>
        public static string GetAutorecoverFile(Project project, File file)
        {
            if (project == null)
            {
                return string.Empty;
            }

            return GetAutorecoverFile(project.ProjectFile.RootFolder.FullName, file);
        }

        /// <summary>
        /// Checks the mirrored location first, then the ".new" location used for files new to a
        /// saved project. It returns an empty string when neither file exists.
        /// </summary>
        public static string GetAutorecoverFile(string rootPath, File file)
        {
            var autorecoverRootDirectory = Path.Combine(rootPath, AutoRecoverFolder);
            var fileAutorecover = Path.Combine(autorecoverRootDirectory, file.RelativeFolder, file.Name);
            if (!System.IO.File.Exists(fileAutorecover))
            {
                fileAutorecover = Path.Combine(autorecoverRootDirectory, AutoRecoverNewFolder, file.RelativeFolder, file.Name);
            }

            if (!System.IO.File.Exists(fileAutorecover))
            {
                return string.Empty;
            }

            return fileAutorecover;
        }

        public void SaveRecoverFile(OpenItem document)
        {
            SaveRecoverFile(document.File.AutoRecoverPath, document.Content);
            // The stored date is the file system's write time in UTC, the same basis that Backup
            // compares against GetLocalModificationTime on the next pass.
            document.File.RecoverFileSaveDate = new FileInfo(document.File.AutoRecoverPath).LastWriteTime.ToUniversalTime();
        }

        public void SaveRecoverFile(string path, DataObject content)
        {
			// The content is serialized before any folder is touched, so a serialization error
			// leaves nothing half written.
			var data = DataXmlWriter.SaveToString(content, _writerSettings);

			// On Windows the top auto-recover folder is created and marked hidden. Any error in
			// that step is swallowed, and the write below still goes ahead.
			if (EnvironmentHelper.IsWin)
			{
				try
				{
					string autoRecoverFolder = null;
					// its a project
					if (path.Contains(NewProjectsAutoRecoverFolder))
					{
						autoRecoverFolder = NewProjectsAutoRecoverFolder;
					}
					else if (path.Contains(AutoRecoverFolderName))
					{
						// The root is the text before ".autoRecover", minus the separator before
						// it. For "C:\p\.autoRecover\h\a" the root is "C:\p" and the folder is
						// "C:\p\.autoRecover".
						string root = path.Substring(0, path.IndexOf(AutoRecoverFolderName, StringComparison.OrdinalIgnoreCase) - 1);
						autoRecoverFolder = Path.Combine(root, AutoRecoverFolderName);
					}

					if (!string.IsNullOrEmpty(autoRecoverFolder) &&
						!Directory.Exists(autoRecoverFolder))
					{
						Directory.CreateDirectory(autoRecoverFolder);
						// The folder is marked hidden only when it is first created here; a folder
						// that already exists is left as it is.
						System.IO.File.SetAttributes(autoRecoverFolder, FileAttributes.Hidden);
					}
				}
				catch (Exception)
				{
				}
			}
            // Creates the backup's parent folders through the same helper RenameBackup uses to
            // find a backup's folder, so nested relative folders exist before the write.
            Directory.CreateDirectory(FileExtensions.GetAbsolutePath(path));
            // Overwrites any earlier backup with the full UTF-8 text.
            using (var streamWriter = new StreamWriter(path, false, Encoding.UTF8))
            {
                streamWriter.Write(data);
            }
        }

        public void RenameBackup(File oldFile, string newName)
        {
            var oldPath = oldFile.AutoRecoverPath;
            // The backup keeps its folder and takes the new name.
            var newPath = Path.Combine(FileExtensions.GetAbsolutePath(oldPath), newName);
            if (System.IO.File.Exists(oldPath))
            {
                oldFile.AutoRecoverPath = newPath;
                try
                {
                    System.IO.File.Move(oldPath, newPath);
                }
                catch (Exception ex)
                {
                    _Log.Info(ex, "RenameBackup failed");
                }
            }
        }
        /// <summary>
        /// A project DocRef deletes the project's whole backup folder. A document DocRef clears
        /// that document's recover state, deletes its file and removes the project file once no
        /// other backup is left; stopMonitoringDocument also drops the document from tracking.
        /// </summary>
        private void RemoveBackup(DocRef docRef, bool stopMonitoringDocument)
        {
            lock (_syncBackup)
            {
                try
                {
                    ProjectToBackup projectToBackup = ProjectsToBackup.ResolveProject(docRef);
                    if (projectToBackup != null)
                    {
                        // ".new" is removed first, then the folder that contains it.
                        var newFilesFolder = Path.Combine(projectToBackup.AutoRecoverFolder, AutoRecoverNewFolder);
                        if (Directory.Exists(newFilesFolder))
                        {
                            newFilesFolder.DeleteDirectory(true);
                        }

                        if (Directory.Exists(projectToBackup.AutoRecoverFolder))
                        {
                            projectToBackup.AutoRecoverFolder.DeleteDirectory(true);
                        }

                        ProjectsToBackup.RemoveProject(projectToBackup);
                    }
                    else
                    {
                        var openItem = ProjectsToBackup.ResolveDocument(docRef);
                        if (openItem == null)
                        {
                            return;
                        }
                        // The owning project is needed for the cleanup of its folder below; a
                        // document that is tracked but has no owner is left as it is.
                        projectToBackup = ProjectsToBackup.ResolveProjectFromDocument(openItem.File.Content);
                        if (projectToBackup == null)
                        {
                            return;
                        }
                        // The path is captured before the fields are cleared, so the file can
                        // still be deleted.
                        var file = openItem.File.AutoRecoverPath;
                        openItem.File.AutoRecoverPath = string.Empty;
                        openItem.File.IsRecovered = false;
                        openItem.File.RecoverFileSaveDate = DateTime.MinValue;
                        if (stopMonitoringDocument)
                        {
                            ProjectsToBackup.RemoveDocument(openItem);
                        }

                        if (System.IO.File.Exists(file))
                        {
                            System.IO.File.Delete(file);
                        }

                        // remove also the Project file if empty
                        if (OnlyProjectFileExists(projectToBackup.AutoRecoverFolder, projectToBackup.Project.ProjectFile.Name))
                        {
                            // For a never-saved project the whole folder is removed, so
                            // RecoverNewProjects will not offer it again. For a saved project only
                            // the project file is removed and the folder stays.
                            if (projectToBackup.AutoRecoverFolder.Contains(NewProjectsAutoRecoverFolder))
                            {
                                var newFilesFolder = projectToBackup.AutoRecoverFolder;
                                if (Directory.Exists(newFilesFolder))
                                {
                                    newFilesFolder.DeleteDirectory(true);
                                }
                            }
                            else
                            {
                                var projectFile = Path.Combine(projectToBackup.AutoRecoverFolder, projectToBackup.Project.ProjectFile.Name);
                                System.IO.File.Delete(projectFile);
                            }                            
                        }
                    }

                }
                catch(Exception ex)
                {
                    _Log.Info(ex, "RemoveBackup failed");
                }
            }

        }

        /// <summary>
        /// True when the folder exists and every matching file in it or its subfolders is the
        /// project file. An existing folder with no matching files also returns true.
        /// </summary>
        private bool OnlyProjectFileExists(string directory, string projectFileName)
        {
            var dir = new DirectoryInfo(directory);
            return dir.Exists && dir.EnumerateFilesSafe(SearchOption.AllDirectories,_documentTypeServices.AllowedTypesSearchPattern).All(x => x.Name == projectFileName);
        }

        

        /// <summary>
        /// Recurses through entries that are folders; non-folder entries become null and end that
        /// branch.
        /// </summary>
        private void BuildReferences(Folder folder, string rootFolder)
        {
            if (folder == null)
            {
                return;
            }

            folder.Content = new DocRef(folder.RelativePath, rootFolder);
            foreach (var file in folder.Files)
            {
                BuildReferences(file as Folder, rootFolder);
            }
        }
    }

    /// <summary>
    /// Tracks, for each project, which open documents Backup should write. Entries are matched by
    /// ProjectFile reference.
    /// </summary>
    internal sealed class ProjectsToBackup
    {
		private static readonly ILog _Log = LogFactory.GetLogger(typeof(ProjectsToBackup));
		
		internal ProjectsToBackup()
        {
            Items = new Collection<ProjectToBackup>();
        }

        internal Collection<ProjectToBackup> Items { get; private set; }

        internal void AddDocument(OpenItem document)
        {
            // Loose files have no project folder to back up into.
            if (document.Project.IsForLooseFiles)
            {
                return;
            }

            var projectToBackup = Items.FirstOrDefault(x => x.Project.ProjectFile == document.Project.ProjectFile);
            if (projectToBackup != null)
            {
                // update Autorecover folder
                // the ProjectToBackup is created when the project is new and then is saved
                if (projectToBackup.IsNew && !document.Project.IsNew)
                {
                    projectToBackup.UpdateAutorecoverFolder(document.Project);
                    projectToBackup.IsNew = false;
                }
                if (!projectToBackup.Documents.Contains(document))
                {
                    projectToBackup.Documents.Add(document);
                }
            }
            else
            {
                var item = new ProjectToBackup(document.Project);
                item.Documents.Add(document);
                Items.Add(item);
            }
        }

        internal void RemoveDocument(OpenItem document)
        {
            try
            {
                if (document.Project.IsForLooseFiles)
                {
                    return;
                }

                var projectToBackup = ResolveProjectFromDocument(document.File.Content);

                if (projectToBackup != null)
                {
                    projectToBackup.Documents.Remove(document);
                    // The project entry goes when its last document is removed, so Backup stops
                    // rewriting its project file.
                    if (projectToBackup.Documents.Count == 0)
                    {
                        Items.Remove(projectToBackup);
                    }
                }
            }
            catch (Exception ex)
            {
                _Log.Info(ex, "RemoveDocument failed");
            }
        }

        /// <summary>
        /// Also matches by recover-file path, so a backup file path resolves to its project as well
        /// as the document's own DocRef does.
        /// </summary>
        internal ProjectToBackup ResolveProjectFromDocument(DocRef docRef)
        {
            var projectToBackup =
                Items.FirstOrDefault(
                    item => item.Documents.Any(
                        document => document.File.Content == docRef || document.File.AutoRecoverPath == docRef.FullName));
            return projectToBackup;
        }

        internal ProjectToBackup ResolveProject(DocRef projectDocRef)
        {
            var projectToBackup =
                Items.FirstOrDefault(
                    item => item.Project.ProjectFile.Content == projectDocRef);

            return projectToBackup;
        }

        /// <summary>
        /// Returns the first match across all projects, or null when none matches.
        /// </summary>
        internal OpenItem ResolveDocument(DocRef docRef)
        {
            var openItem =
                Items.Select(
                    projectToBackup =>
                    projectToBackup.Documents.FirstOrDefault(
                        x => x.File.Content == docRef || x.File.AutoRecoverPath == docRef.FullName))
                                                        .FirstOrDefault(item => item != null);
            return openItem;
        }

        internal void RemoveProject(ProjectToBackup projectToBackup)
        {
            if (Items.Contains(projectToBackup))
            {
                // The entry is kept while it still has documents or new files; its folder is
                // recomputed instead, which moves a project that has just been saved out of the
                // new-projects area.
                var containsNewFiles = projectToBackup.Documents.Any() ||
                                       projectToBackup.Project.GetAllFiles().Any(x => x.IsNew);
                if (!containsNewFiles)
                {
                    Items.Remove(projectToBackup);
                }
                else
                {
                    projectToBackup.UpdateAutorecoverFolder(projectToBackup.Project);
                }
            }
        }
    }

    /// <summary>
    /// One project's backup state: the documents being watched and the folder their backups go to.
    /// </summary>
    internal sealed class ProjectToBackup
    {
        internal ProjectToBackup(Project project)
        {
            Project = project;
            // This is a snapshot of the project's state at creation. AddDocument compares it with
            // the project's current state to detect the first save.
            IsNew = project.IsNew;
            UpdateAutorecoverFolder(project);
            Documents = new Collection<OpenItem>();
        }

        internal bool IsNew { get; set; }

        internal Project Project { get; private set; }
        
        internal string AutoRecoverFolder { get; private set; }

        internal Collection<OpenItem> Documents { get; set; }

        internal void UpdateAutorecoverFolder(Project project)
        {
            var rootFolder = project.ProjectFile.RootFolder;
            // A never-saved project uses "<new-projects area>\<name>", the folder
            // RecoverNewProjects scans. A saved one uses "<project root>\<AutoRecoverFolder>".
            if (project.ProjectFile.IsNew)
            {
                AutoRecoverFolder = Path.Combine(AutoRecoverServices.NewProjectsAutoRecoverFolder,
                                            project.ProjectFile.NameWithoutExtension);
            }
            else
            {
                AutoRecoverFolder = Path.Combine(rootFolder.FullName, AutoRecoverServices.AutoRecoverFolder);
            }
        }
    }

}
