using System;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// Arguments of a <see cref="IDataCollection"/> change event.
	/// </summary>
	public class DataCollectionChangedEventArgs : EventArgs
	{
		/// <summary>
		/// Both item arrays are required, even when nothing was added or removed; pass an empty
		/// array instead. The arrays are kept as given, without a copy.
		/// </summary>
		public DataCollectionChangedEventArgs(DataCollectionChangedAction action, Object[] oldItems, Int32 oldStartingIndex, Object[] newItems, Int32 newStartingIndex)
		{
			DataContract.NotNull(oldItems, "oldItems");
			DataContract.NotNull(newItems, "newItems");

			Action = action;
			OldItems = oldItems;
			OldStartingIndex = oldStartingIndex;
			NewItems = newItems;
			NewStartingIndex = newStartingIndex;
		}

		/// <summary>
		/// Get the <see cref="DataCollectionChangedAction"/> of the event
		/// </summary>
		public DataCollectionChangedAction Action { get; private set; }

		/// <summary>
		/// Gets the items which have been added to or removed from the collection.
		/// </summary>
		public Object[] NewItems { get; private set; }

		/// <summary>
		/// Gets the index in the collection where <see cref="NewItems"/> were inserted.
		/// </summary>
		public Int32 NewStartingIndex { get; private set; }

		/// <summary>
		/// Gets the items which have been added to or removed from the collection.
		/// </summary>
		public Object[] OldItems { get; private set; }

		/// <summary>
		/// Gets the index in the collection where <see cref="OldItems"/> were removed.
		/// </summary>
		public Int32 OldStartingIndex { get; private set; }
	}
}
