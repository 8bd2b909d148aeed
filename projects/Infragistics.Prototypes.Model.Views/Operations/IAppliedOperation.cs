using Infragistics.Models.Data;
using System;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	/// <summary>
	/// Runtime state of a single operation applied to a target, carrying the delegate that undoes
	/// it.
	/// </summary>
	public interface IAppliedOperation
	{
		/// <summary>
		/// Gets the definition of the operation that was applied.
		/// </summary>
		Operation Definition { get; }

		/// <summary>
		/// Gets the target of the operation (if applicable).
		/// </summary>
		DataObject Target { get; }

		/// <summary>
		/// Gets the rollback delegate.
		/// </summary>
		RollbackAction RollbackAction { get; }

		/// <summary>
		/// Gets an offset to the initial time that the operation should be applied with.
		/// </summary>
		int StartAt { get; }

		/// <summary>
		/// Gets the duration of the operation.
		/// </summary>
		int Duration { get; }

		/// <summary>
		/// Indicates if the operation is currnetly active.
		/// </summary>
		bool IsActive { get; }

		/// <summary>
		/// Indicates if the operation is complete.
		/// </summary>
		bool IsEnded { get; }

		/// <summary>
		/// Indicates if the operation is canceled.
		/// </summary>
		bool IsCanceled { get; }

		/// <summary>
		/// Gets the new item (if applicable).
		/// </summary>
		object NewItem { get; }

		/// <summary>
		/// Cancels the operation if it has not ended.
		/// </summary>
		/// <returns>true if the operation cancels, otherwise false.</returns>
		bool Cancel();

		/// <summary>
		/// Ends/Completes the operation.
		/// </summary>
		/// <returns>true if the operation is completed, otherwise false.</returns>
		bool Complete();

		/// <summary>
		/// Occurs when the operation is considered complete.
		/// </summary>
		/// <remarks>
		/// This includes failure during transition to final
		/// values.
		/// </remarks>
		event EventHandler<EventArgs> Ended;
	}
}
