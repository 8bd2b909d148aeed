/*
 * Keeps an observable list ordered by a comparer, and acts as a plain positional list while the
 * comparer is null. Inserts and replacements go through InsertOrdered, which finds each item's
 * place by a linear scan. Assigning a comparer re-sorts the existing items and tells listeners to
 * reload.
 */
using System;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Updater.Extensions
{
    public class SortedObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        private IComparer<T> _comparer;

        public SortedObservableCollection(IComparer<T> comparer)
        {
            _comparer = comparer;
        }

        public IComparer<T> Comparer
        {
            get { return _comparer; }

            // Any non-null assignment, even of the same comparer, re-sorts and raises a Reset;
            // assigning null keeps the current order.
            set
            {
                if (_comparer != value)
                {
                    _comparer = value;
                }
                if (value != null)
                {
                    Sort();
                    OnCollectionChanged(new System.Collections.Specialized.NotifyCollectionChangedEventArgs(System.Collections.Specialized.NotifyCollectionChangedAction.Reset));
                }
            }
        }

        /// <summary>
        /// With a comparer set, the requested index is ignored and the item's order decides its
        /// position.
        /// </summary>
        protected override void InsertItem(int index, T item)
        {
            if (Comparer == null)
            {
                base.InsertItem(index, item);
            }
            else
            {
                InsertOrdered(item);
            }
        }

        protected override void SetItem(int index, T item)
        {
            // get current item
            T currentItem = base[index];

            if (Comparer == null)
            {
                base.SetItem(index, item);
            }
            else
            {
                // A replacement that compares equal keeps its slot; otherwise the item may end up
                // at a different index.
                int compResult = Comparer.Compare(currentItem, item);

                if (compResult == 0)
                {
                    base.SetItem(index, item);
                }
                else
                {
                    // sort order changed, remove and reinsert
                    RemoveItem(index);
                    InsertOrdered(item);
                }
            }
        }

        private void Sort()
        {
            ((List<T>)Items).Sort(0, Count, Comparer);
        }

        private void InsertOrdered(T item)
        {
            // Inserts before the first element that compares greater or equal, so a new item goes
            // ahead of its equals: inserting 3 into [1, 3, 5] puts it at index 1.
            for (int i = 0; i < Items.Count; i++)
            {
                var comp = this.Comparer.Compare(Items[i], item);
                if (comp >= 0)
                {
                    base.InsertItem(i, item);
                    return;
                }
            }

            //this maens that the item should be at the end of the list.
            base.InsertItem(Items.Count, item);
        }
    }
}
