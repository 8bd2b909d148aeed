using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Infragistics.Models.Data.Serialization;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// A collection based on <see cref="List{T}"/> but optimized for use as part of data model tree, with corresponding data type to allow serialization/deserialization of the collection and reflection metadata.
    /// </summary>
    /// <typeparam name="T" xml:space="preserve">Type of items in the colection</typeparam>
    public sealed class DataCollection<T> : DataObject, IDataCollection<T>, IDataCollection, INotifyDataCollectionChanged, IList, ICollection, IList<T>, ICollection<T>, IEnumerable<T>, IEnumerable, INotifyDataCollectionDependency, INotifyCollectionChanged
    {
        #region Type DataCollection<T>.DataCollectionType
        /// <summary>
        /// Custom implementation of <see cref="DataType"/> to represent generic collection types.
        /// </summary>
        private sealed class DataCollectionType : DataType
        {
            internal DataCollectionType(string ns, string name, DataTypeKind kind, Type instanceType, Type baseType, Type[] typeArguments, Func<DataType, object> createInstanceFunc)
                : base(ns, name, kind, instanceType, baseType, typeArguments, createInstanceFunc, null, null)
            {
            }

            /// <summary>
            /// Falls back to Object when there is not exactly one type argument. DataTypeInstance
            /// passes exactly one.
            /// </summary>
            public override DataType ItemType
            {
                get
                {
                    if (TypeArguments.Length != 1)
                        return DataBuiltInTypes.Object;

                    return TypeArguments[0];
                }
            }

            /// <summary>
            /// Every DataCollectionType counts as a collection, whatever its item type.
            /// </summary>
            public override bool IsCollection { get { return true; } }
        }
        #endregion Type DataCollection<T>.DataCollectionType

        #region Type DataCollection<T>.DataCollectionChangedEvent
        private sealed class DataCollectionChangedEvent : DataEventWithArgs<DataCollectionChangedEventArgs>
        {
            public DataCollectionChangedEvent(DataType ownerDataType, string name)
                : base(ownerDataType, name)
            {
            }

            /// <summary>
            /// Handlers reach this method from both event accessors, which both register under
            /// CollectionChangedEvent. A typed handler is called directly. Any other handler is
            /// cast to NotifyCollectionChangedEventHandler, and that cast throws
            /// InvalidCastException if the handler is neither type.
            /// </summary>
            internal override void InvokeHandler(object handler, DataObject obj, object args)
            {
                var typedArgs = (DataCollectionChangedEventArgs)args;
                var eventHandler = handler as EventHandler<DataCollectionChangedEventArgs>;
                if (eventHandler != null)
                {
                    eventHandler(obj, typedArgs);
                    return;
                }

                NotifyCollectionChanged(obj, (DataCollectionChangedEventArgs)args, (NotifyCollectionChangedEventHandler)handler);
            }

            /// <summary>
            /// Turns one collection event into standard collection-change events, raised one per
            /// item.
            /// </summary>
            private static void NotifyCollectionChanged(object sender, DataCollectionChangedEventArgs args, NotifyCollectionChangedEventHandler handler)
            {
                switch (args.Action)
                {
                    case DataCollectionChangedAction.Add:
                        // Added items get consecutive indexes. For example, 3 items at
                        // NewStartingIndex 5 are reported at 5, 6 and 7.
                        for (int i = 0; i < args.NewItems.Length; i++)
                            handler(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, args.NewItems[i], args.NewStartingIndex + i));
                        break;

                    case DataCollectionChangedAction.Clear:
                        // Clear is mapped to Reset, which carries no items.
                        handler(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                        break;

                    case DataCollectionChangedAction.Remove:
                        // Every removed item is reported at OldStartingIndex. This matches
                        // removing a contiguous block item by item, where each following item
                        // slides into that index.
                        for (int i = 0; i < args.OldItems.Length; i++)
                            handler(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, args.OldItems[i], args.OldStartingIndex));
                        break;

                    case DataCollectionChangedAction.Replace:
                    case DataCollectionChangedAction.ReplaceAll:
                        // Each new item is paired with the old item at the same position and
                        // reported at NewStartingIndex + i. Unpaired items are reported as Reset.
                        if (args.NewItems.Length != args.OldItems.Length)
                        {
                            handler(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                            break;
                        }

                        for (int i = 0; i < args.NewItems.Length; i++)
                            handler(sender, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, args.NewItems[i], args.OldItems[i], args.NewStartingIndex + i));
                        break;

                        // Move is not supported
                }
            }
        }
        #endregion Type DataCollection<T>.DataCollectionChangedEvent

        /// <summary>
        /// <see cref="DataCollection{T}"/> data type instance.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataCollectionType("Infragistics.Models.Data", "DataCollection", DataTypeKind.Object, typeof(DataCollection<T>), typeof(DataObject), new[] { typeof(T) }, t => new DataCollection<T>());

        /// <summary>
        /// CollectionChanged event.
        /// </summary>
        public static readonly DataEvent CollectionChangedEvent = new DataCollectionChangedEvent(DataTypeInstance, "CollectionChanged");

        private readonly List<T> _list;
        private readonly DataObject _ownerObject;
        private readonly DataProperty _ownerProperty;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCollection{T}"/> class.
        /// </summary>
        public DataCollection()
            : this(0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCollection{T}"/> class.
        /// </summary>
        /// <param name="capacity">The number of elements that the new list can initially store.</param>
        public DataCollection(int capacity)
        {
            _list = new List<T>(capacity);
            // Unowned, so items added to this collection never get a parent.
            _ownerObject = null;
            _ownerProperty = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCollection{T}"/> class.
        /// </summary>
        /// <param name="items" xml:space="preserve">The array containing the items to be added to the collection.</param>
        public DataCollection(T[] items)
            : this(items, items.Length)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCollection{T}"/> class.
        /// </summary>
        /// <param name="items">The array containing the items to be added to the collection.</param>
        /// <param name="capacity">The number of elements that the new list can initially store.</param>
        public DataCollection(T[] items, int capacity)
        {
            _list = new List<T>(capacity);
            _ownerObject = null;
            _ownerProperty = null;

            // The owner is still null, so these items get no parent, and no listener can be
            // subscribed yet.
            AddRange(items);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCollection{T}"/> class that contains items copied from the specified collection.
        /// </summary>
        /// <param name="items" xml:space="preserve">The collection whose items are copied to the new collection.</param>
        public DataCollection(IEnumerable<T> items)
        {
            // Items are copied without parent assignment or events, since nothing is owned or
            // subscribed at this point.
            _list = new List<T>(items);
            _ownerObject = null;
            _ownerProperty = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCollection{T}"/> class.
        /// </summary>
        /// <param name="ownerObject">Owner <see cref="DataObject"/>.</param>
        /// <param name="ownerProperty">Owner <see cref="DataProperty"/>.</param>
        public DataCollection(DataObject ownerObject, DataProperty ownerProperty)
            : this(ownerObject, ownerProperty, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataCollection{T}"/> class.
        /// </summary>
        /// <param name="ownerObject">Owner <see cref="DataObject"/>.</param>
        /// <param name="ownerProperty">Owner <see cref="DataProperty"/>.</param>
        /// <param name="capacity">The number of elements that the new list can initially store.</param>
        public DataCollection(DataObject ownerObject, DataProperty ownerProperty, int capacity)
        {
            // Owner object and property are set together, so both are null or both are non-null.
            // The parent helpers test only _ownerObject before reading _ownerProperty.IsSetParent.
            DataContract.NotNull(ownerObject, "ownerObject");
            DataContract.NotNull(ownerProperty, "ownerProperty");

            _list = new List<T>(capacity);
            _ownerObject = ownerObject;
            _ownerProperty = ownerProperty;
        }

        /// <inheritdoc />
        public DataType ItemType => GetDataType().ItemType;

        /// <summary>
        /// Gets or sets the total number of elements the internal data structure can hold without resizing.
        /// </summary>
        public int Capacity
        {
            get
            {
                return _list.Capacity;
            }
            set
            {
                _list.Capacity = value;
            }
        }

        /// <summary>
        /// Gets the number of items contained in this collection.
        /// </summary>
        public int Count
        {
            get
            {
                return _list.Count;
            }
        }

        /// <summary>
        /// Gets a value whether the collection has no items.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return Count == 0;
            }
        }

        /// <summary>
        /// Gets a value whether the collection has a fixed size.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value whether the collection is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets a value whether access to the collection is synchronized.
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Gets the owner object.
        /// </summary>
        public DataObject OwnerObject
        {
            get
            {
                return _ownerObject;
            }
        }

        /// <summary>
        /// Gets the owner property.
        /// </summary>
        public DataProperty OwnerProperty
        {
            get
            {
                return _ownerProperty;
            }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the collection.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                // The collection itself is returned; nothing in this class locks on it.
                return this;
            }
        }

        /// <summary>
        /// Checked before any event array is built, so nothing is allocated for notifications when
        /// no one listens.
        /// </summary>
        private bool HasCollectionChanged
        {
            get
            {
                return DataObjectImpl.HasCollectionChangedHandlers<T>(this, CollectionChangedEvent);
            }
        }

        #region Indexer
        /// <summary>
        /// Gets or sets the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to get or set.</param>
        /// <returns>The item at the specified index.</returns>
        public T this[int index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                if (!HasCollectionChanged)
                {
                    // The old item loses its parent before the new one gets it. When value is the
                    // item already stored, this order leaves it parented.
                    RemoveItemParent(_list[index]);
                    SetItemParent(value);

                    _list[index] = value;
                    return;
                }

                // Same steps as the path above, with the old value kept for the Replace event.
                T oldValue = _list[index];
                RemoveItemParent(oldValue);
                SetItemParent(value);
                
                _list[index] = value;
                NotifyCollectionChanged(DataCollectionChangedAction.Replace, oldValue, index, false, value, index, false);
            }
        }

        object IList.this[int index]
        {
            get
            {
                return _list[index];
            }
            set
            {
                this[index] = (T)value;
            }
        }
        #endregion Indexer

        #region Methods

        #region Type-based Methods

        /// <summary>
        /// Gets the data type.
        /// </summary>
        /// <returns>Data type.</returns>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Returns a read-only System.Collections.Generic.IList wrapper for the current collection.
        /// </summary>
        /// <returns>Read-only wrapper for the current collection.</returns>
        public ReadOnlyDataCollection<T> AsReadOnly()
        {
            return new ReadOnlyDataCollection<T>(this);
        }

        /// <summary>
        /// Adds all of the specified items to the end of this collection.
        /// </summary>
        /// <param name="items">The items to be inserted into this collection.</param>
        public void AddRange(T[] items)
        {
            InsertRange(Count, items);
        }

        /// <summary>
        /// Adds all of the specified items to the end of this collection.
        /// </summary>
        /// <param name="items">The items to be inserted into this collection.</param>
        /// <param name="itemsIndex">The starting index of the items.</param>
        public void AddRange(T[] items, int itemsIndex)
        {
            InsertRange(Count, items, itemsIndex);
        }

        /// <summary>
        /// Adds all of the specified items to the end of this collection.
        /// </summary>
        /// <param name="items">The items to be inserted into this collection.</param>
        public void AddRange(IEnumerable<T> items)
        {
            InsertRange(Count, items);
        }

        /// <summary>
        /// Determines wether this collection contains an item that matches the specified condition.
        /// </summary>
        /// <param name="condition">The condition function.</param>
        /// <returns>True if this collection contains an item that matches the specified condition; otherwise, false.</returns>
        public bool Contains(Func<T, bool> condition)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                if (condition(this[i]))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Determines whether this collection contains an items of the specified type that matches the specified condition.
        /// </summary>
        /// <typeparam name="TItem">Type of items in the collection.</typeparam>
        /// <param name="condition">The condition function.</param>
        /// <returns>True if this collection contains an items of the specified type that matches the specified condition; otherwise, false.</returns>
        public bool Contains<TItem>(Func<TItem, bool> condition) where TItem : class, T
        {
            for (int i = 0; i < _list.Count; i++)
            {
                var typedItem = this[i] as TItem;
                if (typedItem != null && condition(typedItem))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Determines wether this collection contains a range of items (as continuous stretch).
        /// </summary>
        /// <param name="index">The starting index to search for the items.</param>
        /// <param name="items">The range (stretch of items) to search for.</param>
        /// <returns>True if this collection contains the specified stretch of items; otherwise, false.</returns>
        public bool ContainsRange(int index, T[] items)
        {
            // An empty items array returns true for any index. A stretch that runs past the end
            // returns false rather than throwing.
            var comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < items.Length; i++)
            {
                if (index + i >= _list.Count || !comparer.Equals(_list[index + i], items[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the items of this collection to the specified one.
        /// </summary>
        /// <param name="collection">The collection to copy the items to.</param>
        /// <param name="clear">Whether to clear the destination before copying the items.</param>
        public void CopyTo(DataCollection<T> collection, bool clear)
        {
            // Items stay in this collection. Each Add in the target assigns the target's parent
            // and raises one Add event per item.
            if (clear)
                collection.Clear();

            for (int i = 0; i < Count; i++)
            {
                collection.Add(this[i]);
            }
        }

        /// <summary>
        /// Determines wether the items of this collection are equal than the specified ones.
        /// </summary>
        /// <param name="items">The range (array of items) to match with the collection items.</param>
        /// <returns>True if the items are equal; otherwise, false.</returns>
        public bool EqualItems(T[] items)
        {
            // Equal only when the counts match and the items match position by position under
            // EqualityComparer<T>.Default.
            if (Count != items.Length)
                return false;

            var comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < Count; i++)
            {
                if (!comparer.Equals(items[i], this[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Finds the first item of the specified type.
        /// </summary>
        /// <typeparam name="TFind">Type of the item to find.</typeparam>
        /// <returns>The first item of the specified type found in the collection; otherwise null.</returns>
        public TFind Find<TFind>() where TFind : T
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i] is TFind)
                    return (TFind)this[i];
            }

            return default(TFind);
        }

        /// <summary>
        /// Tries to find the first item of the specified type.
        /// </summary>
        /// <typeparam name="TFind">Type of the item to find.</typeparam>
        /// <param name="foundValue">Found item.</param>
        /// <returns>True if the item was found; otherwise, false.</returns>
        public bool TryFind<TFind>(out TFind foundValue) where TFind : T
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i] is TFind)
                {
                    foundValue = (TFind)this[i];
                    return true;
                }
            }

            foundValue = default(TFind);
            return false;
        }

        /// <summary>
        /// Finds the first item of the specified type satisfying the specified condition.
        /// </summary>
        /// <typeparam name="TFind">Type of the item to find.</typeparam>
        /// <param name="condition">Condition function.</param>
        /// <returns>The first item satisfying the specified condition; otherwise null.</returns>
        public TFind Find<TFind>(Func<TFind, bool> condition) where TFind : T
        {
            for (int i = 0; i < Count; i++)
            {
                var item = this[i];
                if (item is TFind)
                {
                    var typedItem = (TFind)item;
                    if (condition(typedItem))
                        return typedItem;
                }
            }

            return default(TFind);
        }

        /// <summary>
        /// Finds the first item satisfying the specified condition.
        /// </summary>
        /// <param name="condition">Condition function.</param>
        /// <returns>The first item satisfying the specified condition; otherwise null.</returns>
        public T Find(Func<T, bool> condition)
        {
            for (int i = 0; i < Count; i++)
            {
                var item = this[i];
                if (condition(item))
                    return item;
            }

            return default(T);
        }

        /// <summary>
        /// Performs the specified action on each item of this collection.
        /// </summary>
        /// <param name="action">Action to perform (cannot be null).</param>
        public void ForEach(Action<T> action)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                action(_list[i]);
            }
        }

        /// <summary>
        /// Inserts all the elements of the specified array into a list at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the new elements should be inserted.</param>
        /// <param name="items">The elements to insert.</param>
        /// <param name="itemsOffset">Starting index of the items to insert.</param>
        public void InsertRange(int index, T[] items, int itemsOffset)
        {
            // Takes every item from itemsOffset to the end. For example, 10 items with offset 4
            // inserts 6.
            InsertRange(index, items, itemsOffset, items.Length - itemsOffset);
        }

        /// <summary>
        /// Inserts the specified count elements of the specified array into a list at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the new elements should be inserted.</param>
        /// <param name="items">The elements to insert.</param>
        /// <param name="itemsOffset">Starting index of the items to insert.</param>
        /// <param name="count">Number of items to insert.</param>
        public void InsertRange(int index, T[] items, int itemsOffset, int count)
        {
            // When count equals the array length, the array is used as it stands and itemsOffset
            // is not read. Otherwise the slice starting at itemsOffset is copied first. Example:
            // 10 items, offset 2, count 3 copies items 2, 3 and 4.
            if (count != items.Length)
            {
                var subitems = new T[count];
                Array.Copy(items, itemsOffset, subitems, 0, subitems.Length);
                items = subitems;
            }

            _list.InsertRange(index, items);
            SetItemParents(items);

            if (HasCollectionChanged)
            {
                // The event takes an object array, so the inserted items are copied into one.
                var insertedItems = new object[items.Length];
                Array.Copy(items, insertedItems, items.Length);

                NotifyCollectionChanged(DataCollectionChangedAction.Add, null, 0, false, insertedItems, index, true);
            }
        }

        /// <summary>
        /// Inserts a collection into this list at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which the new elements should be inserted.</param>
        /// <param name="items">The collection whose elements should be inserted into the List(T). The collection itself cannot be null, but it can contain elements that are null, if type T is a reference type.</param>
        public void InsertRange(int index, IEnumerable<T> items)
        {
            // The sequence is materialised once, so a lazy sequence is enumerated a single time
            // and the same items are parented, inserted and reported.
            List<T> insertedItems = items.ToList();
            SetItemParents(insertedItems);

            _list.InsertRange(index, insertedItems);

            if (HasCollectionChanged)
            {
                var addedItems = new object[insertedItems.Count];
                for (int i = 0; i < addedItems.Length; i++)
                    addedItems[i] = insertedItems[i];

                NotifyCollectionChanged(DataCollectionChangedAction.Add, null, 0, false, addedItems, index, true);
            }
        }

        /// <summary>
        /// Moves the items from this collection to the specified one.
        /// </summary>
        /// <param name="collection">The collection to move the items to.</param>
        /// <param name="clear">Whether to clear the destination collection.</param>
        public void MoveTo(IDataCollection collection, bool clear)
        {
            // The destination is cleared before the items arrive, so with clear set it ends up
            // holding only the moved items.
            if (clear)
                ((IList)collection).Clear();

            // The items lose this owner as parent before they are added to the destination, which
            // may assign its own.
            T[] removedItems = ClearItems();
            if (removedItems != null)
            {
                if (HasCollectionChanged)
                {
                    NotifyCollectionChanged(DataCollectionChangedAction.Clear, removedItems, 0, true, null, 0, false);
                }

                // This collection's Clear event is raised before the destination receives the
                // items.
                collection.AddRange(removedItems);
            }
        }

        /// <summary>
        /// Removes all the items of this collection.
        /// </summary>
        /// <returns>The removed items or null if the collection is empty.</returns>
        public T[] RemoveAll()
        {
            var removedItems = ClearItems();
            if (removedItems != null && HasCollectionChanged)
            {
                NotifyCollectionChanged(DataCollectionChangedAction.Clear, removedItems, 0, true, null, 0, false);
            }

            // Callers always get an array, never null.
            return removedItems ?? DataPool.Empty<T>();
        }

        /// <summary>
        /// Removes the first item satisfying the specified condition.
        /// </summary>
        /// <param name="condition">Condition function to find the item to remove.</param>
        /// <returns>The removed item; otherwise null.</returns>
        public T RemoveFirst(Func<T, bool> condition)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                if (!condition(_list[i]))
                    continue;

                T result = _list[i];
                // Goes through RemoveAt so that parent removal and the event are handled there.
                RemoveAt(i);

                return result;
            }

            // Returns default(T) when nothing matches, so a match on a null or default item cannot
            // be told apart from no match.
            return default(T);
        }

        /// <summary>
        /// Removes all the specified items from the collection.
        /// </summary>
        /// <param name="items">The items to remove.</param>
        public void RemoveRange(T[] items)
        {
            RemoveRange(items, 0, items.Length);
        }

        /// <summary>
        /// Removes all the specified items from the collection.
        /// </summary>
        /// <param name="items">The items to remove.</param>
        /// <param name="itemsOffset">Starting index of the items to remove.</param>
        public void RemoveRange(T[] items, int itemsOffset)
        {
            RemoveRange(items, itemsOffset, items.Length - itemsOffset);
        }

        /// <summary>
        /// Removes all the specified items from the collection.
        /// </summary>
        /// <param name="items">The items to remove.</param>
        /// <param name="itemsOffset">Starting index of the items to remove.</param>
        /// <param name="itemsCount">Number of items to remove.</param>
        public void RemoveRange(T[] items, int itemsOffset, int itemsCount)
        {
            int continuousFromIndex = 0;
            int continuousFromListIndex = 0;
            int continuousCount = 0;

            for (int i = itemsOffset; i < itemsOffset + itemsCount; i++)
            {
                var item = items[i];
                // IndexOf finds the first occurrence, so an item listed twice in the input removes
                // two occurrences, one per pass.
                int listItemIndex = _list.IndexOf(item);
                if (listItemIndex == -1)
                {
                    if (continuousCount > 0)
                    {
                        NotifyRemoveItems(items, continuousFromIndex, continuousCount, continuousFromListIndex);
                        continuousCount = 0;
                    }

                    continue;
                }

                RemoveItemParent(item);
                _list.RemoveAt(listItemIndex);

                if (HasCollectionChanged)
                {
                    // Run tracking: once the item at list index k is removed, the next list item
                    // slides down to k, so a removal at the run's start index extends one
                    // contiguous block. Example: with [a,b,c,d] and input [b,c,a], b goes at 1,
                    // then c also at 1 (run of 2), then a at 0 starts a new run, giving
                    // Remove([b,c] at 1) followed by Remove([a] at 0).
                    if (continuousCount == 0)
                    {
                        continuousFromIndex = i;
                        continuousFromListIndex = listItemIndex;
                        continuousCount = 1;
                    }
                    else if (listItemIndex != continuousFromListIndex)
                    {
                        // The finished run is reported before the next one starts, so listeners
                        // see each block at the list index it had when removed, in removal order.
                        NotifyRemoveItems(items, continuousFromIndex, continuousCount, continuousFromListIndex);

                        continuousFromIndex = i;
                        continuousFromListIndex = listItemIndex;
                        continuousCount = 1;
                    }
                    else
                    {
                        continuousCount++;
                    }
                }
            }

            // Without listeners continuousCount stays zero, so no event is raised.
            if (continuousCount > 0)
            {
                // The reported items are copied from the input array, starting at the input
                // position where the run began.
                NotifyRemoveItems(items, continuousFromIndex, continuousCount, continuousFromListIndex);
            }
        }

        /// <summary>
        /// Removes all the specified items from the collection.
        /// </summary>
        /// <param name="items">The items to remove.</param>
        public void RemoveRange(IEnumerable<T> items)
        {
            int continuousFromListIndex = 0;
            List<object> removedItems = null;

            // Listener presence is checked once here. Whether the buffer exists decides for the
            // whole call whether Remove events are raised.
            if (HasCollectionChanged)
            {
                removedItems = new List<object>();
            }

            int listItemIndex;
            foreach (T item in items)
            {
                listItemIndex = _list.IndexOf(item);
                if (listItemIndex == -1)
                    continue;

                RemoveItemParent(item);
                _list.RemoveAt(listItemIndex);

                if (removedItems != null)
                {
                    // Same run rule as the array overload, but here the removed items themselves
                    // are collected rather than copied from the input.
                    if (removedItems.Count == 0)
                    {
                        continuousFromListIndex = listItemIndex;
                        removedItems.Add(item);
                    }
                    else if (listItemIndex != continuousFromListIndex)
                    {
                        NotifyCollectionChanged(DataCollectionChangedAction.Remove, removedItems.ToArray(), continuousFromListIndex, true, null, 0, false);

                        removedItems.Clear();
                        removedItems.Add(item);
                        continuousFromListIndex = listItemIndex;
                    }
                    else
                    {
                        removedItems.Add(item);
                    }
                }
            }

            if (removedItems != null && removedItems.Count > 0)
            {
                NotifyCollectionChanged(DataCollectionChangedAction.Remove, removedItems.ToArray(), continuousFromListIndex, true, null, 0, false);
            }
        }

        /// <summary>
        /// Removes all items that satisfy the specified condition.
        /// </summary>
        /// <param name="condition">Condition function.</param>
        public void RemoveWhere(Func<T, bool> condition)
        {
            // Walks from the end so that removing an item does not shift the items still to be
            // tested.
            int index = _list.Count - 1;
            while (index >= 0)
            {
                if (condition(_list[index]))
                    RemoveAt(index);

                index--;
            }
        }

        /// <summary>
        /// Removes all the items of this collection and adds the items of the specified collection.
        /// </summary>
        /// <param name="newCollection">The new list of items.</param>
        public void ReplaceWith(IEnumerable<T> newCollection)
        {
            // Without listeners a plain Clear and AddRange are enough, and a null newCollection
            // just leaves the collection empty.
            if (!HasCollectionChanged)
            {
                Clear();

                if (newCollection != null)
                    AddRange(newCollection);

                return;
            }

            // With listeners, emptying and refilling are reported as one ReplaceAll event instead
            // of a Clear followed by an Add.
            T[] removedItems = ClearItems();
            var newItems = newCollection != null ? newCollection.ToList() : new List<T>();
            object[] addedItems = null;

            if (newItems.Count > 0)
            {
                SetItemParents(newItems);
                _list.AddRange(newItems);

                if (HasCollectionChanged)
                {
                    addedItems = new object[newItems.Count];
                    for (int i = 0; i < addedItems.Length; i++)
                        addedItems[i] = newItems[i];
                }
            }

            if (HasCollectionChanged)
            {
                // No event is raised when the collection was empty and stays empty.
                if (removedItems != null || addedItems != null)
                {
                    NotifyCollectionChanged(DataCollectionChangedAction.ReplaceAll, removedItems, 0, true, addedItems, 0, true);
                }
            }
        }

        /// <summary>
        /// Copies the items of this collection to an array.
        /// </summary>
        /// <returns>Array containing copies of items in this collection.</returns>
        public T[] ToArray()
        {
            T[] result = new T[Count];
            for (int i = 0; i < Count; i++)
            {
                result[i] = this[i];
            }

            return result;
        }

        /// <summary>
        /// Copies the items of this collection to an array.
        /// </summary>
        /// <param name="from">Index to copy from.</param>
        /// <param name="count">Number of items to copy.</param>
        /// <returns>Array containing copies of items in this collection.</returns>
        public T[] ToArray(int from, int count)
        {
            T[] result = new T[count];
            _list.CopyTo(from, result, 0, count);

            return result;
        }

        /// <summary>
        /// Converts this collection to a string.
        /// </summary>
        /// <returns>Type of items in the collection.</returns>
        public override string ToString()
        {
            return "DataCollection<" + typeof(T).Name + ">";
        }

        /// <summary>
        /// Returns an enumerable with items matching the specified condition.
        /// </summary>
        /// <param name="condition">Condition function.</param>
        public IEnumerable<T> Where(Func<T, bool> condition)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                T item = _list[i];
                if (condition(item))
                    yield return item;
            }
        }

        /// <summary>
        /// Copies the items of this collection to the specified array.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="arrayIndex">The index in the destination array to start copying at.</param>
        public void CopyTo(Array array, int arrayIndex)
        {
            for (int i = 0; i < Count; i++)
            {
                array.SetValue(this[i], i + arrayIndex);
            }
        }

        /// <summary>
        /// Adds an item to the end of the collection.
        /// </summary>
        /// <param name="item">The item to add.</param>
        public void Add(T item)
        {
            SetItemParent(item);
            _list.Add(item);

            if (HasCollectionChanged)
            {
                // Reported at the item's final index, Count - 1 after the append.
                NotifyCollectionChanged(DataCollectionChangedAction.Add, null, 0, false, item, _list.Count - 1, false);
            }
        }

        /// <summary>
        /// Removes all the items of this collection.
        /// </summary>
        public void Clear()
        {
            // Fast path: parents are removed in place and no snapshot array is built.
            if (!HasCollectionChanged)
            {
                RemoveItemParents(0, _list.Count);
                _list.Clear();
                return;
            }

            T[] removedItems = ClearItems();
            if (removedItems != null && HasCollectionChanged)
            {
                NotifyCollectionChanged(DataCollectionChangedAction.Clear, removedItems, 0, true, null, 0, false);
            }
        }

        /// <summary>
        /// Determines whether the collection contains the specified item.
        /// </summary>
        /// <param name="item">The item to locate.</param>
        /// <returns>True if the item is found; otherwise, false.</returns>
        public bool Contains(T item)
        {
            return _list.Contains(item);
        }

        /// <summary>
        /// Copies the items of this collection to the specified array.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="arrayIndex">The index in the destination array to start copying at.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            _list.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Copies a range of items of this collection to the specified array.
        /// </summary>
        /// <param name="index">The index in this collection to start copying from.</param>
        /// <param name="array">The destination array.</param>
        /// <param name="arrayIndex">The index in the destination array to start copying at.</param>
        /// <param name="count">Number of items to copy.</param>
        public void CopyTo(int index, object[] array, int arrayIndex, int count)
        {
            // The range is checked before anything is copied, so these failures leave the array
            // untouched.
            if (index + count > Count)
                throw new ArgumentOutOfRangeException();

            if (arrayIndex < 0)
                throw new ArgumentException();

            if (arrayIndex + count > array.Length)
                throw new ArgumentOutOfRangeException();

            for (int i = index; i < index + count; i++)
            {
                array[arrayIndex++] = this[i];
            }
        }

        /// <summary>
        /// Removes the first occurrence of the specified item.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        /// <returns>True if the item was removed; otherwise, false.</returns>
        public bool Remove(T item)
        {
            int index = _list.IndexOf(item);
            if (index == -1)
                return false;

            RemoveItemParent(item);
            _list.RemoveAt(index);

            if (HasCollectionChanged)
            {
                NotifyCollectionChanged(DataCollectionChangedAction.Remove, item, index, false, null, 0, false);
            }

            return true;
        }

        /// <summary>
        /// Removes a range of items from the collection.
        /// </summary>
        /// <param name="index">The zero-based starting index of the range to remove.</param>
        /// <param name="count">Number of items to remove.</param>
        public void RemoveRange(int index, int count)
        {
            // Fast path without listeners, which makes no copy of the removed range.
            if (!HasCollectionChanged)
            {
                RemoveItemParents(index, count);
                _list.RemoveRange(index, count);
                return;
            }

            // Each item loses its parent while still in the list. The range is then removed as one
            // block and reported as one Remove event at index.
            var removedItems = new object[count];
            for (int i = 0; i < count; i++)
            {
                removedItems[i] = _list[index + i];
                RemoveItemParent(removedItems[i]);
            }

            _list.RemoveRange(index, count);
            NotifyCollectionChanged(DataCollectionChangedAction.Remove, removedItems, index, true, null, 0, false);
        }

        /// <summary>
        /// Moves an item to another position.
        /// </summary>
        /// <param name="indexA">The current index of the item.</param>
        /// <param name="indexB">The index to move the item before.</param>
        /// <returns>The new index of the item.</returns>
        public int Move(int indexA, int indexB)
        {
            // Moving an item onto its own index changes nothing and raises no event.
            if (indexA == indexB)
                return indexA;

            // The item stays in this collection, so its parent is left as it is.
            T item = _list[indexA];
            _list.RemoveAt(indexA);

            // Removing first shifts later items down by one, so a forward target is reduced by one
            // and the item lands just before the item that was at indexB. Example: with [a,b,c,d],
            // Move(0,3) removes a to give [b,c,d], inserts it at 2 to give [b,c,a,d], and returns
            // 2.
            int newIndex = indexB > indexA ? indexB - 1 : indexB;
            _list.Insert(newIndex, item);

            // Standard collection-change listeners get nothing for a move. Only
            // DataCollectionChangedEventArgs handlers see it.
            NotifyCollectionChanged(DataCollectionChangedAction.Move, item, indexA, false, item, newIndex, false);
            return newIndex;
        }

        /// <summary>
        /// Tries to remove the specified item.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        /// <returns>True if the item was removed; otherwise, false.</returns>
        public bool TryRemove(T item)
        {
            int index = _list.IndexOf(item);
            if (index == -1)
                return false;

            RemoveItemParent(item);
            _list.RemoveAt(index);

            if (HasCollectionChanged)
            {
                NotifyCollectionChanged(DataCollectionChangedAction.Remove, item, index, false, null, 0, false);
            }

            return true;
        }

        void ICollection.CopyTo(Array array, int arrayIndex)
        {
            ((ICollection)_list).CopyTo(array, arrayIndex);
        }

        void IDataCollection.AddRange(object[] items)
        {
            ((IDataCollection)this).InsertRange(Count, items);
        }

        void IDataCollection.AddRange(IEnumerable items)
        {
            ((IDataCollection)this).InsertRange(Count, items);
        }

        bool IDataCollection.Contains(Func<object, bool> condition)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                if (condition(this[i]))
                    return true;
            }

            return false;
        }

        bool IDataCollection.ContainsRange(int index, object[] items)
        {
            var comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < items.Length; i++)
            {
                if (index + i >= _list.Count || !comparer.Equals(_list[index + i], (T)items[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Copies the items of this collection to the specified one.
        /// </summary>
        /// <param name="collection">The collection to copy the items to.</param>
        /// <param name="clear">Whether to clear the destination before copying the items.</param>
        public void CopyTo(IDataCollection collection, bool clear)
        {
            if (clear)
                ((IList)collection).Clear();

            // The target's AddRange receives this collection itself as the sequence.
            collection.AddRange(this);
        }

        bool IDataCollection.EqualItems(object[] items)
        {
            if (Count != items.Length)
                return false;

            var comparer = EqualityComparer<T>.Default;
            for (int i = 0; i < Count; i++)
            {
                if (!comparer.Equals((T)items[i], this[i]))
                    return false;
            }

            return true;
        }

        TFind IDataCollection.Find<TFind>()
        {
            for (int i = 0; i < Count; i++)
            {
                var typedItem = this[i] as TFind;
                if (typedItem != null)
                    return typedItem;
            }

            return null;
        }

        TFind IDataCollection.Find<TFind>(Func<TFind, bool> cond)
        {
            for (int i = 0; i < Count; i++)
            {
                var typedItem = this[i] as TFind;
                if (typedItem != null && cond(typedItem))
                    return typedItem;
            }

            return null;
        }

        object IDataCollection.Find(Func<object, bool> cond)
        {
            for (int i = 0; i < Count; i++)
            {
                object item = this[i];
                if (cond(item))
                    return item;
            }

            return null;
        }

        void IDataCollection.InsertRange(int index, object[] items)
        {
            SetItemParents(items);

            // The list is sized once before the item-by-item inserts.
            EnsureCapacity(_list.Count + items.Length);
            for (int i = 0; i < items.Length; i++)
            {
                // Each item is cast to T here. An item of another type throws InvalidCastException
                // after all items were parented and the earlier ones inserted, and then no event
                // is raised.
                _list.Insert(index + i, (T)items[i]);
            }

            if (HasCollectionChanged)
            {
                NotifyCollectionChanged(DataCollectionChangedAction.Add, null, 0, false, items, index, true);
            }
        }

        void IDataCollection.InsertRange(int index, IEnumerable items)
        {
            IList list = items as IList;
            if (list == null)
            {
                // A sequence that is not a list is copied into a List<T> through IList.Add, which
                // rejects elements that are not T. Such an element throws before anything is
                // parented or inserted.
                list = new List<T>();
                foreach (object item in items)
                {
                    list.Add(item);
                }
            }

            // Parents are assigned before the items go into the list.
            SetItemParents(list);

            for (int i = 0; i < list.Count; i++)
            {
                _list.Insert(index + i, (T)list[i]);
            }

            if (HasCollectionChanged)
            {
                var insertedItems = new object[list.Count];
                for (int i = 0; i < insertedItems.Length; i++)
                    insertedItems[i] = list[i];
                
                NotifyCollectionChanged(DataCollectionChangedAction.Add, null, 0, false, insertedItems, index, true);
            }
        }

        void IDataCollection.MoveTo(IDataCollection collection, bool clear)
        {
            if (clear)
                ((IList)collection).Clear();

            T[] removedItems = ClearItems();
            if (removedItems != null)
            {
                if (HasCollectionChanged && removedItems.Length > 0)
                {
                    NotifyCollectionChanged(DataCollectionChangedAction.Clear, removedItems, 0, true, null, 0, false);
                }

                collection.AddRange(removedItems);
            }
        }

        void IDataCollection.RemoveRange(object[] items)
        {
            int continuousFromIndex = 0;
            int continuousFromListIndex = 0;
            int continuousCount = 0;

            for (int i = 0; i < items.Length; i++)
            {
                var item = (T)items[i];
                int listItemIndex = _list.IndexOf(item);
                if (listItemIndex == -1)
                {
                    if (continuousCount > 0)
                    {
                        NotifyRemoveItems(items, continuousFromIndex, continuousCount, continuousFromListIndex);
                        continuousCount = 0;
                    }

                    continue;
                }

                RemoveItemParent(item);
                _list.RemoveAt(listItemIndex);

                if (HasCollectionChanged)
                {
                    if (continuousCount == 0)
                    {
                        continuousFromIndex = i;
                        continuousFromListIndex = listItemIndex;
                        continuousCount = 1;
                    }
                    else if (listItemIndex != continuousFromListIndex)
                    {
                        NotifyRemoveItems(items, continuousFromIndex, continuousCount, continuousFromListIndex);

                        continuousFromIndex = i;
                        continuousFromListIndex = listItemIndex;
                        continuousCount = 1;
                    }
                    else
                    {
                        continuousCount++;
                    }
                }
            }

            if (continuousCount > 0)
            {
                NotifyRemoveItems(items, continuousFromIndex, continuousCount, continuousFromListIndex);
            }
        }

        void IDataCollection.RemoveRange(IEnumerable items)
        {
            int continuousFromListIndex = 0;
            List<object> removedItems = null;

            if (HasCollectionChanged)
            {
                removedItems = new List<object>();
            }

            int listItemIndex;
            foreach (T item in items)
            {
                listItemIndex = _list.IndexOf(item);
                if (listItemIndex == -1)
                    continue;

                RemoveItemParent(item);
                _list.RemoveAt(listItemIndex);

                if (removedItems != null)
                {
                    if (removedItems.Count == 0)
                    {
                        continuousFromListIndex = listItemIndex;
                        removedItems.Add(item);
                    }
                    else if (listItemIndex != continuousFromListIndex)
                    {
                        NotifyCollectionChanged(DataCollectionChangedAction.Remove, removedItems.ToArray(), continuousFromListIndex, true, null, 0, false);
                        removedItems.Clear();
                        removedItems.Add(item);
                        continuousFromListIndex = listItemIndex;
                    }
                    else
                    {
                        removedItems.Add(item);
                    }
                }
            }

            if (removedItems != null && removedItems.Count > 0)
            {
                NotifyCollectionChanged(DataCollectionChangedAction.Remove, removedItems.ToArray(), continuousFromListIndex, true, null, 0, false);
            }
        }

        object[] IDataCollection.ToArray()
        {
            object[] result = new object[Count];
            for (int i = 0; i < Count; i++)
            {
                result[i] = this[i];
            }

            return result;
        }

        bool IDataCollection.TryRemove(object item)
        {
            // A null item fails the is T test and returns false, as does a value of any other
            // type.
            if (!(item is T))
                return false;

            T typedItem = (T)item;
            int index = _list.IndexOf(typedItem);
            if (index == -1)
                return false;

            RemoveItemParent(item);
            _list.RemoveAt(index);

            if (HasCollectionChanged)
            {
                NotifyCollectionChanged(DataCollectionChangedAction.Remove, item, index, false, null, 0, false);
            }

            return true;
        }

        #endregion // Type-based Methods

        #region Item-based Methods

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        /// <summary>
        /// Gets an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>An IEnumerator object that can be used to iterate through the collection.</returns>
        public IEnumerator<T> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        int IList.Add(object item)
        {
            // A value that is not T throws here, before any state changes.
            var typedItem = (T)item;

            SetItemParent(typedItem);
            _list.Add(typedItem);

            if (HasCollectionChanged)
            {
                NotifyCollectionChanged(DataCollectionChangedAction.Add, null, 0, false, item, _list.Count - 1, false);
            }

            // The index the item was appended at.
            return _list.Count - 1;
        }

        bool IList.Contains(object item)
        {
            // Null or a value of another type gives false without searching.
            return (item is T) && Contains((T)item);
        }

        int IList.IndexOf(object item)
        {
            if (item is T)
                return IndexOf((T)item);

            // Returned for null and for values of another type.
            return -1;
        }

        void IList.Insert(int index, object item)
        {
            var typedItem = (T)item;

            SetItemParent(typedItem);
            _list.Insert(index, typedItem);

            if (HasCollectionChanged)
            {
                NotifyCollectionChanged(DataCollectionChangedAction.Add, null, 0, false, item, index, false);
            }
        }

        /// <summary>
        /// Ignores items that are not T instead of throwing.
        /// </summary>
        void IList.Remove(object item)
        {
            ((IDataCollection)this).TryRemove(item);
        }

        /// <summary>
        /// Determines the index of a specific item in the collection.
        /// </summary>
        /// <param name="item">The item to locate in the collection.</param>
        /// <returns>The index of item if found in the collection; otherwise, -1.</returns>
        public int IndexOf(T item)
        {
            return _list.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert into the collection.</param>
        public void Insert(int index, T item)
        {
            SetItemParent(item);
            _list.Insert(index, item);

            if (HasCollectionChanged)
            {
                NotifyCollectionChanged(DataCollectionChangedAction.Add, null, 0, false, item, index, false);
            }
        }

        /// <summary>
        /// Resolves to the public RemoveAt, so parent and event handling are shared.
        /// </summary>
        void IList<T>.RemoveAt(int index)
        {
            ((IList)this).RemoveAt(index);
        }

        /// <summary>
        /// Removes the item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            if (!HasCollectionChanged)
            {
                RemoveItemParent(_list[index]);
                _list.RemoveAt(index);
                return;
            }

            T item = this[index];
            RemoveItemParent(item);
            _list.RemoveAt(index);

            NotifyCollectionChanged(DataCollectionChangedAction.Remove, item, index, false, null, 0, false);
        }

        #endregion // Item-based Methods

        #endregion Methods

        #region Event DataCollection<T>.CollectionChanged
        /// <summary>
        /// Notifies about changes in the collection.
        /// </summary>
        public event EventHandler<DataCollectionChangedEventArgs> CollectionChanged
        {
            add { DataObjectImpl.Subscribe(this, CollectionChangedEvent, value); }
            remove { DataObjectImpl.Unsubscribe(this, value); }
        }

        event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
        {
            add
            {
                DataEventManager.Subscribe(this, CollectionChangedEvent, value);
            }
            remove { DataEventManager.Unsubscribe(this, value); }
        }

        void INotifyDataCollectionDependency.RegisterCollectionChanged(DataCollectionDependencyHandler handler)
        {
            RegisterCollectionDependency(handler);
        }

        void INotifyDataCollectionDependency.UnregisterCollectionChanged(DataCollectionDependencyHandler handler)
        {
            UnregisterCollectionDependency(handler);
        }
        #endregion // Event  DataCollection<T>.CollectionChanged

        #region Support methods
        /// <summary>
        /// Snapshot-and-clear used by Clear, RemoveAll, MoveTo and ReplaceWith. It returns null,
        /// not an empty array, when there is nothing to clear, so callers skip the event. Otherwise
        /// every item loses its parent before the list is emptied.
        /// </summary>
        private T[] ClearItems()
        {
            if (_list.Count == 0)
            {
                return null;
            }

            var clearedItems = new T[_list.Count];
            for (int i = 0; i < clearedItems.Length; i++)
            {
                clearedItems[i] = _list[i];
                RemoveItemParent(_list[i]);
            }

            _list.Clear();
            return clearedItems;
        }

        private void EnsureCapacity(int min)
        {
            if (_list.Count < min)
            {
                // Growth rule: an empty list gets 4, otherwise twice the current count, raised to
                // min if that is still short. Example: Count 3 inserting 2 gives min 5, and
                // Capacity becomes 6. Count 5 inserting 6 gives min 11; 10 is too small, so
                // Capacity becomes 11.
                int num = _list.Count == 0 ? 4 : _list.Count * 2;
                if (num < min)
                    num = min;

                _list.Capacity = num;
            }
        }

        private void NotifyCollectionChanged(DataCollectionChangedAction action, object oldItem, int oldStartingIndex, bool oldItemArray, object newItem, int newStartingIndex, bool newItemArray)
        {
            DataObjectImpl.NotifyCollectionChanged(this, CollectionChangedEvent, action, oldItem, oldStartingIndex, oldItemArray, newItem, newStartingIndex, newItemArray);
        }

        private void NotifyRemoveItems(T[] items, int fromIndex, int count, int fromListIndex)
        {
            object[] removedItems = new object[count];
            Array.Copy(items, fromIndex, removedItems, 0, count);

            NotifyCollectionChanged(DataCollectionChangedAction.Remove, removedItems, fromListIndex, true, null, 0, false);
        }

        private void NotifyRemoveItems(object[] items, int fromIndex, int count, int fromListIndex)
        {
            object[] removedItems;
            // When the run covers the whole input array, the array is passed on without copying.
            if (items.Length == count)
            {
                removedItems = items;
            }
            else
            {
                removedItems = new object[count];
                Array.Copy(items, fromIndex, removedItems, 0, count);
            }

            NotifyCollectionChanged(DataCollectionChangedAction.Remove, removedItems, fromListIndex, true, null, 0, false);
        }

        /// <summary>
        /// Overload for callers that hold the item as object, such as the event array in
        /// RemoveRange(int, int) and IDataCollection.TryRemove.
        /// </summary>
        private void RemoveItemParent(object item)
        {
            if (_ownerObject != null && _ownerProperty.IsSetParent)
            { 
                var typedItem = item as DataObject;
                if (typedItem != null)
                    typedItem.InvokeUnsetParent(_ownerObject);
            }
        }

        private void RemoveItemParent(T item)
        {
            if (_ownerObject != null && _ownerProperty.IsSetParent)
            {
                var typedItem = item as DataObject;
                if (typedItem != null)
                    typedItem.InvokeUnsetParent(_ownerObject);
            }
        }

        private void RemoveItemParents(int index, int count)
        {
            if (_ownerObject != null && _ownerProperty.IsSetParent)
            {
                for (int i = index; i < index + count; i++)
                {
                    var typedItem = _list[i] as DataObject;
                    if (typedItem != null)
                        typedItem.InvokeUnsetParent(_ownerObject);
                }
            }
        }

        /// <summary>
        /// Parent handling applies only to an owned collection whose owner property has
        /// IsSetParent. Items that are not a DataObject are skipped.
        /// </summary>
        private void SetItemParent(T item)
        {
            if (_ownerObject != null && _ownerProperty.IsSetParent)
            {
                var typedItem = item as DataObject;
                if (typedItem != null)
                    typedItem.InvokeSetParent(_ownerObject, _ownerProperty);
            }
        }

        private void SetItemParents(T[] items)
        {
            if (_ownerObject != null && _ownerProperty.IsSetParent)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    var typedItem = items[i] as DataObject;
                    if (typedItem != null)
                        typedItem.InvokeSetParent(_ownerObject, _ownerProperty);
                }
            }
        }

        private void SetItemParents(IList items)
        {
            if (_ownerObject != null && _ownerProperty.IsSetParent)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    var typedItem = items[i] as DataObject;
                    if (typedItem != null)
                        typedItem.InvokeSetParent(_ownerObject, _ownerProperty);
                }
            }
        }
        #endregion // Support methods
    }
}
