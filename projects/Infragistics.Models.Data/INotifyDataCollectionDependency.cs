namespace Infragistics.Models.Data
{
	// this is internal as it is only used internally between the data classes
	internal interface INotifyDataCollectionDependency
	{
		/// <summary>
		/// Unregister with a delegate equal to the registered one, meaning the same target and
		/// method.
		/// </summary>
		void RegisterCollectionChanged(DataCollectionDependencyHandler handler);
		void UnregisterCollectionChanged(DataCollectionDependencyHandler handler);
	}
}
