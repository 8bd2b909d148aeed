// Stand-in for the vendor's VirtualCollection<T>: a list of AnticipatedCount items that asks for pages as they are read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace Infragistics.Collections
{
	public class ItemDataRequestedEventArgs : EventArgs
	{
		public int StartIndex { get; set; }

		public int ItemsCount { get; set; }
	}

	/// <summary>
	/// Items live sparsely in a dictionary by index, while Count reports AnticipatedCount. Reading
	/// an index that is not loaded returns default(T) and raises ItemDataRequested once for the
	/// page that holds it. LoadItems fills the page and raises Reset so the view reads again.
	/// </summary>
	public class VirtualCollection<T> : IList<T>, IList, INotifyCollectionChanged, INotifyPropertyChanged
	{
		/// <summary>
		/// _items holds the loaded items by index. _requested holds the start index of each page
		/// that has already been asked for, so a page is never requested twice until Clear.
		/// </summary>
		private readonly Dictionary<int, T> _items = new Dictionary<int, T>();
		private readonly HashSet<int> _requested = new HashSet<int>();
		private int _anticipatedCount;

		public VirtualCollection()
		{
			LoadSize = 50;
		}

		public event EventHandler<ItemDataRequestedEventArgs> ItemDataRequested;

		public event NotifyCollectionChangedEventHandler CollectionChanged;

		public event PropertyChangedEventHandler PropertyChanged;

		public int LoadSize { get; set; }

		public int AnticipatedCount
		{
			get { return _anticipatedCount; }
			set
			{
				// Loaded items are kept. Listeners get a Reset and a Count change so they re-read
				// with the new length.
				_anticipatedCount = value;
				OnReset();
			}
		}

		public int Count { get { return _anticipatedCount; } }

		/// <summary>A loaded item, or default(T) after asking for the page that holds it.</summary>
		public T this[int index]
		{
			get
			{
				T item;
				if (_items.TryGetValue(index, out item))
					return item;

				// For example, with LoadSize 50 and index 137, start is 137 - 37 = 100, so one
				// request asks for items 100 through 149. A LoadSize of 0 or less is treated as 1.
				int size = Math.Max(1, LoadSize);
				int start = index - index % size;
				var handler = ItemDataRequested;
				// A page is marked as requested only when a handler exists, so reads made before
				// anyone listens still request the page later.
				if (handler != null && _requested.Add(start))
					handler(this, new ItemDataRequestedEventArgs { StartIndex = start, ItemsCount = size });
				return default(T);
			}
			set { _items[index] = value; }
		}

		public void LoadItems(int startIndex, IEnumerable<T> items)
		{
			int index = startIndex;
			// Items are stored consecutively from startIndex and may go past AnticipatedCount, but
			// Count does not change.
			foreach (T item in items)
				_items[index++] = item;
			OnReset();
		}

		private void OnReset()
		{
			var changed = CollectionChanged;
			if (changed != null)
				changed(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
			var property = PropertyChanged;
			if (property != null)
				property(this, new PropertyChangedEventArgs("Count"));
		}

		public IEnumerator<T> GetEnumerator()
		{
			// Enumerating requests every unloaded page and yields default(T) for each unloaded
			// index.
			for (int i = 0; i < _anticipatedCount; i++)
				yield return this[i];
		}

		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

		public int IndexOf(T item)
		{
			// Searches loaded items only and returns the index of any entry that holds the item.
			// Unloaded slots never match.
			foreach (var pair in _items)
				if (EqualityComparer<T>.Default.Equals(pair.Value, item))
					return pair.Key;
			return -1;
		}

		public bool Contains(T item) { return IndexOf(item) >= 0; }

		public void CopyTo(T[] array, int arrayIndex)
		{
			// Copying reads every index, so it can request pages and copy default(T) into the
			// unloaded slots.
			for (int i = 0; i < _anticipatedCount; i++)
				array[arrayIndex + i] = this[i];
		}

		public bool IsReadOnly { get { return true; } }

		public void Add(T item) { throw new NotSupportedException(); }

		public void Insert(int index, T item) { throw new NotSupportedException(); }

		public bool Remove(T item) { throw new NotSupportedException(); }

		public void RemoveAt(int index) { throw new NotSupportedException(); }

		/// <summary>Drops the loaded items, so they are asked for again as they are read.</summary>
		public void Refresh()
		{
			Clear();
		}

		public void Clear()
		{
			// Forgetting the requested pages as well lets the next reads ask for them again.
			// AnticipatedCount is kept.
			_items.Clear();
			_requested.Clear();
			OnReset();
		}

		object IList.this[int index] { get { return this[index]; } set { this[index] = (T)value; } }

		bool IList.IsFixedSize { get { return false; } }

		int IList.Add(object value) { throw new NotSupportedException(); }

		bool IList.Contains(object value) { return value is T && Contains((T)value); }

		int IList.IndexOf(object value) { return value is T ? IndexOf((T)value) : -1; }

		void IList.Insert(int index, object value) { throw new NotSupportedException(); }

		void IList.Remove(object value) { throw new NotSupportedException(); }

		void ICollection.CopyTo(Array array, int index)
		{
			for (int i = 0; i < _anticipatedCount; i++)
				array.SetValue(this[i], index + i);
		}

		bool ICollection.IsSynchronized { get { return false; } }

		object ICollection.SyncRoot { get { return this; } }
	}
}
