/*
 * Contract for backing up documents and recovering new files and projects. Backup can be stopped
 * and started again. Local modification times come from a delegate the caller sets.
 */
using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
    public interface IAutoRecoverServices
    {
        /// <summary>
        /// Set by the caller; maps a document reference to the DateTime reported as its local
        /// modification time.
        /// </summary>
        Func<DocRef, DateTime> GetLocalModificationTime { get; set; }

        String InstallationId { get; set; }    
        void Backup();
        void RemoveBackup(DocRef docRef);
        void RecoverNewFiles(Project project);
        List<File> RecoverNewProjects();
        String GetAutoRecoverFile(String projectRootPath, String fullName);
        void UpdateFileAutoRecoverInfo(File file);
        void RenameBackup(File oldFile, String newName);


        void StopBackup();
        void StartBackup();
    }
}
