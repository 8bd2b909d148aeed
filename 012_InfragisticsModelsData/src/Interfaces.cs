using System;
using System.Collections.Generic;
using System.Linq;
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// Used to be notified when a DataAction is invoked.
	/// </summary>
	public interface IDataActionListener
	{
		/// <summary>
		/// The system is about to invoke the specified action and all of its listeners.
		/// </summary>
		/// <param name="obj">The object about to invoke the action.</param>
		/// <param name="action">The action about to be invoked.</param>
		/// <param name="args">The arguments about to be passed to the action.</param>
		void BeginInvoke(DataObject obj, DataAction action, object[] args);

		/// <summary>
		/// The system has just finished invoking the specified action and all of its listeners.
		/// </summary>
		/// <param name="obj">The object that invoked the action.</param>
		/// <param name="action">The action that was invoked.</param>
		/// <param name="args">The arguments that were passed to the action.</param>
		void EndInvoke(DataObject obj, DataAction action, object[] args);
	}


	/// <summary>
	/// An interface for the data collection types.
	/// </summary>
	public interface IDataCollection : INotifyDataCollectionChanged, System.Collections.IList, System.Collections.ICollection, System.Collections.IEnumerable
	{
		/// <summary>
		/// Gets the object that contains this data property value.
		/// </summary>
		DataObject OwnerObject { get; }
		/// <summary>
		/// Gets the property that is storing this collection.
		/// </summary>
		DataProperty OwnerProperty { get; }
		/// <summary>
		/// Gets information about the data type of the items in this collection.
		/// </summary>
		DataType ItemType { get; }
		/// <summary>
		/// Gets or sets the total number of elements the internal data structure can hold without resizing.
		/// </summary>
		int Capacity { get; set; }
		/// <summary>
		/// Adds items to the end of the collection.
		/// </summary>
		/// <param name="items">The collection of items to append.</param>
		void AddRange(object[] items);
		/// <summary>
		/// Adds items to the end of the collection.
		/// </summary>
		/// <param name="items">The collection of items to append.</param>
		void AddRange(System.Collections.IEnumerable items);
		/// <summary>
		/// Removes a range of elements from the collection.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range of elements to remove.</param>
		/// <param name="count">The number of elements to remove.</param>
		void RemoveRange(int index, int count);
		/// <summary>
		/// Removes the specified items from the collection.
		/// </summary>
		/// <param name="items">The items to remove.</param>
		void RemoveRange(object[] items);
		/// <summary>
		/// Removes the specified items from the collection.
		/// </summary>
		/// <param name="items">The items to remove.</param>
		void RemoveRange(System.Collections.IEnumerable items);
		/// <summary>
		/// Determines whether the collection contains any items that pass the specified predicate.
		/// </summary>
		/// <param name="condition">The predicate function used to test each item.</param>
		/// <returns>True if any item passes the predicate.  False otherwise.</returns>
		bool Contains(Func<object, bool> condition);
		/// <summary>
		/// Determines whether the specified range of items exists in this collection.
		/// </summary>
		/// <param name="index">The zero-based starting index of the range of elements to check.</param>
		/// <param name="items">The items to check.</param>
		/// <returns>
		/// True if all of the items passed in are in this collection in the exact same order and with the same count.
		/// False if any of the items are different, or counts are different.
		/// </returns>
		bool ContainsRange(int index, object[] items);
		/// <summary>
		/// Searches the collection for an item of a specified type and returns the first occurrence.  If the item
		/// cannot be found, null is returned.
		/// </summary>
		/// <typeparam name="TFind">The type of object to seach for.</typeparam>
		/// <returns>The object of the specified type or null.</returns>
		TFind Find<TFind>() where TFind : class;
		/// <summary>
		/// Searches the collection for an item that passes the given test and returns the first occurrence.
		/// If the item cannot be found, null is returned.
		/// </summary>
		/// <param name="condition">The condition to match.</param>
		/// <returns>The object that matches or null.</returns>
		object Find(Func<object, bool> condition);
		/// <summary>
		/// Converts the collection to a standard array.
		/// </summary>
		/// <returns>An Object[] containing collected items.</returns>
		object[] ToArray();
		/// <summary>
		/// Inserts elements into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the new elements should be inserted.</param>
		/// <param name="items">The collection whose elements should be inserted.</param>
		void InsertRange(int index, object[] items);
		/// <summary>
		/// Inserts elements into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which the new elements should be inserted.</param>
		/// <param name="items">The collection whose elements should be inserted.</param>
		void InsertRange(int index, System.Collections.IEnumerable items);
		/// <summary>
		/// Copies the values from this collection to the target collection.  If clear is true,
		/// the target collection is cleared; otherwise the source items are appended.
		/// </summary>
		/// <param name="collection">The target collection.</param>
		/// <param name="clear">True to clear the target collection.  False to append.</param>
		void CopyTo(IDataCollection collection, bool clear);
		/// <summary>
		/// Moves values from this collection to the target collection.  If clear is true,
		/// the target collection is cleared; otherwise the source items are appended.
		/// </summary>
		/// <param name="collection">The target collection.</param>
		/// <param name="clear">True to clear the target collection.  False to append.</param>
		void MoveTo(IDataCollection collection, bool clear);
		/// <summary>
		/// Removes an element from the collection.
		/// </summary>
		/// <param name="item">The item to remove from the collection.</param>
		/// <returns>True if the item was successfully removed.  False otherwise.</returns>
		bool TryRemove(object item);
		/// <summary>
		/// Copies a range of elements to another array.
		/// </summary>
		/// <param name="index">The zero-based index in the source collection at which copying begins.</param>
		/// <param name="array">The array that is the destination of the elements copied from this collection.</param>
		/// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
		/// <param name="count">The number of elements to copy.</param>
		void CopyTo(int index, object[] array, int arrayIndex, int count);
		/// <summary>
		/// Determines whether the data collection contains the same items as the argument provided in the same
		/// number and order.
		/// </summary>
		/// <param name="items">The items to compare with this collection</param>
		/// <returns>True if both lists contain the same number and order of items.  False otherwise.</returns>
		bool EqualItems(object[] items);
	}


	/// <summary>
	/// Internal counterpart of CollectionChanged that passes a change as raw arguments instead of
	/// an event-args object. Each side of the change is an item, its starting index and a flag
	/// telling whether that item is an array of items, so a range change fits in one call.
	/// </summary>
	internal delegate void DataCollectionDependencyHandler(IDataCollection collection, DataCollectionChangedAction action, object oldItem, int oldStartingIndex, bool oldItemArray, object newItem, int newStartingIndex, bool newItemArray);


	/// <summary>
	/// Lets internal dependency tracking listen to a collection without going through the public
	/// CollectionChanged event.
	/// </summary>
	internal interface INotifyDataCollectionDependency
	{
		/// <summary>
		/// Pair every registration with an UnregisterCollectionChanged call using an equal
		/// delegate, or the handler and its target stay attached to the collection.
		/// </summary>
		void RegisterCollectionChanged(DataCollectionDependencyHandler handler);
		void UnregisterCollectionChanged(DataCollectionDependencyHandler handler);
	}


	/// <summary>
	/// Internal hook through which collections and data objects report changes to the context they
	/// belong to.
	/// </summary>
	internal interface IDataContext
	{
		/// <summary>
		/// Same item, index and array-flag layout as DataCollectionDependencyHandler, but with no
		/// action value.
		/// </summary>
		void NotifyCollectionChanged(IDataCollection collection, object oldItem, int oldStartingIndex, bool oldItemArray, object newItem, int newStartingIndex, bool newItemArray);
		/// <summary>
		/// Reports a collection newly created as the value of property on obj.
		/// </summary>
		void NotifyCollectionCreated(DataObject obj, DataProperty property, IDataCollection collection);
		/// <summary>
		/// Generic, so value-typed property values reach the context without boxing; oldValue and
		/// newValue share the property's value type T.
		/// </summary>
		void NotifySetPropertyValue<T>(DataObject obj, DataProperty property, T oldValue, T newValue);
	}


	/// <summary>
	/// Provides a way to load a data type by name.
	/// </summary>
	public interface IDataTypeLoader
	{
		/// <summary>
		/// When implemented, this method attempts to load the DataType specified
		/// by the xmlNamespace and typeName arguments.  In addition, if the type is generic, it will include
		/// the type arguments.
		/// </summary>
		/// <param name="xmlNamespace">The namespace of the data type to load.</param>
		/// <param name="typeName">The name of the data type to load.</param>
		/// <param name="typeArguments">If generic, the type arguments.</param>
		/// <returns>The loaded data type.</returns>
		DataType Load(string xmlNamespace, string typeName, DataType[] typeArguments);
	}

	/// <summary>
	/// Provides support for running event commands.
	/// </summary>
	public interface IDataEventCommand
	{
		/// <summary>
		/// Invokes the event command.
		/// </summary>
		/// <param name="dataEvent">The event that was invoked.</param>
		/// <param name="source">The source that invoked the event.</param>
		/// <param name="args">The event arguments associated with the event.</param>
		bool Invoke(DataEvent dataEvent, DataObject source, object args);
	}

	/// <summary>
	/// An interface used to raise a data event with event arguments.
	/// </summary>
	public interface IPublicRaiseEvent
	{
		/// <summary>
		/// Raises an event and passes an event args argument.
		/// </summary>
		/// <typeparam name="TArgs">The type of EventArgs that should be passed to the event.</typeparam>
		/// <param name="evnt">The event to raise.</param>
		/// <param name="args">The EventArgs to pass to the event.</param>
		void Raise<TArgs>(DataEvent evnt, TArgs args) where TArgs : EventArgs;
	}

	/// <summary>
	/// Lets a data collection also expose the standard INotifyCollectionChanged that Silverlight
	/// bindings listen to.
	/// </summary>
	interface INotifySilverlightCollectionChanged : System.Collections.Specialized.INotifyCollectionChanged
	{
		/// <summary>
		/// Raises the standard CollectionChanged event from data-collection change arguments.
		/// </summary>
		void NotifyCollectionChanged(DataCollectionChangedEventArgs args);
	}

	/// <summary>
	/// Notifies listeners that a data collection has changed.
	/// </summary>
	public interface INotifyDataCollectionChanged
	{
		// Occurs when the collection changes.
		event EventHandler<DataCollectionChangedEventArgs> CollectionChanged;
	}

	/// <summary>
	/// Notifies listeners that a data property value has changed.
	/// </summary>
	public interface INotifyDataPropertyChanged
	{
		// Occurs when the property value changes.
		event EventHandler<DataPropertyChangedEventArgs> PropertyChanged;
	}
}
