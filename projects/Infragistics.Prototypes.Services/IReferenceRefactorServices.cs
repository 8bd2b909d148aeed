using System.Collections.Generic;
using System.Threading.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Provides services to refactor references to the saved backend documents
    /// </summary>
    public interface IReferenceRefactorServices
    {
        /// <summary>
        /// Renames the active document referencing the old DocRef
        /// </summary>
        Task<RenameResult> Rename(IEnumerable<RenamePair> renameSet);

        /// <summary>
        /// Renames any active document referencing the old DocRef
        /// </summary>
        Task<RenameResult> Rename(DocRef oldRef, DocRef newRef);

        /// <summary>
        /// Renames the documents in the collection, using the rename set
        /// </summary>
        Task<RenameResult> Rename(IEnumerable<OpenItem> itemsToAffect, IEnumerable<RenamePair> renameSet);

        /// <summary>
        /// Counts the references to the source docs from all active documents
        /// </summary>
        Task<ReferenceCountResult> CountReferences(List<DocRef> sourceDocRefs);

        /// <summary>
        /// Utility used to update a set of files on the file system to refer to files with new names. Used e.g. to update start screen reference in a project file
        /// </summary>
        Task<RenameResult> ReplaceDiskReferences(string projectRootPath, IEnumerable<string> affectedFiles, IEnumerable<RenamePair> renameSet);
    }
}
