using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Infragistics.Models.Data.Transactions
{
	/// <summary>
	/// A record of a single reversible change to some data object.
	/// </summary>
	public struct DataOperation
	{
        /// <summary>
        /// A property operation records the property's value to restore.
        /// A collection operation records the added/removed item.
        /// </summary>
        private readonly object _data; 
		/// <summary>
		/// Inserts keep the index as given; removes store its bitwise complement, so a removal at 3
		/// is kept as -4. IsInsert reads the sign and Index undoes the complement. Property
		/// operations store 0.
		/// </summary>
		private readonly int _index;
		private readonly DataObject _obj;
        private readonly DataProperty _property;



		private DataOperation(DataObject obj, DataProperty property, int index, object data)
		{
			_obj = obj;
			_property = property;
			_index = index;
			_data = data;
		}

		/// <summary>
		/// Returns the object designated as the object for which the operation is being recorded.
		/// </summary>
		/// <value>The object for which the operation is being recorded.</value>
		public DataObject Object { get { return _obj; } }

		/// <summary>
		/// If this is a property change operation then it returns the property that
		/// was changed.  If this is a collection operation then this returns null.
		/// </summary>
		/// <value>The property.</value>
		public DataProperty Property { get { return _property; } }

		/// <summary>
		/// If the operation recorded changes in a collection, this returns the index in the 
		/// collection where the item was added or removed.
		/// </summary>
		/// <value>The index.</value>
        public int Index { get { return IsInsert ? _index : ~_index; } }

		/// <summary>
		/// Returns the number of items involved in this operation.  This returns the length of
		/// the array for array collection operations and one for all other operations.
		/// </summary>
        /// <value>The count.</value>
        public int Count
        {
            get
            {
                // Only a multi-item operation stores an object[]. A single item that is itself an
                // array is wrapped on creation, so it counts as 1.
                object[] arr = _data as object[];
                return arr == null ? 1 : arr.Length;
            }
        }

		/// <summary>
		/// If this were an property operation, this returns the value to restore.  If this
		/// was a collection operation, this returns the item that was added or removed.  If
		/// this was an array collection operation, this returns an array of the items that were
		/// added or removed.
		/// </summary>
		/// <value>The value.</value>
		public object Value { get { return _data; } }

		/// <summary>
		/// Returns the items whether this is an array collection operation or a single value
		/// operation.
		/// </summary>
		/// <value>The items.</value>
        public object[] Items 
        { 
            get 
            {
                // A single value is wrapped in a new one-element array on every call.
                object[] arr = _data as object[];
                if (arr == null)
                    arr = new object[] { _data };
                return arr;
            }
        }

		/// <summary>
		/// If true, this operation recorded changes in a collection.  Otherwise this is a
		/// a single property operation.
		/// </summary>
		/// <value><c>true</c> if this operation pertained to a collection; otherwise, <c>false</c>.</value>
        public bool IsCollection { get { return _property == null; } }

		/// <summary>
		/// True if the operation an insert operation.  False, if it was a remove operation.
		/// This has no meaning for property operations.
		/// </summary>
		/// <value><c>true</c> if this insert operation was an insert operation; otherwise, <c>false</c>.</value>
        public bool IsInsert { get { return _index >= 0; } }



		/// <summary>
		/// Creates a data operation that records an add operation to the collection.
		/// </summary>
		/// <param name="collection">The collection.</param>
		/// <param name="index">The index.</param>
		/// <param name="newItem">The new item.</param>
		/// <returns></returns>
        public static DataOperation CreateCollectionAdd(IDataCollection collection, int index, object newItem)
        {
            // The collection must also be a DataObject, or the cast throws.
            DataObject obj = (DataObject)collection;
            // A lone item that is an array is wrapped, so Undo, Count and Items don't treat its
            // elements as separate items.
            if (newItem is object[])
                return new DataOperation(obj, null, index, new object[] { newItem });
            else
                return new DataOperation(obj, null, index, newItem);
        }
        
		/// <summary>
		/// Creates a data operation that records the addition of multiple items to a collection.
		/// </summary>
		/// <param name="collection">The collection.</param>
		/// <param name="index">The index.</param>
		/// <param name="newItems">The new items.</param>
		/// <returns></returns>
        public static DataOperation CreateCollectionAddArray(IDataCollection collection, int index, object[] newItems)
        {
            // One-element arrays take the single-item path, so undo uses Insert and RemoveAt
            // rather than the range methods.
            if (newItems.Length == 1)
                return CreateCollectionAdd(collection, index, newItems[0]);
            else
                return new DataOperation((DataObject)collection, null, index, newItems);
        }

        
		/// <summary>
		/// Creates a data operation to record the removal of an item from a collection.
		/// </summary>
		/// <param name="collection">The collection.</param>
		/// <param name="index">The index.</param>
		/// <param name="oldItem">The old item.</param>
		/// <returns></returns>
        public static DataOperation CreateCollectionRemove(IDataCollection collection, int index, object oldItem)
        {
            DataObject obj = (DataObject)collection;
            // Wrapped as for an add; the complemented index marks this as a remove.
            if (oldItem is object[])
                return new DataOperation(obj, null, ~index, new object[] { oldItem });
            else
                return new DataOperation(obj, null, ~index, oldItem);
        }

        
		/// <summary>
		/// Creates a data operation to record the removal of multiple items from a collection.
		/// </summary>
		/// <param name="collection">The collection.</param>
		/// <param name="index">The index.</param>
		/// <param name="oldItems">The old items.</param>
		/// <returns></returns>
        public static DataOperation CreateCollectionRemoveArray(IDataCollection collection, int index, object[] oldItems)
        {
            if (oldItems.Length == 1)
                return CreateCollectionRemove(collection, index, oldItems[0]);
            else
                return new DataOperation((DataObject)collection, null, ~index, oldItems);
        }

		/// <summary>
		/// Creates a data operation to record a property change.
		/// </summary>
		/// <param name="obj">The object.</param>
		/// <param name="property">The property.</param>
		/// <param name="oldValue">The old value.</param>
		/// <returns></returns>
        public static DataOperation CreatePropertyChanged(DataObject obj, DataProperty property, object oldValue)
        {
            // Index 0 makes IsInsert true. That has no meaning here, since a non-null property
            // marks a property operation.
            return new DataOperation(obj, property, 0, oldValue);
        }

		/// <summary>
		/// Determines whether the specified <see cref="DataOperation"/> instances 
		/// are equal.
		/// </summary>
		/// <param name="op1">The first instance of a <see cref="DataOperation"/> to compare.</param>
		/// <param name="op2">The second instance of a <see cref="DataOperation"/> to compare.</param>
		/// <returns>
		/// true if the specified <see cref="DataOperation"/> instances are equal; otherwise, false. 
		/// </returns>
        public static bool operator ==(DataOperation op1, DataOperation op2)
        {
            // Objects and properties compare by reference and the index keeps its sign, so an
            // insert and a remove at the same place differ.
            return op1._obj == op2._obj &&
                    op1._property == op2._property &&
                    op1._index == op2._index &&
                    DataObject.EqualValues(op1._data, op2._data);
        }

		/// <summary>
		/// Determines whether the specified <see cref="DataOperation"/> instances 
		/// are not equal.
		/// </summary>
		/// <param name="op1">The first instance of a <see cref="DataOperation"/> to compare.</param>
		/// <param name="op2">The second instance of a <see cref="DataOperation"/> to compare.</param>
		/// <returns>
		/// true if the specified <see cref="DataOperation"/> instances are not equal; otherwise, false.
		/// </returns>
        public static bool operator !=(DataOperation op1, DataOperation op2)
        {
            return !(op1 == op2);
        }

		/// <summary>
		/// Determines whether the specified <see cref="System.Object"/> instance is a <see cref="DataOperation"/>
		/// equal to this one.
		/// </summary>
		/// <param name="obj">The <see cref="System.Object"/> instance to compare to this DataOperation.</param>
		/// <returns>
		/// true if the specified <see cref="System.Object"/> is an equal 
		/// <see cref="DataOperation"/>; otherwise, false.
		/// </returns>
        public override bool Equals(object obj)
        {
            if (obj is DataOperation)
            {
                DataOperation arg = (DataOperation)obj;
                return this == arg;
            }

            return false;
        }

		/// <summary>
		/// Returns a hash code for this instance.
		/// </summary>
		/// <returns>
		/// A 32-bit signed integer that is the hash code for this instance.
		/// </returns>
        public override int GetHashCode()
        {
            // Depends only on the object and property, so operations that differ only in index or
            // value share a hash. The object-and-property comparer in DataTransaction relies on
            // that.
            if (_property == null)
                return _obj.GetHashCode();
            else
                return _obj.GetHashCode() | _property.GlobalIndex;
        }

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="DataOperation"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="DataOperation"/>.
		/// </returns>
        public override string ToString()
        {
			if (_property != null)
				return "Set " + this.Property + " of " + Object + ".";

			IDataCollection c = (IDataCollection)this.Object;
			if (this.IsInsert)
				return "Add to " + c.OwnerProperty + " of " + c.OwnerObject;
		

			return "Remove from " + c.OwnerProperty + " of " + c.OwnerObject;
        }


		/// <summary>
		/// Undos the operation.
		/// </summary>
		public void Undo()
		{
			if (_property != null)
			{
				// The stored value is the old one, and it is restored even on a read-only
				// property.
				_property.SetValueEvenReadOnly(_obj, _data);
				return;
			}

			IDataCollection col = (IDataCollection)_obj;

            // Undoing an insert removes the items, which must still sit at the recorded index;
            // undoing a remove reinserts them there. These indices hold only if later operations
            // on the same collection were undone first.
            if (_index >= 0)
            {
                object[] arr = _data as object[];
                if (arr != null)
                {
                    DataContract.Assert(ArrayEqual(arr, col, _index));
                    col.RemoveRange(_index, arr.Length);
                }
                else
                {
                    DataContract.Assert(ItemEqual(((IList)col)[_index], _data));
					((IList)col).RemoveAt(_index);
                }
            }
            else
            {
                int index = ~_index;
                object[] arr = _data as object[];
                if (arr != null)
                    col.InsertRange(index, arr);
                else
					((IList)col).Insert(index, _data);
            }
		}

        /// <summary>
        /// Equal when it is the same reference, or a recorded transient object that matches the
        /// current item.
        /// </summary>
        private static bool ItemEqual(object currentItem, object transactionItem)
        {
            if (ReferenceEquals(currentItem, transactionItem))
                return true;
            
            var transaction = transactionItem as ITransactionTransientObject;
            return transaction != null && transaction.Matches(currentItem);
        }

		/// <summary>
		/// Compares each recorded item with the collection item at the same offset, starting at the
		/// recorded index.
		/// </summary>
		private static bool ArrayEqual(object[] array, IDataCollection collection, int offset)
		{
            int len = array.Length;
            for (int i = 0; i < len; i++)
            {
                if (!ItemEqual(((IList)collection)[offset], array[i]))
                    return false;

                offset++;
            }

			return true;
		}

    }
}
