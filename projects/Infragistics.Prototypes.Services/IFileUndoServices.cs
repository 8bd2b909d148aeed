using System;
using System.Collections.Generic;

using Infragistics.Prototypes.Model;


namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Keeps track of the deleted files of a project so their deletion can be undone
    /// </summary>
    public interface IFileUndoServices
    {
        /// <summary>
        /// Deleted files are kept per project as pairs of strings, the shape that UndoDelete takes.
        /// </summary>
        void ClearDeletedFiles(Project project);

        void UpdateDeletedFiles(Project project, List<Tuple<string, string>> files);

        List<Tuple<string, string>> GetDeletedFiles(Project project);

        /// <summary>
        /// The dismissal flag for the deleted screenparts notice is also kept per project.
        /// </summary>
        void SetIsDeletedScreenpartsNoticeDismissed(Project project, bool value);

        bool GetIsDeletedScreenpartsNoticeDismissed(Project project);
    }
}
