/*
 * Keeps the in-memory list of projects whose open documents are tracked for auto-recovery.
 * Documents are grouped under one entry per project, and entries are created on demand by
 * AddDocument or AddProject. Lookups match a document either by its DocRef or by its auto-recover
 * path, so a backup file maps back to its document. Loose files are never tracked.
 */
using System.Collections.ObjectModel;
using System.Linq;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Services.Impl {
    /// <summary>
    /// Used to access the UserSettings related to automatic recovery of the projects/documents.
    /// </summary>
    internal class ProjectsToBackup
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal ProjectsToBackup()
        {
            this.Items = new Collection<ProjectToBackup>();
        }

        /// <summary>
        /// Gets the list of documents to automatically recover.
        /// </summary>
        internal Collection<ProjectToBackup> Items { get; private set; }

        /// <summary>
        /// Adds the document to the list of documents to be automatically recovered if not already there.
        /// </summary>
        /// <param name="document">The document to add.</param>
        internal void AddDocument(OpenItem document)
        {
            // do not add documents without projects
            if (document.Project.IsForLooseFiles)
            {
                return;
            }

            // Projects are matched by their ProjectFile, so one entry per project file collects
            // all of its documents.
            ProjectToBackup projectForDocument = Items.FirstOrDefault(x => x.Project.ProjectFile == document.Project.ProjectFile);

            if (projectForDocument != null)
            {
                // The entry was created while the project was unsaved and the project is now
                // saved, so the folder is recomputed from the saved project.
                if (projectForDocument.IsNew && !document.Project.IsNew)
                {
                    // if a project has been previously saved, we need to update the AutoRecoverFolder because we
                    // saved the project before we added this document.
                    projectForDocument.UpdateAutorecoverFolder(document.Project);
                    projectForDocument.IsNew = false;
                }

                // the project already exists, so document can be added safely. No effect if the document already exists
                if (!projectForDocument.Documents.Contains(document))
                {
                    _Log.Debug("Adding document to Backup " + document.File.FullName);
                    projectForDocument.Documents.Add(document);
                }
            }
            else
            {
                // The first document of an untracked project creates its entry, which captures the
                // project's IsNew state and folder.
                var projectToBackup = new ProjectToBackup(document.Project);

                _Log.Debug("Adding project " + document.Project.ProjectFile.FullName + " and document to backup " + document.File.FullName);
                projectToBackup.Documents.Add(document);

                Items.Add(projectToBackup);
            }
        }

        /// <summary>
        /// Removes the specified document from the list of documents to be automatically recovered.
        /// </summary>
        /// <param name="document">The document to remove.</param>
        internal void RemoveDocument(OpenItem document)
        {
            try
            {
                // do not remove documents without projects
                if (document.Project.IsForLooseFiles)
                {
                    return;
                }
                // The lookup goes through the document's DocRef rather than its project, so the
                // document is removed from whichever entry holds it.
                ProjectToBackup projectToBackup = ResolveProjectFromDocument(document.File.Content);
                if (projectToBackup != null)
                {
                    _Log.Debug("Removing document from backup " + document.File.FullName);
                    projectToBackup.Documents.Remove(document);
                }
            }
            catch (System.Exception ex)
            {
                // Any failure is logged at info level and swallowed, so removal never throws to
                // the caller.
                _Log.Info(ex, "RemoveDocument failed");
            }
        }


        /// <summary>
        /// Gets the project that the document belongs to
        /// </summary>
        /// <param name="docRef">
        /// The document ref.
        /// </param>
        internal ProjectToBackup ResolveProjectFromDocument(DocRef docRef)
        {
            // The second test matches a DocRef that points to a backup file, by comparing its full
            // name with each document's auto-recover path.
            return Items.FirstOrDefault(projectToBackup => projectToBackup.Documents.Any(document => 
                document.File.Content == docRef || document.File.AutoRecoverPath == docRef.FullName));
        }

        /// <summary>
        /// Gets the project asociated with the project document.
        /// </summary>
        internal ProjectToBackup ResolveProject(DocRef projectDocRef)
        {
            return Items.FirstOrDefault(x => x.Project.ProjectFile.Content == projectDocRef);
        }

        /// <summary>
        /// Gets the document by docref.
        /// </summary>
        internal OpenItem ResolveDocument(DocRef docRef)
        {
            // Returns the first match across projects in list order, or null when no project holds
            // the document.
            return Items.Select(
                    projectToBackup =>
                    projectToBackup.Documents.FirstOrDefault(x => x.File.Content == docRef || x.File.AutoRecoverPath == docRef.FullName)).
                        FirstOrDefault(item => item != null);
        }

        /// <summary>
        /// Removes the project from the list of backup project. Checks if there are still unsaved documents
        /// in which case it does not remove the project.
        /// </summary>
        internal void RemoveProject(ProjectToBackup projectToBackup)
        {
            if (Items.Contains(projectToBackup))
            {
                // A project stays tracked while it still has documents or any of its files is new.
                bool foundUnsavedDocuments = projectToBackup.Documents.Any() ||
                    projectToBackup.Project.GetAllFiles().Any(x => x.IsNew);
                if (!foundUnsavedDocuments)
                {
                    Items.Remove(projectToBackup);
                }
                else
                {
                    // The entry that is kept gets its folder refreshed from the project's current
                    // state.
                    projectToBackup.UpdateAutorecoverFolder(projectToBackup.Project);
                }
            }
        }

        /// <summary>
        /// Adds the project to the list of projects backed up, in order to use the correct folder for backup files.
        /// </summary>
        internal void AddProject(Project project)
        {
            // Adds at most one entry per project file content; an existing entry keeps its
            // documents.
            if (ResolveProject(project.ProjectFile.Content) == null)
            {
                Items.Add(new ProjectToBackup(project));
            }
        }

        /// <summary>
        /// One logger shared by all instances.
        /// </summary>
        private static readonly ILog _Log = LogFactory.GetLogger(typeof(ProjectsToBackup));
    }
}
