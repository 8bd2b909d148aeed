using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services 
{
	/// <summary>
	/// Service that handles the recover of the last known state of the projects in case the app is closed abruptly.
	/// </summary>
	public interface IAutoRecoverServices
	{
		/// <summary>
        /// Gets or sets the delegate to call when it needs to find out the local modification time.
        /// </summary>
        Func<DocRef, DateTime> GetLocalModificationTime { get; set; }

        /// <summary>
        /// Gets or sets the installation identifier.
        /// This value can be changed to share the recover data between different machines.
        /// </summary>
        string InstallationId { get; set; }

        void Backup();

		void RemoveBackup(DocRef docRef);

		/// <summary>
		/// New files are recovered into an existing project here. RecoverNewProjects below returns
		/// files that do not belong to any loaded project.
		/// </summary>
		void RecoverNewFiles(Project project);

		List<File> RecoverNewProjects();

		string GetAutoRecoverFile(string projectRootPath, string fullName);

		void UpdateFileAutoRecoverInfo(File file);

		/// <summary>
		/// Takes the file as it was before the rename, together with the new name.
		/// </summary>
		void RenameBackup(File oldFile, string newName);

		/// <summary>
		/// StopBackup and StartBackup form a pair. Code that stops the backup must start it again.
		/// </summary>
		void StopBackup();

		void StartBackup();

		void AddItemToBackup(OpenItem openItem);

		void CleanAutoRecoverFolder(Project project);
	}
}
