/*
 * Keeps a set of non-null items in a fixed number of buckets, each one a singly linked chain of
 * entries; the bucket count never changes, so chains get longer as items are added. Add, Contains
 * and Remove all pick the bucket the same way, from the comparer's hash code taken modulo the
 * capacity, and then walk the chain with the comparer's Equals. Items copies the contents out
 * bucket by bucket.
 */
using System;
using System.Collections.Generic;


namespace Infragistics.Documents.Reports.Utils
{
    public class HashSet<T>
    {
        #region Fields

        /// <summary>
        /// Number of buckets, fixed at construction; nothing ever rehashes.
        /// </summary>
        private int _capacity;
        private HashSetEntry[] _buffer;
        private int _count;
        /// <summary>
        /// Used both to choose the bucket and to test equality; falls back to the default comparer
        /// for T.
        /// </summary>
        private IEqualityComparer<T> _comparer;

        #endregion // Fields

        #region Constructor

        public HashSet()
            : this(10, null)
        {
        }

        public HashSet(IEqualityComparer<T> comparer)
            : this(10, comparer)
        {
        }

        public HashSet(int capacity)
            : this(capacity, null)
        {
        }

        public HashSet(int capacity, IEqualityComparer<T> comparer)
        {
            // A capacity below 1 is rejected because it is the divisor in every bucket lookup.
            if (capacity < 1)
                throw new ArgumentOutOfRangeException("capacity", "[1, ...]");

            _capacity = capacity;
            _buffer = new HashSetEntry[_capacity];
            if (comparer != null)
                _comparer = comparer;
            else
                _comparer = EqualityComparer<T>.Default;
        }

        #endregion // Constructor

        #region Properties

        public IEqualityComparer<T> Comparer
        {
            get { return _comparer; }
        }

        public int Count
        {
            get { return _count; }
        }

        /// <summary>
        /// Returns a new list on each call, ordered by bucket index and then by insertion order
        /// within a chain, not by overall insertion order.
        /// </summary>
        public List<T> Items
        {
            get
            {
                List<T> list = new List<T>(_count);
                for (int i = 0; i < _capacity; i++)
                {
                    HashSetEntry entry = _buffer[i];
                    if (entry != null)
                    {
                        list.Add(entry.Item);
                        entry = entry.Next;
                        while (entry != null)
                        {
                            list.Add(entry.Item);
                            entry = entry.Next;
                        }
                    }
                }
                return list;
            }
        }

        #endregion // Properties

        #region Methods

        #region Public

        /// <summary>
        /// The hash is cast to uint before the modulo so negative hash codes still land in range:
        /// with capacity 10, a hash of -7 becomes 4294967289, which gives bucket 9. A new item goes
        /// at the tail of its chain, and an equal item already present makes the call return with
        /// no change and no error.
        /// </summary>
        public void Add(T item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            int hash = (int)((uint)_comparer.GetHashCode(item) % (uint)_capacity);
            HashSetEntry hashSetEntry = _buffer[hash];
            if (hashSetEntry == null)
            {
                _buffer[hash] = new HashSetEntry(item);
                _count++;
            }
            else
            {
                HashSetEntry he = null;
                while (hashSetEntry != null)
                {
                    if (_comparer.Equals(item, hashSetEntry.Item))
                        return;
                    he = hashSetEntry;
                    hashSetEntry = hashSetEntry.Next;
                }
                he.Next = new HashSetEntry(item);
                _count++;
            }
        }

        /// <summary>
        /// Drops every chain reference; the loop is skipped when the set is already empty.
        /// </summary>
        public void Clear()
        {
            if (_count > 0)
            {
                for (int i = 0; i < _capacity; i++)
                {
                    _buffer[i] = null;
                }
                _count = 0;
            }
        }

        public bool Contains(T item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            int hash = (int)((uint)_comparer.GetHashCode(item) % (uint)_capacity);
            HashSetEntry hashSetEntry = _buffer[hash];
            while (hashSetEntry != null)
            {
                if (_comparer.Equals(item, hashSetEntry.Item))
                    return true;
                hashSetEntry = hashSetEntry.Next;
            }
            return false;
        }

        /// <summary>
        /// Unlinks the first equal entry, either by pointing its predecessor past it or by making
        /// its successor the bucket head; removing an absent item does nothing.
        /// </summary>
        public void Remove(T item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            int hash = (int)((uint)_comparer.GetHashCode(item) % (uint)_capacity);
            HashSetEntry hashSetEntry = _buffer[hash];
            if (hashSetEntry == null)
                return;
            HashSetEntry he = null;
            while (hashSetEntry != null)
            {
                if (_comparer.Equals(item, hashSetEntry.Item))
                {
                    if (he != null)
                        he.Next = hashSetEntry.Next;
                    else
                        _buffer[hash] = hashSetEntry.Next;
                    _count--;
                    return;
                }
                he = hashSetEntry;
                hashSetEntry = hashSetEntry.Next;
            }
        }

        #endregion // Public

        #endregion // Methods

        #region Nested Types

        #region HashSetEntry

        /// <summary>
        /// One chain node; Next is null at the end of a chain.
        /// </summary>
        public class HashSetEntry
        {
            private T _item;
            private HashSetEntry _next;

            public HashSetEntry() : this(default(T)) { }

            public HashSetEntry(T item)
            {
                _item = item;
            }

            public T Item
            {
                get { return _item; }
                set { _item = value; }
            }

            public HashSetEntry Next
            {
                get { return _next; }
                set { _next = value; }
            }
        }

        #endregion // HashSetEntry

        #endregion // Nested Types
    }
}
