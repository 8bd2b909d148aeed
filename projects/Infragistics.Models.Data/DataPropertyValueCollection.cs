using System;
using System.Collections;
using System.Collections.Generic;

namespace Infragistics.Models.Data 
{
    /// <summary>
    /// Represents an enumerable, mutable collection of values that are associated with a data property.
    /// </summary>
	public class DataPropertyValueCollection : IEnumerable<DataPropertyValue> 
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DataPropertyValueCollection"/> class.
        /// </summary>
        public DataPropertyValueCollection()
        {
            // A new collection shares one static zero-length array. The first Add replaces it, so
            // no allocation happens until a value is stored.
            _values = _EmptyArray;
            _count = 0;
        }

        #endregion // Constructors

        #region Private Members

        /// <summary>
        /// Only the first _count slots of _values hold live entries. Slots from _count up to
        /// _values.Length are spare capacity.
        /// </summary>
        private int _count;
        private DataPropertyValue[] _values;

        #endregion // Private Members
    
        #region Private Static Members

        private static readonly DataPropertyValue[] _EmptyArray = new DataPropertyValue[0];

        #endregion // Private Static Members

        #region Internal Methods

        /// <summary>
        /// The index is used against the backing array as given. The caller must pass an index
        /// below Count.
        /// </summary>
        internal void Reset(int index)
        {
            _values[index].Reset();
        }

        #endregion // Internal Methods

        #region Indexed Properties

        #region Item

        /// <summary>
        /// Gets or sets the <see cref="DataPropertyValue"/> object at the specified index.
        /// </summary>
        /// <param name="index">The position of the item in the collection.</param>
        /// <returns>An <see cref="DataPropertyValue"/> object.</returns>
        public DataPropertyValue this[int index]
        {
            get { return _values[index]; }
            set { _values[index] = value; }
        }

        #endregion // Item

        #endregion // Indexed Properties

        #region Public Properties

        #region Count

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        public int Count
        {
            get { return _count; }
        }

        #endregion // Count

        #endregion // Public Properties

        #region Public Methods

        #region Add(DataProperty, object)

        /// <summary>
        /// Adds a new value to the end of the collection.
        /// </summary>
        /// <param name="property">The property associated with the value.</param>
        /// <param name="value">The value object.</param>
        public void Add(DataProperty property, object value)
        {
            // Growth happens only when every slot is in use.
            if (_count == _values.Length)
            {
                // Capacity goes 0, 1, 2, 4, 8 as values are added one by one. EnsureCapacity sizes
                // the first array to exactly the requested size and doubles after that.
                this.EnsureCapacity(_count + 1);
            }
            
            // No duplicate check is made. Adding the same property twice stores two entries, and
            // the lookup methods return only the first.
            _values[_count++] = new DataPropertyValue(property, value);
        }

        #endregion // Add(DataProperty, object)

        #region Clear

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {            
            // Only the used slots are cleared. The backing array keeps its capacity for later
            // adds.
            Array.Clear(_values, 0, _count);
            _count = 0;
        }

        #endregion // Clear

        #region EnsureCapacity

        /// <summary>
        /// Increases the number of items that can fit in the collection.
        /// </summary>
        /// <param name="size">The number of items the collection should be able to hold.</param>
        public void EnsureCapacity(int size)
        {
            // A zero-length array cannot be doubled, so the first allocation uses the requested
            // size as is.
            if (_values.Length == 0)
            {
                _values = new DataPropertyValue[size];
            }
            else if (_values.Length < size)
            {
                // The array at least doubles, so repeated Add calls cost amortized constant time.
                // For example, a capacity of 4 asked for 5 grows to 8, and asked for 20 grows to
                // 20.
                DataPropertyValue[] values = new DataPropertyValue[Math.Max(_values.Length * 2, size)];
                Array.Copy(_values, 0, values, 0, _count);
                _values = values;
            }
        }

        #endregion // EnsureCapacity

        #region GetEnumerator

        /// <summary>
        /// Returns an enumerator that can be used to iterate through the collection.
        /// </summary>
        /// <returns>An enumerator that can be used to enumerate the items in the collection.</returns>
        public IEnumerator<DataPropertyValue> GetEnumerator()
        {
            // This iterator reads _count and _values on every step, so it yields only live entries
            // and sees changes made during enumeration.
            for (int x = 0; x < _count; x++)
            {
                yield return _values[x];
            }
        }

        #endregion // GetEnumerator

        #region IndexOf

        /// <summary>
        /// Returns the index of a property object in the collection.
        /// </summary>
        /// <param name="property">The property object to search for in the collection.</param>
        /// <returns>The index of the specified object in the collection.</returns>
        public int IndexOf(DataProperty property)
        {
            // Matches compare DataProperty with ==. The first match wins, and -1 means the
            // property is not present.
            for (int x = 0; x < _count; x++)
            {
                if (_values[x].Property == property)
                    return x;
            }
            return -1;
        }

        #endregion // IndexOf

        #region Remove(DataProperty)

        /// <summary>
        /// Removes the specified value item from the collection.
        /// </summary>
        /// <param name="property">The property associated with the value to be removed.</param>
        /// <returns>true if the specified item was successfully removed from the collection; otherwise, false. 
        /// This method also returns false if property was not found in the collection.</returns>
        public bool Remove(DataProperty property)
        {
            // Only the first entry for the property is removed.
            for (int x = 0; x < _count; x++)
            {
                if (_values[x].Property == property)
                {
                    this.RemoveAt(x);
                    return true;
                }
            }

            return false;
        }

        #endregion // Remove(DataProperty)

        #region RemoveAt

        /// <summary>
        /// Removes the item at the specified index from the collection.
        /// </summary>
        /// <param name="index">The position of the item to remove.</param>
        public void RemoveAt(int index)
        {
            // Removing shifts the later entries down one place, which keeps their order.
            if (index >= _count)
                throw new ArgumentOutOfRangeException("index");

            _count--;
            // When the last live entry is removed, no shift is needed; the freed slot is reset in
            // place instead.
            if (index != _count)
            {
                Array.Copy(_values, index + 1, _values, index, _count - index);
            }
            else
            {
                _values[index].Reset();
            }
        }

        #endregion // RemoveAt

        #region Sort

        /// <summary>
        /// Sorts the items in the collection using the specified comparer.
        /// </summary>
        /// <param name="comparer">The comparer to use during the sort.</param>
        public void Sort(IComparer<DataPropertyValue> comparer)
        {
            // Only the live range is sorted, so spare slots past Count are never given to the
            // comparer.
            Array.Sort(_values, 0, _count, comparer);
        }

        #endregion // Sort

        #region ToArray

        /// <summary>
        /// Returns an array that contains the items in the collection.
        /// </summary>
        /// <returns>An array built from the items in the collection.</returns>
        public DataPropertyValue[] ToArray()
        {
            // The result is exactly Count long, so an empty collection returns a zero-length
            // array.
            DataPropertyValue[] array = new DataPropertyValue[_count];
            Array.Copy(_values, array, _count);
            return array;
        }

        #endregion // ToArray

        #region TryGetValue

        /// <summary>
        /// Attempts to return the value associated with a property.
        /// </summary>
        /// <param name="property">The property associated with the value to retrieve.</param>
        /// <param name="value">The value associated with the specified<paramref name="property"/> 
        /// param is of the type with specified <seealso cref="DataProperty.ValueType"/>; 
        /// otherwise, the value of the parameter is null.</param>
        /// <returns>true if a value was found for <paramref name="property"/> ; otherwise, false. 
        /// This method also returns false if <paramref name="property"/> was not found in the collection.</returns>
        public bool TryGetValue(DataProperty property, out object value)
        {
            // A stored value can itself be null. Callers must use the return value, not a null
            // check, to tell "found" from "absent".
            for (int x = 0; x < _count; x++)
            {
                if (_values[x].Property == property)
                {
                    value = _values[x].Value;
                    return true;
                }
            }

            value = null;
            return false;
        }

        #endregion // TryGetValue

        #endregion // Public Methods

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion // IEnumerable Members
    }

}
