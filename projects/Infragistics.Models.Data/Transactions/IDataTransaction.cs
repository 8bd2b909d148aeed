/*
 * Disposable transaction contract that reports undo, redo, committed and rejected states, carries
 * a description, and can be committed or rejected.
 */
using System;


namespace Infragistics.Models.Data.Transactions
{
	public interface IDataTransaction : IDisposable
	{
		bool IsUndo { get; }
		bool IsRedo { get; }
		bool Committed { get; }
		bool Rejected { get; }
		string Description { get; set; }
		void CommitChanges();
		void CommitChanges(string description);
		void RejectChanges();
	}
}
