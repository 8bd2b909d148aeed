using System;

namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Defines a state associated with a context or contexts.
	/// </summary>
	public class TransactionContextState : ITransactionContextState
	{
		#region Constructor

		/// <summary>
		/// Starts at MinValue so that "never modified" can be told apart; GetLastModificationTime
		/// returns the same value for an object with no context.
		/// </summary>
		public TransactionContextState(ITransactionManager manager)
		{
			LastModificationTime = DateTime.MinValue;
			TransactionManager = manager;
		}

		#endregion // Constructor

		#region Properties

		/// <summary>
		/// A property that can be set to return the <see cref="ITransactionManager"/> associated with the
		/// object.
		/// </summary>
		public ITransactionManager TransactionManager { get; private set; }

		/// <summary>
		/// Gets the date the state was last modified.
		/// </summary>
		public DateTime LastModificationTime { get; internal set; }
	
		#endregion //Properties

		#region Methods

		/// <summary>
		/// Marks the state as modified. 
		/// </summary>
		/// <remarks>
		/// By marking the state as modified, its <see cref="LastModificationTime"/> property
		/// is set to the current UTC time. 
		/// </remarks>
		public void MarkModified()
		{
			// UTC, so values taken from different states can be compared no matter the time zone.
			this.LastModificationTime = DateTime.UtcNow;
		}

		#endregion // Methods
	}
}
