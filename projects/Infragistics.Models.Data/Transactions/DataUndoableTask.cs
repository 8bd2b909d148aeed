namespace Infragistics.Models.Data.Transactions
{
    /// <summary>
    /// Represents a task that can be undone.
    /// </summary>
    public class DataUndoableTask
    {
        private readonly DataTask _dataTask;

        /// <summary>
        /// Initializes an instance of <see cref="DataUndoableTask"/>.
        /// </summary>
        /// <param name="dataTask"></param>
        public DataUndoableTask(DataTask dataTask)
        {
            _dataTask = dataTask;
        }

        /// <summary>
        /// Undos the changes operated by the task.
        /// </summary>
        public void Undo()
        {
            // A null task, from a run that recorded no changes, makes Undo a no-op.
            if (_dataTask != null)
                _dataTask.Undo();
        }
    }
}
