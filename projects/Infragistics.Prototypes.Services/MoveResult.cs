/*
 * Records the outcome of moving files: original and final DocRef pairs that succeeded, DocRefs
 * that failed with their exceptions, and the last unhandled exception. Results combine through
 * Merge, with the same duplicate rules as MoveFolderResult, and a MoveFolderResult can absorb a
 * MoveResult. MovePair only couples a source File with a target File.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;

namespace Infragistics.Prototypes.Services
{
	public class MovePair
	{
		public MovePair(File sourceFile, File targetFile)
		{
			SourceFile = sourceFile;
			TargetFile = targetFile;
		}

		public File SourceFile { get; set; }

		public File TargetFile { get; set; }
	}

	public class MoveResult
	{
		public MoveResult()
		{
			FailedDocuments = new List<Tuple<DocRef, Exception>>();
			SucceededDocuments = new List<Tuple<DocRef, DocRef>>();
		}

		/// <summary>
		/// Builds a result that records sourceFile.Content as failed in both branches and never as
		/// succeeded. It takes the repository's Exception when there is one; otherwise the
		/// ErrorCode is turned into an Exception carrying its name.
		/// </summary>
		public MoveResult(File sourceFile, AsyncResult<File> moveRepositoryResult)
			: this()
		{
			if (moveRepositoryResult.Exception != null)
			{
				AddFailedDocument(sourceFile.Content, moveRepositoryResult.Exception);
			}
			else
			{
				AddFailedDocument(sourceFile.Content, moveRepositoryResult.ErrorCode);
			}
		}

		public Exception UnhandledException { get; set; }

		public bool Succeeded
		{
			get
			{
				// A new, empty result counts as succeeded; it becomes false once any document
				// fails or an unhandled exception is set.
				return FailedDocuments.Count == 0 && UnhandledException == null;
			}
		}

		public int SucceedCount
		{
			get { return SucceededDocuments.Count; }
		}

		public List<Tuple<DocRef, Exception>> FailedDocuments { get; set; }
		public List<Tuple<DocRef, DocRef>> SucceededDocuments { get; set; }

		public void AddFailedDocument(DocRef originalLocation, Exception exception)
		{
			// The first failure recorded for a DocRef wins; later ones for the same DocRef,
			// compared with ==, are dropped.
			var alreadyFailed = FailedDocuments.Any(tuple => tuple.Item1 == originalLocation);
			if (!alreadyFailed)
			{
				FailedDocuments.Add(new Tuple<DocRef, Exception>(originalLocation, exception));
			}
		}

		public void AddFailedDocument(DocRef originalLocation, Enum errorCode)
		{
			AddFailedDocument(originalLocation, new Exception(errorCode.ToString()));
		}

		public void AddSucceededDocument(DocRef originalLocation, DocRef finalLocation)
		{
			var tuple = new Tuple<DocRef, DocRef>(originalLocation, finalLocation);
			// Tuple.Equals compares both DocRefs, so only an exact original/final repeat is
			// skipped.
			if (!SucceededDocuments.Contains(tuple))
			{
				SucceededDocuments.Add(tuple);
			}
		}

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
			// Only a non-null exception overwrites, so merging a clean result keeps an earlier
			// unhandled exception.
			if (otherResult.UnhandledException != null)
			{
				UnhandledException = otherResult.UnhandledException;
			}
		}
	}
}
