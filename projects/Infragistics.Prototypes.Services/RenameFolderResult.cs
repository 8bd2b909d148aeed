using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Describes the result of the rename folder operation.
    /// </summary>
    public class RenameFolderResult : RenameResult
    {
        /// <summary>
        /// Gets or sets the renamed folder.
        /// </summary>
        public Folder Folder { get; set; }

        /// <summary>
        /// Gets or sets whether the folder with the same name already exists.
        /// </summary>
        public bool FolderAlreadyExists { get; set; }

        /// <summary>
        /// Hides the base Succeeded with new, so code holding the object as a RenameResult gets the
        /// base check without FolderAlreadyExists.
        /// </summary>
        public new bool Succeeded
        {
            get { return FailedDocuments.Count == 0 && UnhandledException == null && FolderAlreadyExists == false; }
        }
    }
}
