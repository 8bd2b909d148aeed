using System.Collections.Generic;

namespace Infragistics.Olap.Xmla
{
    /// <summary>
    /// Provides a mapping of names and values for Xmla properties.
    /// </summary>
    public class XmlaPropertiesCollection : IList<XmlaQueryProperty>, System.Collections.IList
    {
        /// <summary>
        /// Two views of the same items are kept in step: a name lookup and an ordered list. Every
        /// change must touch both.
        /// </summary>
        private IDictionary<string, XmlaQueryProperty> _internalDictionary;
        /// <summary>
        /// This map is never written, so it holds no entries.
        /// </summary>
        private IDictionary<string, int> _itemsMap;
        private IList<XmlaQueryProperty> _items;

        /// <summary>
        /// Initializes a new instance of the <see cref="XmlaPropertiesCollection"/> class.
        /// </summary>
        public XmlaPropertiesCollection()
        {
            _internalDictionary = new Dictionary<string, XmlaQueryProperty>();
            _itemsMap = new Dictionary<string, int>();
            _items = new List<XmlaQueryProperty>();
        }

        /// <summary>
        /// Determines the value associated with the specified query string property name.
        /// </summary>
        /// <param name="name">The name of the query string property.</param>
        /// <param name="value">The value associated with the query string property.</param>
        /// <returns>True if the collection contains the specified query string property, otherwise false.</returns>
        public bool TryGetValue(string name, out XmlaQueryProperty value)
        {
            return _internalDictionary.TryGetValue(name, out value);
        }

        /// <summary>
        /// Determines if the specified query string name already has an associated property.
        /// </summary>
        /// <param name="name">The name of the property to look for.</param>
        /// <returns>True if the collection contains the specified property name, otherwise false.</returns>
        public bool Contains(string name)
        {
            return _internalDictionary.ContainsKey(name);
        }

        public int IndexOf(XmlaQueryProperty item)
        {
            return _items.IndexOf(item);
        }

        public void Insert(int index, XmlaQueryProperty item)
        {
            // The dictionary is filled first, so a duplicate name throws before the list changes
            // and the two stay in step.
            _internalDictionary.Add(item.PropertyName, item);
            _items.Insert(index, item);
        }

        public void RemoveAt(int index)
        {
            // A negative index is not guarded here and makes the list indexer throw.
            if (index < _items.Count)
            {
                var key = _items[index];

                // The list entry is removed only when the name was in the dictionary, which keeps
                // the two views matched.
                if (_internalDictionary.Remove(key.PropertyName))
                    _items.RemoveAt(index);
            }
        }

        public XmlaQueryProperty this[int index]
        {
            get { return _items[index]; }
            set
            {
                // The old name is dropped first, so writing a property under its own name does not
                // throw as a duplicate; a name held at another index still throws, though the old
                // entry is gone by then.
                var key = _items[index];
                _internalDictionary.Remove(key.PropertyName);

                _internalDictionary.Add(value.PropertyName, value);
                _items[index] = value;
            }
        }

        public void Add(XmlaQueryProperty item)
        {
            _internalDictionary.Add(item.PropertyName, item);
            _items.Add(item);
        }

        public void Clear()
        {
            _items.Clear();
            _internalDictionary.Clear();
        }

        public bool Contains(XmlaQueryProperty item)
        {
            // Checks the list by item equality, unlike Contains(string), which checks names.
            return _items.Contains(item);
        }

        public void CopyTo(XmlaQueryProperty[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return _items.Count; }
        }

        public bool IsReadOnly
        {
            get { return _items.IsReadOnly; }
        }

        public bool Remove(XmlaQueryProperty item)
        {
            // The name is removed only when the list held the item; short-circuit evaluation skips
            // the dictionary otherwise.
            return _items.Remove(item) && _internalDictionary.Remove(item.PropertyName);
        }

        public System.Collections.Generic.IEnumerator<XmlaQueryProperty> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        int System.Collections.IList.Add(object value)
        {
            this.Add((XmlaQueryProperty)value);

            // Add appends, so the new item is always last.
            return this.Count - 1;
        }

        void System.Collections.IList.Clear()
        {
            this.Clear();
        }

        bool System.Collections.IList.Contains(object value)
        {
            return this.Contains((XmlaQueryProperty)value);
        }

        int System.Collections.IList.IndexOf(object value)
        {
            return this.IndexOf((XmlaQueryProperty)value);
        }

        void System.Collections.IList.Insert(int index, object value)
        {
            this.Insert(index, (XmlaQueryProperty)value);
        }

        bool System.Collections.IList.IsFixedSize
        {
            get { return false; }
        }

        bool System.Collections.IList.IsReadOnly
        {
            get { return this.IsReadOnly; }
        }

        void System.Collections.IList.Remove(object value)
        {
            this.Remove((XmlaQueryProperty)value);
        }

        void System.Collections.IList.RemoveAt(int index)
        {
            this.RemoveAt(index);
        }

        object System.Collections.IList.this[int index]
        {
            get { return _items[index]; }
            // This setter goes through the typed indexer, so the name lookup stays in step.
            set { this[index] = (XmlaQueryProperty)value; }
        }

        void System.Collections.ICollection.CopyTo(System.Array array, int index)
        {
            ((System.Collections.ICollection)_items).CopyTo(array, index);
        }

        int System.Collections.ICollection.Count
        {
            get { return this.Count; }
        }

        bool System.Collections.ICollection.IsSynchronized
        {
            get { return ((System.Collections.ICollection)_items).IsSynchronized; }
        }

        object System.Collections.ICollection.SyncRoot
        {
            get { return ((System.Collections.ICollection)_items).SyncRoot; }
        }
    }
}
