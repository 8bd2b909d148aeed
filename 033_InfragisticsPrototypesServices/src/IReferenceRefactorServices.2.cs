namespace Infragistics.Prototypes.Services
{
    using Model;
    using Model.Ide;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Provides a set of services for managing refactoring of document references across project boundaries. This is necessary because
    /// the shell has no control over where documents are referenced as strings in document editors (within screens, flows, or project).
    /// This set of services hides all the complexity of the implementation required to successfully manage referential consistency on name
    /// changes to documents and handling of invalid reference states in a graceful manner.
    /// </summary>
    public interface IReferenceRefactorServices
    {
        /// <summary>
        /// Renames the specified doc reference to the new reference. 
        /// </summary>
        /// <param name="renameSet">Collection of RenamePairs</param>
        /// <returns>Returns a task that has all relevant info to perform user notification of result in an asynchronous manner</returns>
        Task<RenameResult> Rename(IEnumerable<RenamePair> renameSet);

        /// <summary>
        /// Renames the specified doc reference to the new reference. 
        /// </summary>
        /// <param name="oldRef">Old Ref</param>
        /// <param name="newRef">New Ref</param>
        /// <returns>Returns a task that has all relevant info to perform user notification of result in an asynchronous manner</returns>
        Task<RenameResult> Rename(DocRef oldRef, DocRef newRef);

        /// <summary>
        /// Renames the collection of OpenItems and its dependent files using the RenamePairs provided.
        /// </summary>
        /// <param name="itemsToAffect">The items to affect.</param>
        /// <param name="renameSet">The rename set.</param>
        /// <returns></returns>
        Task<RenameResult> Rename(IEnumerable<OpenItem> itemsToAffect, IEnumerable<RenamePair> renameSet);
    }
}
