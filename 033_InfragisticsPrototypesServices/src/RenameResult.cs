using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Services
{
    /// <summary>
    /// Describes the result of the rename operation.
    /// </summary>
    public class RenameResult
    {
        /// <summary>
        /// Both lists start empty, so Succeeded is true until a failure or exception is added.
        /// </summary>
        public RenameResult()
        {
            FailedDocuments = new List<Tuple<DocRef , Exception>>();
            SucceededDocuments = new List<Tuple<DocRef, DocRef>>();
        }

        /// <summary>
        /// Gets or sets unhandled exception.
        /// </summary>
        public Exception UnhandledException { get; set; }

        /// <summary>
        /// Gets whether the rename operation succeeded.
        /// </summary>
        public bool Succeeded
        {
            // An empty result, with nothing renamed, counts as succeeded.
            get { return FailedDocuments.Count == 0 && UnhandledException == null; }
        }

        /// <summary>
        /// Gets the number of succeeded renamed documents.
        /// </summary>
        public int SucceedCount
        {
            get { return SucceededDocuments.Count; }
        }

        /// <summary>
        /// Gets or sets failed documents.
        /// </summary>
        public List<Tuple<DocRef, Exception>> FailedDocuments { get; set; }

        /// <summary>
        /// Gets or sets succeeded documents.
        /// </summary>
        public List<Tuple<DocRef, DocRef>> SucceededDocuments { get; set; }

        /// <summary>
        /// Adds failed document to the result.
        /// </summary>
        /// <param name="document">The failed document.</param>
        /// <param name="exception">The failed exception.</param>
        public void AddFailedDocument(DocRef document, Exception exception)
        {
            var found = false;

            // Only the first exception per document is kept, and later failures for the same
            // DocRef (compared with ==) are dropped.
            foreach (var existingData in FailedDocuments)
            {
                found = existingData.Item1 == document;
                if (found) break;
            }

            if (!found)
            {
                FailedDocuments.Add(new Tuple<DocRef, Exception>(document, exception));
            }
        }

        /// <summary>
        /// Adds succeeded document to the result.
        /// </summary>
        /// <param name="document">The succeeded document.</param>
        /// <param name="newUpdatedReference">The new reference of the document.</param>
        public void AddSucceededDocument(DocRef document, DocRef newUpdatedReference)
        {
            // on rename folder or project, archived files are updated without a change
            if ((document.RootPath != null && document.RootPath.Contains(Project.ArchiveFolderName)) ||
                (document.FullName != null && document.FullName.EndsWith(Project.FileExtension)))
                return;

            // Tuple equality compares both items, so an identical pair is stored once. The same
            // document with a different new reference adds a second entry.
            var tuple = new Tuple<DocRef, DocRef>(document, newUpdatedReference);
            if (!SucceededDocuments.Contains(tuple))
                SucceededDocuments.Add(tuple);
        }
        
        /// <summary>
        /// Merges the other result to this result.
        /// </summary>
        /// <param name="otherResult">The other rename result.</param>
        public void Merge(RenameResult otherResult)
        {
            // Goes through the Add methods so that merged entries get the same duplicate and
            // archive filtering as direct adds.
            foreach (var succeededDocument in otherResult.SucceededDocuments)
            {
                AddSucceededDocument(succeededDocument.Item1, succeededDocument.Item2);
            }

            foreach (var failedDocument in otherResult.FailedDocuments)
            {
                AddFailedDocument(failedDocument.Item1, failedDocument.Item2);
            }

            if (otherResult.UnhandledException != null)
            {
                // The other result's exception replaces this one only when set, so the last merged
                // exception wins.
                UnhandledException = otherResult.UnhandledException;
            }
        }

        /// <summary>
        /// Merges to the other result to this result.
        /// </summary>
        /// <param name="otherResult">The other move result.</param>
        public void Merge(MoveResult otherResult)
        {
            // Same merge rules as for another RenameResult.
            foreach (var succeededDocument in otherResult.SucceededDocuments)
            {
                AddSucceededDocument(succeededDocument.Item1, succeededDocument.Item2);
            }

            foreach (var failedDocument in otherResult.FailedDocuments)
            {
                AddFailedDocument(failedDocument.Item1, failedDocument.Item2);
            }

            if (otherResult.UnhandledException != null)
            {
                UnhandledException = otherResult.UnhandledException;
            }
        }
    }
}
