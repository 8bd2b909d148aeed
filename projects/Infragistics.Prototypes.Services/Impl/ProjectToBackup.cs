/*
 * Records one project for auto-recovery, together with its open documents and the folder their
 * backups go to. The folder is computed on construction and recomputed through
 * UpdateAutorecoverFolder when the project's saved state changes.
 */
using System.Collections.ObjectModel;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services.Impl
{
    /// <summary>
    /// Holds information about a project and it's documents that could be backed automatically.
    /// </summary>
    internal class ProjectToBackup
    {
        internal ProjectToBackup(Project project)
        {
            this.Project = project;
            // A snapshot of the project's state at construction; ProjectsToBackup clears it once
            // the project has been saved.
            this.IsNew = project.IsNew;
            this.UpdateAutorecoverFolder(project);
            this.Documents = new Collection<OpenItem>();
        }

        internal bool IsNew { get; set; }
        internal Project Project { get; private set; }
        internal string AutoRecoverFolder { get; private set; }
        internal Collection<OpenItem> Documents { get; set; }

        internal void UpdateAutorecoverFolder(Project project)
        {
            this.AutoRecoverFolder = AutoRecoverServices.GetAutoRecoverFolder(project);
        }
    }

}
