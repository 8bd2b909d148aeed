namespace Infragistics.Models.Data
{
	// this is internal as it is only used internally between the data classes
	internal delegate void DataCollectionDependencyHandler(IDataCollection collection, DataCollectionChangedAction action, object oldItem, int oldStartingIndex, bool oldItemArray, object newItem, int newStartingIndex, bool newItemArray);
}
