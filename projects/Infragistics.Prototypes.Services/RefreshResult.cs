using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Collects the outcome of a refresh: documents that changed and documents that conflicted.
    /// Each list holds at most one entry per DocRef.
    /// </summary>
    public class RefreshResult
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RefreshResult"/> class.
        /// </summary>
        public RefreshResult()
        {
            ConflictedDocuments = new List<RefreshedDoc>();
            RefreshedDocuments = new List<RefreshedDoc>();
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="RefreshResult"/> is succeeded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if succeeded; otherwise, <c>false</c>.
        /// </value>
        public bool Succeeded
        {
            get
            {
                // This depends only on conflicts. An empty result, or one with only refreshed
                // documents, counts as succeeded.
                return ConflictedDocuments.Count == 0;
            }
        }
        /// <summary>
        /// Gets or sets the conflicted documents.
        /// </summary>
        /// <value>The conflicted documents.</value>
        public List<RefreshedDoc> ConflictedDocuments { get; set; }
        /// <summary>
        /// Gets or sets the refreshed documents.
        /// </summary>
        /// <value>The refreshed documents.</value>
        public List<RefreshedDoc> RefreshedDocuments { get; set; }

        /// <summary>
        /// Adds the conflicted document.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="deleted">if set to <c>true</c> [deleted].</param>
        public void AddConflictedDocument(DocRef document, bool deleted)
        {
            // The first entry for a DocRef is kept. A later call for the same DocRef, compared
            // with ==, is ignored even if its deleted flag differs.
            if (this.ConflictedDocuments.FirstOrDefault(y => y.DocRef == document) == null)
            {
                // A conflict is either a deletion or an update and is never marked as new.
                this.ConflictedDocuments.Add(new RefreshedDoc { DocRef = document, IsDeleted = deleted, IsUpdated = !deleted });
            }

        }

        /// <summary>
        /// Adds the refreshed documents.
        /// </summary>
        /// <param name="document">The document.</param>
        /// <param name="deleted">if set to <c>true</c> [deleted].</param>
        /// <param name="isNew">if set to <c>true</c> [new].</param>
        /// <param name="isUpdated">if set to <c>true</c> [updated].</param>
        public void AddRefreshedDocuments(DocRef document, bool deleted, bool isNew = false, bool isUpdated = false)
        {
            // As with conflicts, the first entry for a DocRef wins and later flags for it are
            // dropped.
            if (this.RefreshedDocuments.FirstOrDefault(y => y.DocRef == document) == null)
            {
                this.RefreshedDocuments.Add(new RefreshedDoc { DocRef = document, IsDeleted = deleted, IsNew = isNew, IsUpdated = isUpdated });
            }
        }

        /// <summary>
        /// Merges the specified other result.
        /// </summary>
        /// <param name="otherResult">The other result.</param>
        public void Merge(RefreshResult otherResult)
        {
            // Entries already present in this result keep their own flags. Duplicate checks are
            // made per list, so one DocRef can appear as both refreshed and conflicted.
            foreach (var item in otherResult.RefreshedDocuments)
            {
                this.AddRefreshedDocuments(item.DocRef, item.IsDeleted, item.IsNew, item.IsUpdated);
            }

            foreach (var item in otherResult.ConflictedDocuments)
            {
                this.AddConflictedDocument(item.DocRef, item.IsDeleted);
            }
        }

        /// <summary>
        /// Merges the specified refreshed documents.
        /// </summary>
        /// <param name="refreshedDocuments">The refreshed documents.</param>
        public void Merge(List<RefreshedDoc> refreshedDocuments)
        {
            foreach (var item in refreshedDocuments)
            {
                AddRefreshedDocuments(item.DocRef, item.IsDeleted, item.IsNew, item.IsUpdated);
            }
        }
    }
}
