/*
 * Gathers the outcome of moving a folder: document pairs that moved (original and final DocRef),
 * documents that failed with their exceptions, the last unhandled exception, and whether the
 * target folder already existed. Partial results are folded in through Merge, from either another
 * MoveFolderResult or a per-file MoveResult, and the add methods drop duplicates on the way in.
 * MoveFolderPair only couples a source Folder with a target Folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
	public class MoveFolderPair
	{
		public MoveFolderPair(Folder sourceFolder, Folder targetFolder)
		{
			SourceFolder = sourceFolder;
			TargetFolder = targetFolder;
		}

		public Folder SourceFolder { get; set; }

		public Folder TargetFolder { get; set; }
	}


	public class MoveFolderResult
	{
		public MoveFolderResult()
		{
			FailedDocuments = new List<Tuple<DocRef, Exception>>();
			SucceededDocuments = new List<Tuple<DocRef, DocRef>>();
		}

		public Exception UnhandledException { get; set; }
		
		/// <summary>
		/// An empty result with no flag set counts as succeeded; any one failed document, an
		/// unhandled exception or an existing target folder makes it false.
		/// </summary>
		public bool Succeeded
		{
			get
			{
				return !FolderAlreadyExists
					&& FailedDocuments.Count == 0
					&& UnhandledException == null;
			}
		}

		public bool FolderAlreadyExists { get; set; }

		public int SucceedCount
		{
			get { return SucceededDocuments.Count; }
		}

		public List<Tuple<DocRef, Exception>> FailedDocuments { get; set; }
		public List<Tuple<DocRef, DocRef>> SucceededDocuments { get; set; }

		public void AddFailedDocument(DocRef originalLocation, Exception exception)
		{
			// A DocRef is recorded as failed only once, matched with ==; a later failure for the
			// same document is ignored and the first exception is kept.
			var alreadyFailed = FailedDocuments.Any(tuple => tuple.Item1 == originalLocation);
			if (!alreadyFailed)
			{
				FailedDocuments.Add(new Tuple<DocRef, Exception>(originalLocation, exception));
			}
		}

		public void AddFailedDocument(DocRef originalLocation, Enum errorCode)
		{
			// Wraps the error code in a plain Exception whose message is the enum name, so both
			// overloads feed the same list.
			AddFailedDocument(originalLocation, new Exception(errorCode.ToString()));
		}

		public void AddSucceededDocument(DocRef originalLocation, DocRef finalLocation)
		{
			var tuple = new Tuple<DocRef, DocRef>(originalLocation, finalLocation);
			// Tuple equality compares both items with Equals, so an identical original/final pair
			// is stored only once, while the same original with a different final location is
			// added again.
			if (!SucceededDocuments.Contains(tuple))
			{
				SucceededDocuments.Add(tuple);
			}
		}

		public void Merge(MoveFolderResult otherResult)
		{
			foreach (var tuple in otherResult.SucceededDocuments)
			{
				AddSucceededDocument(tuple.Item1, tuple.Item2);
			}
			foreach (var tuple in otherResult.FailedDocuments)
			{
				AddFailedDocument(tuple.Item1, tuple.Item2);
			}
			// A later non-null unhandled exception replaces the current one; a null one never
			// clears it.
			if (otherResult.UnhandledException != null)
			{
				UnhandledException = otherResult.UnhandledException;
			}
			// The flag only moves from false to true; once any merged result reports an existing
			// folder, it stays set.
			if (otherResult.FolderAlreadyExists)
			{
				FolderAlreadyExists = true;
			}
		}

		/// <summary>
		/// MoveResult has no folder flag, so merging one leaves FolderAlreadyExists as it is.
		/// </summary>
		public void Merge(MoveResult otherResult)
		{
			foreach (var tuple in otherResult.SucceededDocuments)
			{
				AddSucceededDocument(tuple.Item1, tuple.Item2);
			}
			foreach (var tuple in otherResult.FailedDocuments)
			{
				AddFailedDocument(tuple.Item1, tuple.Item2);
			}
			if (otherResult.UnhandledException != null)
			{
				UnhandledException = otherResult.UnhandledException;
			}
		}
	}
}
