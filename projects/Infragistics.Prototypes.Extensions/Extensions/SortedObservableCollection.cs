using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Infragistics.Prototypes.Extensions
{
  /// <summary>
  /// Provides an observable collection that maintains the same ordering semantics as an indexed object.
  /// </summary>
  /// <remarks> Defers to an <see cref="IComparer{T}"/> to determine the correct sorting order. The target object is the actual sorting mechanism so the sorting logic should
  /// be written within that helper class. </remarks>
  /// <typeparam name="T"></typeparam>
  public class SortedObservableCollection<T> : ObservableCollection<T>
  {
    /// <summary>
    /// When null, items keep insertion order and no sorting happens.
    /// </summary>
    private IComparer<T> _comparer;

    /// <summary>
    /// Initializes a new instance of the <see cref="SortedObservableCollection{T}"/> class.
    /// </summary>
    /// <param name="comparer">The comparer.</param>
    public SortedObservableCollection(IComparer<T> comparer)
    {
      _comparer = comparer;
    }


    /// <summary>
    /// Initializes a new instance of the <see cref="SortedObservableCollection{T}"/> class.
    /// </summary>
    /// <param name="comparer">The comparer.</param>
    /// <param name="source">The source collection to populate the collection with.</param>
    public SortedObservableCollection(IComparer<T> comparer, IEnumerable<T> source)
    {
      this._comparer = comparer;
      // Items are added straight to the backing list, so this fills the collection without change
      // notifications.
      var list = (List<T>)this.Items;
      list.AddRange(source);
      // Passing the Comparer property rather than the field gives the same result. A null comparer
      // leaves the items in insertion order.
      if (this.Comparer != null)
        list.Sort(0, list.Count, this.Comparer);
    }

    /// <summary>
    /// Gets or sets the comparer.
    /// </summary>
    public IComparer<T> Comparer
    {
      get { return _comparer; }
      set
      {
        if (_comparer != value)
        {
          _comparer = value;
        }

        // Assigning any non-null comparer, even the same one, re-sorts, followed by a Reset
        // notification so bound views are refreshed.
        if (value != null)
        {
          Sort();
          this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
      }
    }
    /// <summary>
    /// Replaces the exiting items with items in another collection.
    /// </summary>
    /// <param name="collection">The collection to copy items from.</param>
    public void ReplaceWith(IEnumerable<T> collection)
    {
      ReplaceWith(collection, _comparer);
    }
    /// <summary>
    /// Replaces the exiting items with items in another collection.
    /// </summary>
    /// <param name="collection">The collection to copy items from.</param>
    /// <param name="comparer">The new comparer to use for sorting after the new items are added.</param>
    public void ReplaceWith(IEnumerable<T> collection, IComparer<T> comparer)
    {
      this._comparer = comparer;
      var list = (List<T>)this.Items;
      list.Clear();
      list.AddRange(collection);
      if (_comparer != null)
      {
        // One Reset notification follows, instead of one event per item.
        list.Sort(0, list.Count, _comparer);
      }

      this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }

    #region Overrides
    /// <summary>
    /// Instead of Inserting the Item into a specific Index we will be Adding the Item based on the sorting.
    /// </summary>
    /// <param name="index">Not used.</param>
    /// <param name="item">The item to insert.</param>
    protected override void InsertItem(int index, T item)
    {
      if (this.Comparer == null)
      {
        // Without a comparer the requested index is honoured.
        base.InsertItem(index, item);
        return;
      }

      //Clear the original Index and Insert the item in a Sorted order
      this.InsertOrdered(item);
    }

    /// <summary>
    /// Instead of Setting the Item in a specific Index position, we will be trying to sort the item.
    /// </summary>
    /// <param name="index"></param>
    /// <param name="item"></param>
    protected override void SetItem(int index, T item)
    {
      T replacedItem = this[index];

      // An item that compares equal to the one it replaces keeps its slot. Otherwise it is removed
      // and reinserted in order.
      if (this.Comparer == null || this.Comparer.Compare(replacedItem, item) == 0)
      {
        base.SetItem(index, item);
        return;
      }

      //Clear the original Index and Insert the item in a Sorted order
      this.RemoveItem(index);
      this.InsertOrdered(item);
    }
    #endregion //Overrides

    #region Private Methods //

    /// <summary>
    /// Sorts the items in the collection.
    /// </summary>
    private void Sort()
    {
      ((List<T>)this.Items).Sort(0, this.Count, this.Comparer);
    }

    /// <summary>
    /// Inserts an item into the collection at the position determined by the <see cref="Comparer"/>.
    /// </summary>
    /// <param name="item">The item to be compared with existing items.</param>
    private void InsertOrdered(T item)
    {
      //Loop Through the Items until we find the first Index based on our ordering process
      for (int i = 0; i < this.Items.Count; i++)
      {
        // Inserts before the first item that is not smaller, so an equal item goes ahead of the
        // existing ones. This is a linear scan.
        if (this.Comparer.Compare(this.Items[i], item) >= 0)
        {
          base.InsertItem(i, item);
          return;
        }
      }

      //We did not Find an Index, that means we reached the End of our List
      //So Add the new Item to the End of the List
      base.InsertItem(this.Items.Count, item);
    }
    #endregion //Private Methods
  }
}
