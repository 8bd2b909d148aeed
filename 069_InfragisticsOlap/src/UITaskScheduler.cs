using System.Threading.Tasks;

namespace Infragistics.Olap
{
	/// <summary>
	/// Provides the task scheduler bound to the synchronization context of the UI thread.
	/// </summary>
	internal class UITaskScheduler
	{
		private static TaskScheduler _instance;

		/// <summary>
		/// Gets the scheduler, creating it from the current synchronization context on first use.
		/// </summary>
		public static TaskScheduler Instance
		{
			get
			{
				// Locking on the type guards the lazy creation; the first call decides which
				// synchronization context is captured for the life of the process.
				lock (typeof(UITaskScheduler))
				{
					if (_instance == null)
					{
						InitializeInstance();
					}
				}

				return _instance;
			}
		}

		private static void InitializeInstance()
		{
			// This throws InvalidOperationException when the current thread has no synchronization
			// context, so the first access must come from the UI thread.
			_instance = TaskScheduler.FromCurrentSynchronizationContext();
		}
	}
}
