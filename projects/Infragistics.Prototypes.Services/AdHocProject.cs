using System;
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Ide;

namespace Infragistics.Prototypes.Services
{
   /// <summary>
   /// Pairs the reference a document had before a rename with the one it has after.
   /// </summary>
   public class RenamePair
	{
		public RenamePair( Model.DocRef oldRef, Model.DocRef newRef  )
		{
			OldRef = oldRef;
			NewRef = newRef;
		}

		public Model.DocRef OldRef { get; set; }

		public Model.DocRef NewRef { get; set; }
	}
	
	/// <summary>
	/// Collects per-document outcomes of a rename; the lists start empty, so a fresh result counts
	/// as succeeded.
	/// </summary>
	public class RenameResult
	{
		public RenameResult()
		{
			this.FailedDocuments = new List<Tuple<Model.DocRef, Exception>>();
			this.SucceededDocuments = new List<Tuple<Model.DocRef, Model.DocRef>>();
		}

		#region Properties
		/// <summary>
		/// Gets or sets unhandled errors that will stop renaming operation
		/// </summary>
		public Exception UnhandledException { get; set; }

        /// <summary>
        /// Gets whether rename operation was executed completely
        /// </summary>
        public bool Succeeded
        {
            get
            {
                // Either one failed document or an unhandled exception marks the whole rename as
                // not succeeded.
                return this.FailedDocuments.Count == 0 && UnhandledException == null;
            }
        }

        public int SucceedCount
        {
            get { return SucceededDocuments.Count; }
        }

        /// <summary>
        /// The outcome as a whole: every document renamed, some of them, or none.
        /// </summary>
        public enum InternalResult { Success, PartialSuccess, Failure }

        public InternalResult Result
        {
            get { return Succeeded ? InternalResult.Success : SucceedCount > 0 ? InternalResult.PartialSuccess : InternalResult.Failure; }
        }

        /// <summary>
        /// List of file references, and respective exception errors, that couldn't be renamed
        /// </summary>
        public List<Tuple<Model.DocRef, Exception>> FailedDocuments { get; set; }

        /// <summary>
        /// List of file references that has been succefully renamed
        /// </summary>
        public List<Tuple<Model.DocRef, Model.DocRef>> SucceededDocuments { get; set; }
        #endregion

        #region Methods

        /// <summary>
        /// Adds document reference of file that couldn't be renamed and the exception error
        /// </summary>
        /// <param name="document">Reference to the file that couldn't be renamed</param>
        /// <param name="exception">The exception error</param>
        public void AddFailedDocument(Model.DocRef document, Exception exception)
        {
            // Only the first failure for a given document is kept; later exceptions for the same
            // reference are dropped.
            bool stop = false;
            foreach (var item in this.FailedDocuments)
            {
                // This compares references with ==, so whether two equal-looking references match
                // depends on how DocRef defines equality.
                stop = item.Item1 == document;    
                if(stop)
                    break;
            }
            
            if(!stop)
                this.FailedDocuments.Add(new Tuple<Model.DocRef, Exception>(document, exception));
        }

        /// <summary>
        /// Adds the reference of file that has been successfully renamed
        /// </summary>
        /// <param name="document">Document reference of the successfully renamed file</param>
        public void AddSucceededDocument(Model.DocRef document, Model.DocRef newUpdatedReference)
        {
            // Documents under the archive folder or with the project file extension are never
            // recorded as succeeded, so they never add to SucceedCount.
            if ((document.RootPath != null && document.RootPath.Contains(Model.Project.ArchiveFolderName))
                || (document.FullName != null && document.FullName.EndsWith(Model.Project.FileExtension)))
                return;
            
            var tuple = new Tuple<Model.DocRef, Model.DocRef>(document, newUpdatedReference);
            // Contains relies on Tuple equality, which compares both old and new references, so
            // the same pair is stored only once.
            if (!this.SucceededDocuments.Contains(tuple))
                this.SucceededDocuments.Add(tuple);   
        }

        /// <summary>
        /// Merges a different result with this object
        /// </summary>
        /// <param name="otherResult">Result object to merge</param>
        public void Merge(RenameResult otherResult)
        {
            // Merging goes through the Add methods, so duplicates and archive or project files are
            // filtered the same way as direct adds.
            foreach (var item in otherResult.SucceededDocuments)
                this.AddSucceededDocument(item.Item1, item.Item2);

            foreach (var item in otherResult.FailedDocuments)
                this.AddFailedDocument(item.Item1, item.Item2);
            
            // A non-null unhandled exception from the other result replaces this one's; a null one
            // leaves this one as it was.
            if (otherResult.UnhandledException != null)
                this.UnhandledException = otherResult.UnhandledException;
        }
        #endregion
	}

   /// <summary>
   /// Page creation options: the target device plus optional viewbox and canvas sizes.
   /// </summary>
   public class CreatePageDocumentOptions : CreateDocumentOptions
   {
      public Model.Platforms.DeviceInfo Device { get; set; }

      public Model.Primitives.OptionalDimensions ViewboxSize { get; set; }

      public Model.Primitives.OptionalDimensions CanvasSize { get; set; }
   }
}
