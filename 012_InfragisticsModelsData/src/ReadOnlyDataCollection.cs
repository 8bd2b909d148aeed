using System;
using System.Collections;
using System.Collections.Generic;
namespace Infragistics.Models.Data
{
	/// <summary>
	/// Represents a honest read only data collection view of another data collection.
	/// </summary>
	/// <typeparam name="T">Data type of the elements in the data collection.</typeparam>
	public class ReadOnlyDataCollection<T> : IDataCollection<T>
	{
		#region Fields

		/// <summary>
		/// The wrapped source collection. Every read goes straight to it, so this view reflects
		/// later changes to the source rather than holding a snapshot.
		/// </summary>
		private readonly DataCollection<T> _collection;
		/// <summary>
		/// Holds only this view's own subscribers. The view hooks the source's event once, when the
		/// first of them arrives.
		/// </summary>
		private EventHandler<DataCollectionChangedEventArgs> _collectionChanged;

        #endregion

		#region Constructors

		/// <summary>
		/// Creates a new instance of the <see cref="ReadOnlyDataCollection{T}"/> class for the specified <see cref="DataCollection{T}"/>.
		/// </summary>
		/// <param name="collection">The source collection.</param>
		public ReadOnlyDataCollection(DataCollection<T> collection)
		{
			// No copy is taken; the view shares the source instance for its whole lifetime.
			this._collection = collection;
		}

		#endregion

        #region Count

        /// <summary>
        /// Gets the number of elements contained in the data collection.
        /// </summary>
        /// <returns>The number of elements contained in the collection.</returns>
        public int Count
        {
            get { return this._collection.Count; }
        }

        #endregion

        #region SyncRoot

        /// <summary>
        /// Gets an object that can be used to synchronize access to this collection.
        /// </summary>
        /// <returns>An object that can be used to synchronize access to this collection.</returns>
        public object SyncRoot
        {
            get { return this._collection.SyncRoot; }
        }

		#endregion

		#region IsSynchronized

		/// <summary>
		/// Gets a value indicating if the access to this collection is synchronized (thread safe).
		/// </summary>
		/// <returns><b>true</b> if the calling thread is waiting to access at least one object of the <see cref="DataCollection{T}" />; otherwise, <b>false</b>.</returns>
		public bool IsSynchronized
		{
			get { return this._collection.IsSynchronized; }
		}

		#endregion

		#region IsReadOnly

		/// <summary>
		/// Gets a value indicating whether this data collection is read-only.
		/// </summary>
		/// <returns><b>true</b> if the data collection is read-only; otherwise, <b>false</b>.</returns>
		public bool IsReadOnly
		{
			// Always true whatever the source reports, because every mutating member of this view
			// throws.
			get { return true; }
		}

		#endregion

		#region IsFixedSize

		/// <summary>
		/// Gets a value indicating whether the data collection has a fixed size.
		/// </summary>
		public bool IsFixedSize
		{
			get { return this._collection.IsFixedSize; }
		}

        #endregion

        #region Capacity

        /// <summary>
        /// Gets the current capacity of the underlying array.
        /// </summary>
        public int Capacity
        {
            get { return this._collection.Capacity; }
        }
		/// <summary>
		/// Explicit, so the public Capacity has no setter. Reading passes through to the source and
		/// writing throws.
		/// </summary>
		int IDataCollection.Capacity
		{
			get { return this._collection.Capacity; }
			set { throw new InvalidOperationException(SR.CollectionIsReadOnly); }
		}

        #endregion

        #region OwnerObject

        /// <summary>
        /// Gets the <see cref="DataObject"/> that owns this collection.
        /// </summary>
        public DataObject OwnerObject
        {
            get { return this._collection.OwnerObject; }
        }

        #endregion

        #region OwnerProperty

        /// <summary>
        /// Gets the <see cref="DataProperty"/> object that owns this collection.
        /// </summary>
        public DataProperty OwnerProperty
        {
            get { return this._collection.OwnerProperty; }
        }

        #endregion

        #region ItemType

        /// <summary>
        /// Gets the <see cref="DataType"/> object that represents the type of elements contained in this collection.
        /// </summary>
        /// <value>The data type of elements.</value>
        public DataType ItemType
        {
            get { return this._collection.ItemType; }
        }

        #endregion

        #region Indexers

        /// <summary>
        /// Gets the value of the item at the specified position in this collection.
        /// </summary>
        /// <param name="index">The position of the value to get.</param>
        /// <returns>Value at the specified position.</returns>
        public T this[int index]
        {
            get { return this._collection[index]; }
        }
        /// <summary>
        /// Non-generic indexer: the getter forwards to the source and the setter always throws.
        /// </summary>
        object IList.this[int index]
        {
			get { return this._collection[index]; }
            set { throw new InvalidOperationException(SR.CollectionIsReadOnly); }
        }
        /// <summary>
        /// Generic interface indexer: the public indexer is get-only, so this explicit one exists
        /// only to reject writes.
        /// </summary>
        T IList<T>.this[int index]
        {
			get { return this._collection[index]; }
			set { throw new InvalidOperationException(SR.CollectionIsReadOnly); }
        }

        #endregion

        #region Unsupported methods of IList<T>
        /// <summary>
        /// Mutating IList&lt;T&gt; members are explicit and always throw InvalidOperationException,
        /// so they are reachable only through an interface cast.
        /// </summary>
        void IList<T>.Insert(int index, T item)
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }
        void IList<T>.RemoveAt(int index)
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }
        void ICollection<T>.Add(T item)
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }
        /// <summary>
        /// Read-only queries stay available through the interfaces and simply forward to the
        /// source.
        /// </summary>
        bool ICollection<T>.Contains(T item)
        {
            return this._collection.Contains(item);
        }
        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
			this._collection.CopyTo(array, arrayIndex);
        }
        bool ICollection<T>.Remove(T item)
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }
        #endregion

		#region GetEnumerator

		/// <summary>
		/// Returns an enumerator that iterates through a collection.
		/// </summary>
		public IEnumerator<T> GetEnumerator()
		{
			// Returns the source's own enumerator, so any rule the source has about modification
			// during enumeration applies here as well.
			return this._collection.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return this._collection.GetEnumerator();
		}

		#endregion

		#region CopyTo

		/// <summary>
		/// Copies the elements of the <see cref="ICollection"/> to an <see cref="Array"/>, starting at a particular <see cref="Array"/> index.
		/// </summary>
		/// <param name="array">The one-dimensional <see cref="Array"/> that is the destination of the elements copied from <see cref="ICollection"/>. The <see cref="Array"/> must have zero-based indexing.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		/// <exception cref="ArgumentNullException"><i>array</i> is a null reference (Nothing in Visual Basic).</exception>
		/// <exception cref="ArgumentOutOfRangeException"><i>index</i> is less than zero.</exception>
		/// <exception cref="ArgumentException"><i>array</i> is multidimensional.<p>–or–</p><p><i>index</i> is equal to or greater than the length of <i>array</i>.</p><p>–or–</p><p>The number of elements in the source <b>ICollection</b> is greater than the available space from <i>index</i> to the end of the destination <i>array</i> specified.</p><p>–or–</p><p><b>ICollection</b> cannot be cast automatically to the type of the destination <i>array</i>.</p></exception>
		public void CopyTo(Array array, int index)
		{
			this._collection.CopyTo(array, index);
		}

		#endregion

		#region Unsupported methods of IList
		/// <summary>
		/// IList mutators throw like their generic counterparts. The queries in between forward to
		/// the source.
		/// </summary>
		int IList.Add(object value)
		{
			throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }
        /// <summary>
        /// Determines whether the data collection contains the specified item.
        /// </summary>
        /// <param name="item">The item to locate in the data collection.</param>
        /// <returns><b>true</b> if the item is found; otherwise, <b>false</b>.</returns>
        public bool Contains(T item)
        {
            return this._collection.Contains(item);
        }
        bool IList.Contains(object value)
        {
            // Cast to IList so that the source's object overload runs, not the typed one.
            return ((IList)this._collection).Contains(value);
        }
		void IList.Clear()
		{
			throw new InvalidOperationException(SR.CollectionIsReadOnly);
		}
        void ICollection<T>.Clear()
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }
        void IList.Insert(int index, object value)
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }
        void IList.Remove(object value)
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }
        void IList.RemoveAt(int index)
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }
		#endregion

		#region Unsupported methods of IDataCollection
		/// <summary>
		/// IDataCollection range, insert and move operations throw; only Contains, ContainsRange,
		/// Find and ToArray forward.
		/// </summary>
		void IDataCollection.AddRange(object[] items)
		{
			throw new InvalidOperationException(SR.CollectionIsReadOnly);
		}
		void IDataCollection.AddRange(IEnumerable items)
		{
			throw new InvalidOperationException(SR.CollectionIsReadOnly);
		}
		bool IDataCollection.Contains(Func<object, bool> condition)
		{
			return ((IDataCollection)this._collection).Contains(condition);
		}
		bool IDataCollection.ContainsRange(int index, object[] items)
		{
			return ((IDataCollection)this._collection).ContainsRange(index, items);
		}
		void IDataCollection.InsertRange(int index, object[] items)
		{
			throw new InvalidOperationException(SR.CollectionIsReadOnly);
		}
		void IDataCollection.InsertRange(int index, IEnumerable items)
		{
			throw new InvalidOperationException(SR.CollectionIsReadOnly);
		}
		void IDataCollection.MoveTo(IDataCollection collection, bool clear)
		{
			throw new InvalidOperationException(SR.CollectionIsReadOnly);
		}
		void IDataCollection.RemoveRange(int index, int count)
		{
			throw new InvalidOperationException(SR.CollectionIsReadOnly);
		}
		void IDataCollection.RemoveRange(object[] items)
		{
			throw new InvalidOperationException(SR.CollectionIsReadOnly);
		}
		void IDataCollection.RemoveRange(IEnumerable items)
		{
			throw new InvalidOperationException(SR.CollectionIsReadOnly);
		}
		#endregion

        #region Contains

        /// <summary>
        /// Determines whether any element in this collection matches the conditions defined by the specified predicate.
        /// </summary>
        /// <param name="condition">The Predicate delegate that defines the conditions of the elements to search for.</param>
        /// <returns><b>true</b> if any element in the data collection matches the conditions defined by the specified predicate; otherwise, false.</returns>
        /// <exception cref="ArgumentNullException"><i>condition</i> is null.</exception>
        public bool Contains(Func<T, bool> condition)
        {
            return this._collection.Contains(condition);
        }

        #endregion

        #region ContainsRange

        /// <summary>
        /// Determines whether this collection contains the specified sequence of values starting in a given <paramref name="index"/>.
        /// </summary>
        /// <param name="index">The zero-based index in the collection at which to begin the search.</param>
        /// <param name="items">The items to look for.</param>
        /// <returns><b>true</b> if the items where found; otherwise, <b>false</b>.</returns>
        /// <remarks>An empty list is considered to be contained anywhere in this list.</remarks>
        public bool ContainsRange(int index, params T[] items)
        {
            return this._collection.ContainsRange(index, items);
        }
        
		#endregion

		#region CopyTo

		/// <summary>
		/// Copies the items of this data collection into another, optionally clearing the destination first.
		/// </summary>
		/// <remarks>The target <paramref name="collection"/> instance is guaranteed to have the exact same items when the method returns. No attempt is made to determine a delta but rather the items are added or moved where needed.</remarks>
		/// <param name="collection">The destination collection.</param>
		/// <param name="clear">Indicates whether this collection should be cleared first.</param>
		public void CopyTo(DataCollection<T> collection, bool clear)
		{
			// Only the source is read here; the destination is the collection being changed.
			this._collection.CopyTo(collection, clear);
		}
		/// <summary>
		/// Copies the items of this data collection into another data collection, optionally clearing the destination first.
		/// </summary>
		/// <param name="collection">The destination collection.</param>
		/// <param name="clear">Indicates whether the destination collection should be cleared first.</param>
		public void CopyTo(IDataCollection collection, bool clear)
		{
			this._collection.CopyTo(collection, clear);
		}
		/// <summary>
		/// Copies a range of items of this data collection into an array.
		/// </summary>
		/// <param name="index">The zero-based index in this collection at which copying begins.</param>
		/// <param name="array">The destination array.</param>
		/// <param name="arrayIndex">The zero-based index in the array at which copying begins.</param>
		/// <param name="count">The number of items to copy.</param>
		public void CopyTo(int index, object[] array, int arrayIndex, int count)
		{
			this._collection.CopyTo(index, array, arrayIndex, count);
		}

		/// <summary>
		/// Same as <see cref="CopyTo(DataCollection&lt;T&gt;, bool)"/> but using a regular array.
		/// </summary>
		public void CopyTo(T[] array, int arrayIndex)
		{
			this._collection.CopyTo(array, arrayIndex);
        }

        #endregion

		#region EqualItems

		/// <summary>
		/// Determines whether this collection has the same data items as the specified sequence.
		/// </summary>
		/// <param name="items">The items to compare.</param>
		/// <returns><b>true</b> if the items where the same; otherwise, <b>false</b>.</returns>
        public bool EqualItems(params T[] items)
        {
            return this._collection.EqualItems(items);
        }
        bool IDataCollection.EqualItems(object[] items)
        {
            return ((IDataCollection)this._collection).EqualItems(items);
        }

		#endregion

        #region Find

        /// <summary>
        /// Searches for a data item whose most derived type is exactly <typeparamref name="TFind"/>.
        /// </summary>
        /// <typeparam name="TFind">The type of the item to search for.</typeparam>
        /// <returns>The first item whose most derived type is assignable to <typeparamref name="TFind"/> and <b>null</b> if not such item is found.</returns>
        /// <remarks>
        /// We could use LINQ instead of this specialized method, but this implementation is more specific (it doesn't access the value of the properties but the type of the objects), and generates less temporal objects.
        /// </remarks>
        /// <example>
        /// <code>
        /// // Create the sample items
        /// Item item1 = new Item(), item2 = new DisabledItem(), item3 = new OtherItem();
        /// ItemCollection&lt;Item&gt; items = new ItemCollection&lt;Item&gt;();
        ///									   
        /// // Search without constraints. Observe that a derived type of Item is found.
        /// TFind found = item.Find&lt;Item&gt;();
        /// Console.Write(Object.ReferenceEquals(found, item1)); // True
        ///
        /// // Type-wise constrained search
        /// found = item.Find&lt;OtherItem&gt;();
        /// Console.Write(Object.ReferenceEquals(found, item3)); // True
        ///
        /// // Search for an item that is of an unrelated type
        /// var found = item.Find&lt;String&gt;(); // Console.Write(found); // null
        ///
        /// // Search for an item that is not declared or implemented as the looked for type
        /// var found = item.Find&lt;Object&gt;(); // Console.Write(found); // null
        /// </code>
        /// </example>
        public TFind Find<TFind>() where TFind : T
        {
            return this._collection.Find<TFind>();
        }

        TFind IDataCollection.Find<TFind>()
        {
            return ((IDataCollection)this._collection).Find<TFind>();
        }
        /// <summary>
        /// Returns the first element of the sequence that satisfies a condition.
        /// </summary>
        /// <param name="condition">A function to test each element for a condition.</param>
        /// <returns>The first element in the sequence that passes the test in the specified predicate function or a null reference (Nothing in Visual Basic) if no such element is found.</returns>
        public T Find(Func<T, bool> condition)
        {
            return this._collection.Find(condition);
        }

        object IDataCollection.Find(Func<object, bool> condition)
        {
            return ((IDataCollection)this._collection).Find(condition);
        }

        #endregion

        /// <summary>
        /// Copies the elements of this collection to a new array.
        /// </summary>
        public T[] ToArray()
        {
            return this._collection.ToArray();
        }
        object[] IDataCollection.ToArray()
        {
            return ((IDataCollection)this._collection).ToArray();
        }
        bool IDataCollection.TryRemove(object item)
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }

        #region IndexOf
        /// <summary>
        /// Determines the index of a specified item in the data collection.
        /// </summary>
        /// <param name="item">The item to locate in the data collection. The value can not be null.</param>
        /// <returns>The index of <i>item</i> if found in the data collection; otherwise, -1.</returns>
        public int IndexOf(T item)
        {
            return this._collection.IndexOf(item);
        }
        int IList.IndexOf(object value)
        {
            return ((IList)this._collection).IndexOf(value);
        }

        #endregion

		#region INotifyDataCollectionDependency.RegisterDependency

		/// <summary>
		/// Dependency handlers are registered directly on the source rather than wrapped by this
		/// view.
		/// </summary>
		void INotifyDataCollectionDependency.RegisterCollectionChanged(DataCollectionDependencyHandler handler)
		{
			((INotifyDataCollectionDependency)this._collection).RegisterCollectionChanged(handler);
		}

		#endregion

        #region INotifyDataCollectionDependency.UnregisterDependency

        void INotifyDataCollectionDependency.UnregisterCollectionChanged(DataCollectionDependencyHandler handler)
        {
            ((INotifyDataCollectionDependency)this._collection).UnregisterCollectionChanged(handler);
        }

        #endregion

		/// <summary>
		/// Re-raises the source event with this view as the sender, so subscribers never receive
		/// the source instance.
		/// </summary>
		private void OnCollectionChanged(object sender, DataCollectionChangedEventArgs e)
		{
			if (this._collectionChanged != null)
				this._collectionChanged(this, e);
		}
		/// <summary>
		/// Occurs when the underlying data collection changes.
		/// </summary>
		public event EventHandler<DataCollectionChangedEventArgs> CollectionChanged
		{
			add
			{
				// Subscribes to the source only for the first handler, so the source never holds
				// more than one reference to this view.
				if (this._collectionChanged == null)
					this._collection.CollectionChanged += OnCollectionChanged;

				// Must come after the null test; in the reverse order that test could never be
				// true.
				this._collectionChanged += value;
			}
			remove
			{
				// Removes the handler first, then detaches from the source when the last one
				// leaves, so the source no longer references this view.
				this._collectionChanged -= value;
				if (this._collectionChanged == null)
					this._collection.CollectionChanged -= OnCollectionChanged;
			}
		}
	}
}
