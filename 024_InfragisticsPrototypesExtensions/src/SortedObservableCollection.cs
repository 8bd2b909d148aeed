using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Infragistics.UX.Logging;

// ReSharper disable CheckNamespace
namespace Infragistics.Prototypes.Extensions
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Keeps the items in comparer order while a comparer is set, and ignores the requested insert
    /// index. With no comparer it acts as a plain ObservableCollection.
    /// </summary>
    public class SortedObservableCollection<T> : ObservableCollection<T>
    {
        private IComparer<T> _comparer;

        public SortedObservableCollection(IComparer<T> comparer)
        {
            _comparer = comparer;
        }

        public SortedObservableCollection(IComparer<T> comparer, IEnumerable<T> source)
        {
            _comparer = comparer;
            // Writing to the backing list directly raises no change events, which is fine in a
            // constructor.
            var items = (List<T>)Items;
            items.AddRange(source);
            if (Comparer != null)
                items.Sort(0, items.Count, Comparer);
        }

        public IComparer<T> Comparer
        {
            get
            {
                return _comparer;
            }

            set
            {
                if (_comparer != value)
                {
                    _comparer = value;
                }
                // Re-sorts in place and raises a Reset, so bound views see the new order. This
                // happens even when the same comparer is assigned again.
                if (value != null)
                {
                    Sort();
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            }
        }

        public void ReplaceWith(IEnumerable<T> collection)
        {
            ReplaceWith(collection, _comparer);
        }

        public void ReplaceWith(IEnumerable<T> collection, IComparer<T> comparer)
        {
            _comparer = comparer;
            
            var items = (List<T>)Items;
            items.Clear();
            items.AddRange(collection);
            if (_comparer != null)
                items.Sort(0, items.Count, _comparer);

            // A bulk replace raises a single Reset instead of one event per item.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        protected override void InsertItem(int index, T item)
        {
            // Without a comparer the requested index is kept.
            if (Comparer == null) // no sorting, direct moving of all elements
            {
                base.InsertItem(index, item);
                return;
            }
            InsertOrdered(item);
        }

        protected override void SetItem(int index, T item)
        {
            T prev = this[index];
            // An item that compares equal to the one it replaces keeps its position.
            if (Comparer == null || Comparer.Compare(prev, item) == 0)
            {
                base.SetItem(index, item);
            }
            else // since we cannot know what will be the new order for the items that will be shifted after remove we cannot know where to insert the new item until issues
            {
                // Otherwise the item is removed and reinserted in order, which raises Remove and
                // then Add rather than Replace.
                RemoveItem(index);
                InsertOrdered(item);
            }
        }

        private void Sort()
        {
            ((List<T>)Items).Sort(0, Count, Comparer);
        }

	    private void InsertOrdered(T item)
	    {
            for (int i = 0; i < Items.Count; i++)
            {
                // Linear scan that inserts before the first item that is not less. Inserting 3
                // into [1,3,3,5] lands at index 1, ahead of the equal items.
                if (Comparer.Compare(Items[i], item) >= 0)
                {
                    base.InsertItem(i, item);
                    return;
                }
            }
            base.InsertItem(Items.Count, item);
	    }
	}
}
