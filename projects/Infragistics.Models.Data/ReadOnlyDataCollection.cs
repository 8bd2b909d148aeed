namespace Infragistics.Models.Data
{
    #region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

    #endregion

    /// <summary>
    /// Provides read-only wrapper for <see cref="DataCollection&lt;T&gt;">collection objects</see>.
    /// </summary>
    /// <typeparam name="T">The type of elements in the collection.</typeparam>
    /// <remarks>
    /// <para class="body">
    /// <b>ReadOnlyDataCollection&lt;T&gt;</b> object prohibits modification of the underlying <see cref="DataCollection&lt;T&gt;"/> object,
    /// while allowing its access through in read-only manner.
    /// </para>
    /// </remarks>
    public class ReadOnlyDataCollection<T> : IDataCollection<T>, INotifyDataCollectionDependency
    {
        /// <summary>
        /// A live view: nothing is copied, so changes made to the wrapped collection show through
        /// immediately.
        /// </summary>
        private readonly DataCollection<T> _collection;
        private EventHandler<DataCollectionChangedEventArgs> _collectionChanged;

        /// <summary>
        /// Initializes new instance of <see cref="ReadOnlyDataCollection&lt;T&gt;"/> class.
        /// </summary>
        /// <param name="collection">Collection to create a read-only wrapper for.</param>
        public ReadOnlyDataCollection(DataCollection<T> collection)
        {
            // The wrapper does not take ownership; anyone holding the wrapped collection can still
            // modify it.
            _collection = collection;
        }

        #region ICollection implementation

        /// <summary>
        /// Gets the number of elements contained in the <see cref="ReadOnlyDataCollection&lt;T&gt;"/>.
        /// </summary>
        public int Count
        {
            get { return _collection.Count; }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the <see cref="ReadOnlyDataCollection&lt;T&gt;"/>.
        /// </summary>
        public object SyncRoot
        {
            get { return _collection.SyncRoot; }
        }

        /// <summary>
        /// Gets a value indicating whether access to the ICollection  is synchronized (thread safe).
        /// </summary>
        public bool IsSynchronized
        {
            get { return _collection.IsSynchronized; }
        }
        #endregion

        #region IList implementation

        /// <summary>
        /// Gets a value indicating whether the underlying <see cref="DataCollection&lt;T&gt;"/>
        /// object is read-only.
        /// </summary>
        /// <value>Always returns <c>true</c>.</value>
        public bool IsReadOnly
        {
            // Always true, even when the wrapped collection is writable. IsFixedSize is passed
            // through unchanged.
            get { return true; }
        }

        /// <summary>
        /// Gets a value indicating whether a IList has a fixed size.
        /// </summary>
        public bool IsFixedSize
        {
            get { return _collection.IsFixedSize; }
        }
        #endregion

        #region IDataCollection implementation

        /// <summary>
        /// Gets the total number of elements the internal data structure can hold without resizing.
        /// </summary>
        public int Capacity
        {
            get { return _collection.Capacity; }
        }

        /// <summary>
        /// Explicit implementation so the public Capacity stays read-only; setting it through
        /// IDataCollection throws.
        /// </summary>
        int IDataCollection.Capacity
        {
            get { return _collection.Capacity; }
            set { throw new InvalidOperationException(SR.CollectionIsReadOnly); }
        }

        /// <summary>
        /// Gets the object that owns this collection in object-model sense.
        /// </summary>
        /// <value>The underlying collection's owner object.</value>
        public DataObject OwnerObject
        {
            get { return _collection.OwnerObject; }
        }

        /// <summary>
        /// Gets the property that owns this collection in object-model sense.
        /// </summary>
        /// <value>The underlying collection's owner property.</value>
        public DataProperty OwnerProperty
        {
            get { return _collection.OwnerProperty; }
        }

        /// <summary>
        /// Gets the type of the items contained in this collection.
        /// </summary>
        /// <value>The underlying collection's item type.</value>
        public DataType ItemType
        {
            get { return _collection.ItemType; }
        }

        /// <summary>
        /// Gets item in the collection at specified index.
        /// </summary>
        /// <param name="index">Index in the collection.</param>
        /// <returns>Item at specified <paramref name="index"/>.</returns>
        /// <remarks>
        /// <para class="body">
        /// Specifying the setter is not supported.
        /// </para>
        /// </remarks>
        public T this[int index]
        {
            get { return _collection[index]; }
        }

        /// <summary>
        /// Both indexers allow reading, and their setters throw InvalidOperationException.
        /// </summary>
        object IList.this[int index]
        {
            get { return _collection[index]; }
            set { throw new InvalidOperationException(SR.CollectionIsReadOnly); }
        }

        T IList<T>.this[int index]
        {
            get { return _collection[index]; }
            set { throw new InvalidOperationException(SR.CollectionIsReadOnly); }
        }

        /// <summary>
        /// Every mutating member is an explicit interface implementation. It is hidden from the
        /// public surface, reachable only through the interface, and throws
        /// InvalidOperationException there instead of changing the collection.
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
        /// Read members forward to the wrapped collection and keep its semantics, including how
        /// equality is decided.
        /// </summary>
        bool ICollection<T>.Contains(T item)
        {
            return _collection.Contains(item);
        }

        void ICollection<T>.CopyTo(T[] array, int arrayIndex)
        {
            _collection.CopyTo(array, arrayIndex);
        }

        bool ICollection<T>.Remove(T item)
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the <see cref="ReadOnlyDataCollection&lt;T&gt;"></see>.
        /// </summary>
        /// <returns>An <see cref="System.Collections.Generic.IEnumerator&lt;T&gt;"/> object that can be used to iterate through
        /// the collection.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            // Uses the wrapped collection's enumerator, so changing that collection during
            // enumeration follows its rules.
            return _collection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _collection.GetEnumerator();
        }

        /// <summary>
        /// Copies the elements of the ICollection to an Array, starting at a particular Array index.
        /// </summary>
        /// <param name="array">Destination array.</param>
        /// <param name="index">Index starting at which the items will be copied.</param>
        public void CopyTo(Array array, int index)
        {
            _collection.CopyTo(array, index);
        }

        int IList.Add(object value)
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }

        /// <summary>
        /// Determines whether the <see cref="DataCollection&lt;T&gt;"/> contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the Collection.</param>
        /// <returns>True if the Object is found in the collection; otherwise, false.</returns>
        public bool Contains(T item)
        {
            return _collection.Contains(item);
        }

        bool IList.Contains(object value)
        {
            // Goes through the non-generic IList of the wrapped collection, so a value of an
            // unrelated type is handled by that collection.
            return ((IList)_collection).Contains(value);
        }

        void IList.Clear()
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }

        void ICollection<T>.Clear()
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }

        /// <summary>
        /// Determines the index of an item in the <see cref="DataCollection&lt;T&gt;"/>.
        /// </summary>
        /// <param name="item">The object to locate in the Collection.</param>
        /// <returns>The index of item, 
        /// if found in the list; otherwise, -1.</returns>
        public int IndexOf(T item)
        {
            return _collection.IndexOf(item);
        }

        int IList.IndexOf(object value)
        {
            return ((IList)_collection).IndexOf(value);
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

        /// <summary>
        /// AddRange, InsertRange, MoveTo, RemoveRange and TryRemove are refused too. TryRemove
        /// throws rather than returning false.
        /// </summary>
        void IDataCollection.AddRange(object[] items)
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }

        void IDataCollection.AddRange(IEnumerable items)
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }

        /// <summary>
        /// Checks if the collection contains the specified item.
        /// </summary>
        /// <param name="condition">Condition to verify existence of the item.</param>
        /// <returns><c>true</c> if the specified condition was satisfied
        /// by at least one item.</returns>
        public bool Contains(Func<T, bool> condition)
        {
            return _collection.Contains(condition);
        }

        bool IDataCollection.Contains(Func<object, bool> condition)
        {
            return ((IDataCollection)_collection).Contains(condition);
        }

        /// <summary>
        /// Determines whether the collection contains a set of items.
        /// </summary>
        /// <param name="index">Index to start comparison from.</param>
        /// <param name="items">Items to search for.</param>
        /// <returns><c>true</c> if all specified items are contained in the collection (starting at 
        /// specified <paramref name="index"/>; otherwise, false.</returns>
        public bool ContainsRange(int index, T[] items)
        {
            return _collection.ContainsRange(index, items);
        }

        /// <summary>
        /// Object-typed IDataCollection members forward through a cast, so the wrapped collection
        /// performs any element conversion.
        /// </summary>
        bool IDataCollection.ContainsRange(int index, object[] items)
        {
            return ((IDataCollection)_collection).ContainsRange(index, items);
        }

        /// <summary>
        /// Copies the contents of the collection to another collection.
        /// </summary>
        /// <param name="collection">Collection to copy items into.</param>
        /// <param name="clear"><c>true</c> if the <paramref name="collection"/> should be cleared before cloning; otherwise, <c>false</c>.</param>
        public void CopyTo(DataCollection<T> collection, bool clear)
        {
            // Copying out is allowed because only the destination changes; clear applies to the
            // destination.
            _collection.CopyTo(collection,clear);
        }

        /// <summary>
        /// Copies the contents of the collection to another collection.
        /// </summary>
        /// <param name="collection">Collection to set items into.</param>
        /// <param name="clear"><c>true</c> if the <paramref name="collection"/> should be cleared before copying; otherwise, <c>false</c>.</param>
        public void CopyTo(IDataCollection collection, bool clear)
        {
            _collection.CopyTo(collection, clear);
        }

        /// <summary>
        /// Copies the elements of the <see cref="DataCollection&lt;T&gt;"/> to an array,
        /// starting index in the <paramref name="array"/>.
        /// </summary>
        /// <param name="index">Zero-based index in the collection at which copying begins.</param>
        /// <param name="array">One-dimensional array that is the destination of the elements copied from the collection.</param>
        /// <param name="arrayIndex">Zero-based index in array at which copying begins.</param>
        /// <param name="count">Total number of items to copy.</param>
        public void CopyTo(int index, object[] array, int arrayIndex, int count)
        {
            _collection.CopyTo(index, array, arrayIndex, count);
        }

        /// <summary>
        /// Copies all the elements of the current collection to a specified one-dimensional
        /// array, starting at a specified index in the destination array.
        /// </summary>
        /// <param name="array">One-dimensional array that is the destination of the elements copied from the collection.</param>
        /// <param name="arrayIndex">Zero-based index in the destination array at which copying begins.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            _collection.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Determines whether the specified items could be contained at the specified index.
        /// </summary>
        /// <param name="items">Items to check.</param>
        /// <returns><c>true</c> if the items could be contained in the collection at the specified index; otherwise, <c>false</c>.</returns>
        public bool EqualItems(T[] items)
        {
            return _collection.EqualItems(items);
        }

        bool IDataCollection.EqualItems(object[] items)
        {
            return ((IDataCollection)_collection).EqualItems(items);
        }

        /// <summary>
        /// Finds an item of specified type in the collection.
        /// </summary>
        /// <typeparam name="TFind">Type of search item.</typeparam>
        /// <returns>An item of type <typeparamref name="TFind"/>; <c>null</c> if none is found.</returns>
        public TFind Find<TFind>()
            where TFind : T
        {
            // TFind is constrained to T here. The IDataCollection versions below have no such
            // constraint and forward as they are.
            return _collection.Find<TFind>();
        }

        TFind IDataCollection.Find<TFind>(Func<TFind, bool> condition)
        {
            return ((IDataCollection)_collection).Find<TFind>(condition);
        }

        TFind IDataCollection.Find<TFind>()
        {
            return ((IDataCollection)_collection).Find<TFind>();
        }


        /// <summary>
        /// Finds the item in the collection with the specified condition.
        /// </summary>
        /// <param name="condition">Condition that the searched item should satisfy.</param>
        /// <returns>Item in the collection that satisfies the specified <paramref name="condition"/>,
        /// or <c>null</c> if such item could not be found.</returns>
        public T Find(Func<T, bool> condition)
        {
            return _collection.Find(condition);
        }

        object IDataCollection.Find(Func<object, bool> condition)
        {
            return ((IDataCollection)_collection).Find(condition);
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

        /// <summary>
        /// Handlers are attached straight to the wrapped collection. It must implement
        /// INotifyDataCollectionDependency, or the cast throws.
        /// </summary>
        void INotifyDataCollectionDependency.RegisterCollectionChanged(DataCollectionDependencyHandler handler)
        {
            ((INotifyDataCollectionDependency)_collection).RegisterCollectionChanged(handler);
        }

        void INotifyDataCollectionDependency.UnregisterCollectionChanged(DataCollectionDependencyHandler handler)
        {
            ((INotifyDataCollectionDependency)_collection).UnregisterCollectionChanged(handler);
        }

        /// <summary>
        /// Copies the elements of the collection to a new <see cref="System.Array"/> object.
        /// </summary>
        /// <returns>An array containing copies of the elements of the collection.</returns>
        public T[] ToArray()
        {
            return _collection.ToArray();
        }

        object[] IDataCollection.ToArray()
        {
            return ((IDataCollection)_collection).ToArray();
        }

        bool IDataCollection.TryRemove(object item)
        {
            throw new InvalidOperationException(SR.CollectionIsReadOnly);
        }
        #endregion

        #region INotifyCollectionChanged implementation

        /// <summary>
        /// Re-raises with the wrapper as sender, so handlers of this event never receive the
        /// wrapped collection.
        /// </summary>
        private void OnCollectionChanged(object sender, DataCollectionChangedEventArgs e)
        {
            if (_collectionChanged != null)
                _collectionChanged(this, e);
        }

        /// <summary>
        /// Occurs when the collection changes.
        /// </summary>
        public event EventHandler<DataCollectionChangedEventArgs> CollectionChanged
        {
            add 
            {
                // The wrapper subscribes to the wrapped collection only when the first handler
                // arrives, so the collection holds no reference to it while nobody listens.
                if (_collectionChanged == null)
                    _collection.CollectionChanged += OnCollectionChanged;

                _collectionChanged += value;
            }
            remove 
            {
                _collectionChanged -= value;

                // Detaches only once the handler list is empty, so the remaining handlers keep
                // receiving changes.
                if(_collectionChanged == null)
                    _collection.CollectionChanged -= OnCollectionChanged;
            }
        }
        #endregion 
    }
}
