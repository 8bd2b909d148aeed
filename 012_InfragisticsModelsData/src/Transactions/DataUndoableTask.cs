namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// Holds the <see cref="DataTask"/> executed in a particular transaction . This task can then be undone. 
	/// </summary>
	public class DataUndoableTask
	{
		private readonly DataTask _dataTask;

		/// <summary>
		/// Initializes a new instance of the <see cref="DataUndoableTask"/> class.
		/// </summary>
		/// <param name="dataTask">The data task.</param>
		public DataUndoableTask(DataTask dataTask)
		{
			_dataTask = dataTask;
		}
		
		/// <summary>
		/// Undoes all operations that are grouped under this task
		/// </summary>
		public void Undo()
		{
			if (_dataTask != null)
				_dataTask.Undo();
		}
	}
}
