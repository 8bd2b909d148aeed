using System.Threading;

namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Represents a task performed during a transaction which can be undone.
	/// </summary>
	public abstract class DataTask
	{
		/// <summary>
		/// Shared by every task in the process and raised atomically, so ids stay unique and
		/// increasing across threads.
		/// </summary>
		private static long _TaskCount;

        private readonly string _description;
		private readonly long _taskId;



		/// <summary>
		/// Initializes a new instance of the <see cref="DataTask"/> class.
		/// </summary>
		/// <param name="description">The description.</param>
        protected DataTask(string description)
        {
			_description = description;
			// Taken at construction. Validity checks compare it with a context's InvalidatedAt.
			_taskId = NextTaskId();
        }



		/// <summary>
		/// Returns the description of the task as specified by the user.
		/// </summary>
		/// <value>The description.</value>
        public string Description { get { return _description; } }

		/// <summary>
		/// Returns an id for the task which is unique to the DataUndoManager.  These are
		/// assigned chronologically such that a greater number task was added after a 
		/// lesser number task.
		/// </summary>
		/// <value>The task id.</value>
        public long TaskId { get { return _taskId; } }

		/// <summary>
		/// When overridden, indicates whether the task is currently valid.  
		/// </summary>
		/// <returns>True if valid; otherwise false.</returns>
		public abstract bool IsValid();

        /// <summary>
        /// When overridden, undoes the task.
        /// </summary>
        protected internal abstract void Undo();

        /// <summary>
        /// Gets a new task id.
        /// </summary>
        /// <returns></returns>
        internal static long NextTaskId()
        {
            // Returns the incremented value, so the first id is 1.
            return Interlocked.Increment(ref _TaskCount);
        }
    }
}
