/*
 * Extends the item binding so the target shows only the source items that pass a filter, ordered
 * by a comparison. Both the filter and the comparison are obtained per evaluation, and either may
 * be null. A mirror collection (sortedSource) holds the accepted source items in target order, so
 * a mirror position is also the target index and the binding slot index. Each insert computes its
 * mirror position, by binary search when there is a comparison and from the source order
 * otherwise, then inserts into the mirror and the target at that same position. Removals locate
 * the item through the mirror, and copy and add fall back to the unsorted base when neither filter
 * nor comparison is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    internal class SourceItemsSortedBindingDefinition<TSource, TTarget, TSourceItem> : SourceItemsBindingDefinition<TSource, TTarget>
    {
        /// <summary>
        /// The typed and untyped source getters both reach the base as a plain object;
        /// GetSourceCollection calls whichever shape was stored.
        /// </summary>
        public SourceItemsSortedBindingDefinition(
            Func<TSource, DataEvaluation, IEnumerable<TSourceItem>> getSourceCollection,
            Func<TTarget, DataEvaluation, IList> getTargetCollection,
            Func<DataEvaluation, Func<TSourceItem, TSourceItem, int>> getSortComparison,
            Func<DataEvaluation, Func<TSourceItem, DataEvaluation, bool>> getMatchFilter,
            IDataConverter converter,
            DataBindingDefinition[] itemBindings)
            : base(getSourceCollection, getTargetCollection, converter, itemBindings)
        {
            _getSortComparison = getSortComparison;
            _getMatchFilter = getMatchFilter;
        }

        public SourceItemsSortedBindingDefinition(
            Func<TSource, DataEvaluation, IEnumerable> getSourceCollection,
            Func<TTarget, DataEvaluation, IList> getTargetCollection,
            Func<DataEvaluation, Func<TSourceItem, TSourceItem, int>> getSortComparison,
            Func<DataEvaluation, Func<TSourceItem, DataEvaluation, bool>> getMatchFilter,
            IDataConverter converter,
            DataBindingDefinition[] itemBindings)
            : base(getSourceCollection, getTargetCollection, converter, itemBindings)
        {
            _getSortComparison = getSortComparison;
            _getMatchFilter = getMatchFilter;
        }

        public SourceItemsSortedBindingDefinition(
            Func<TSource, DataEvaluation, IEnumerable> getSourceCollection,
            Func<TTarget, DataEvaluation, IList> getTargetCollection,
            Func<TSourceItem, TSourceItem, int> sortComparison,
            Func<TSourceItem, DataEvaluation, bool> matchFilter,
            IDataConverter converter,
            DataBindingDefinition[] itemBindings)
            : base(getSourceCollection, getTargetCollection, converter, itemBindings)
        {
            // A fixed comparison and filter are wrapped in getters that ignore the evaluation, so
            // the rest of the class always goes through _getSortComparison and _getMatchFilter.
            _getSortComparison = e => sortComparison;
            _getMatchFilter = e => matchFilter;
        }

        public SourceItemsSortedBindingDefinition(
            Func<TSource, DataEvaluation, IEnumerable<TSourceItem>> getSourceCollection,
            Func<TTarget, DataEvaluation, IList> getTargetCollection,
            Func<TSourceItem, TSourceItem, int> sortComparison,
            Func<TSourceItem, DataEvaluation, bool> matchFilter,
            IDataConverter converter,
            DataBindingDefinition[] itemBindings)
            : base(getSourceCollection, getTargetCollection, converter, itemBindings)
        {
            _getSortComparison = e => sortComparison;
            _getMatchFilter = e => matchFilter;
        }

        #region Override
        
        public override IDataCollection CreateSortedCollection()
        {
            // The sorted methods cast sortedSource back to this DataCollection of the item type.
            return new DataCollection<TSourceItem>();
        }

        public override void CopyCollectionItemsSorted(  IEnumerable                     source
                                                       , IDataCollection                 sortedSource
                                                       , DataEvaluation                  evaluation
                                                       , IList                           target
                                                       , ref IDataUnbindable[][] itemBindings)
        {
            // Both getters are read once, for this evaluation.
            var getMatchFilter = _getMatchFilter(evaluation);
            var getSortComparison = _getSortComparison(evaluation);

            if (getMatchFilter == null && getSortComparison == null)
            {
                // With neither filter nor comparison this is a plain copy, and sortedSource is
                // left untouched.
                CopyCollectionItems(source, evaluation, target, ref itemBindings);
            }
            else
            {   
                sortedSource.Clear();

                ClearItemBindings(target.Count, itemBindings);
                target.Clear();

                // The mirror and target are rebuilt from source position 0. source is passed both
                // as the whole collection and as the items to add, so each item's source index
                // matches its loop position.
                AddItemsSortedInTargetCollection(getSortComparison, getMatchFilter, source, target, evaluation, 0, source, sortedSource, ref itemBindings);
            }
        }

        public override void AddItemSortedInTargetCollection( IEnumerable sourceCollection
                                                            , IList       targetCollection
                                                            , DataEvaluation       evaluation
                                                            , int         index
                                                            , object      sourceItem
                                                            , IDataCollection sortedSource
                                                            , ref IDataUnbindable[][] itemBindings)
        {
            // index is the item's position in the source collection. The cast throws if the item
            // is not a TSourceItem.
            var sourceItemT = (TSourceItem)sourceItem;

            var matchFilter = _getMatchFilter(evaluation);

            if (matchFilter != null)
            {
                if (!matchFilter(sourceItemT, evaluation))
                {
                    return;
                }
            }
            
            var sortComparison = _getSortComparison(evaluation);

            if (matchFilter == null && sortComparison == null)
            {
                // With neither filter nor comparison, the source index is used directly as the
                // target index.
                AddItemInTargetCollection(targetCollection, evaluation, index, sourceItem, ref itemBindings);
            }
            else if (matchFilter == null || matchFilter(sourceItemT, evaluation))
            {
                var sortedSourceT = (DataCollection<TSourceItem>)sortedSource;
                AddSortedItem(sortComparison, sourceItemT, index, evaluation, sortedSourceT, sourceCollection, targetCollection, ref itemBindings);
            }
        }

        public override void AddItemsSortedInTargetCollection( IEnumerable    sourceCollection
                                                             , IList          targetCollection
                                                             , DataEvaluation evaluation
                                                             , int            index
                                                             , IEnumerable    sourceItems
                                                             , IDataCollection sortedSource
                                                             , ref IDataUnbindable[][] itemBindings)
        {
            var sortComparison = _getSortComparison(evaluation);
            var matchFilter = _getMatchFilter(evaluation);
            // Both getters are read once for this evaluation and then applied to each item of the
            // batch by the private overload.
            AddItemsSortedInTargetCollection(sortComparison, matchFilter, sourceCollection, targetCollection, evaluation, index, sourceItems, sortedSource, ref itemBindings);
        }

        public override void RemoveItemSortedInTargetCollection(  IEnumerable       sourceCollection
                                                                , IList             targetCollection
                                                                , int               index
                                                                , object            sourceItem
                                                                , IDataCollection   sortedSource
                                                                , IDataUnbindable[][] itemBindings)
        {
            // The target index is found through the mirror rather than the source index, because
            // rejected items leave no entry in the target. An item that is not in the mirror is
            // ignored.
            int removeIndex = sortedSource.IndexOf(sourceItem);

            if (removeIndex != -1)
            {
                sortedSource.RemoveAt(removeIndex);
                RemoveItemInTargetCollection(targetCollection, removeIndex, sourceItem, itemBindings);
            }
        }

        public override void RemoveItemsSortedInTargetCollection(  IEnumerable       sourceCollection
                                                                 , IList             targetCollection
                                                                 , int               index
                                                                 , IList             sourceItems
                                                                 , IDataCollection   sortedSource
                                                                 , IDataUnbindable[][] itemBindings)
        {
            // Each item is looked up and removed on its own, so the mirror and target shrink
            // together and every later lookup sees the updated positions.
            for (int i = 0; i < sourceItems.Count; i++)
            {
                object sourceItem = sourceItems[i];
                int removeIndex = sortedSource.IndexOf(sourceItem);

                if (removeIndex != -1)
                {
                    sortedSource.RemoveAt(removeIndex);
                    RemoveItemInTargetCollection(targetCollection, removeIndex, sourceItem, itemBindings);
                }
            }
        }

        #endregion // Override

        #region Base Overrides

        internal override DataBinding CreateBinding(DataBindingRelation relation)
        {
            return new SourceItemsSortedBinding(relation, this);
        }
        
        protected override IEnumerable GetSourceCollection(
            TSource source, DataEvaluation evaluation, object getSourceCollection)
        {
            // The untyped shape is tried first; otherwise the delegate is cast to the typed shape,
            // and either result is returned as a plain IEnumerable.
            var getSourceCollectionUntyped = getSourceCollection as Func<TSource, DataEvaluation, IEnumerable>;

            if (getSourceCollectionUntyped != null)
            {
                return getSourceCollectionUntyped(source, evaluation);
            }
            
            var getSourceCollectionT = (Func<TSource, DataEvaluation, IEnumerable<TSourceItem>>)getSourceCollection;
            return getSourceCollectionT(source, evaluation);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the mirror position, which is also the target position, for newItem. With a
        /// comparison, the binary search gives either the insertion point or the position of
        /// whichever equal item it reached, which puts the new item before that one. Without a
        /// comparison, index is the new item's source index and the position follows the source
        /// order.
        /// </summary>
        private static int GetInsertIndex(  Func<TSourceItem, TSourceItem, int> sortComparison
                                          , TSourceItem                         newItem
                                          , int                                 index
                                          , DataCollection<TSourceItem>         sortedSource
                                          , IEnumerable                         sourceCollection)
        {
            if (sortComparison != null)
            {
                // use binary search when we have custom sort comparer
                var searchIndex = BinarySearch(sortComparison, newItem, sortedSource);

                // when the item is not found returns the index where it should be
                if (searchIndex < 0)
                {
                    // bitwise complement of the index where it should be positioned
                    searchIndex = ~searchIndex;

                    // the new item should be positioned at the end of the sorted collection
                    if (searchIndex >= sortedSource.Count)
                    {
                        return sortedSource.Count;
                    }

                    return searchIndex;
                }
                
                // when the item is found return its index
                return searchIndex;
            }

            // Because sorting could not be applied we need to position the item based on the original collection order
            {
                // When the source is not an IList, the items before the first one equal to newItem
                // are collected, so normalList[k] is again the source item at position k below the
                // new item.
                IList normalList = sourceCollection as IList;

                if (normalList == null)
                {
                    var precedingItems = new List<object>();

                    foreach (object item in sourceCollection)
                    {
                        if (newItem.Equals(item))
                        {
                            break;
                        }

                        precedingItems.Add(item);
                    }

                    normalList = precedingItems;
                }

                // Walks back through the earlier source items until one is found in the mirror. If
                // none is, the item goes at the front. The mirror keeps the source order, so an
                // earlier item sits in it at most at that item's source index.
                index = Math.Min(index, normalList.Count);

                while (index > 0)
                {
                    object search = normalList[index - 1];

                    // Example: source [a, b, c, d], mirror [a, c], adding d at index 3. The first
                    // item tried is c, found at mirror position 1, so d goes at 2.
                    for (int sortedSourceIndex = Math.Min(index, sortedSource.Count) - 1; sortedSourceIndex >= 0; sortedSourceIndex--)
                    {
                        if (search.Equals(sortedSource[sortedSourceIndex]))
                        {
                            return sortedSourceIndex + 1;
                        }
                    }

                    index--;
                }
            }
                    
            // Reached only when no earlier source item is in the mirror, so index is 0 and the
            // item goes first.
            return index;
        }

        /// <summary>
        /// Searches the mirror using sortComparison(middleItem, item). It returns the index of an
        /// equal item, or the bitwise complement of the insertion point, so a negative result
        /// always means not found. Example with ascending numbers, mirror [1, 3, 5] and item 4:
        /// middle 1 moves first to 2, middle 2 moves last to 1, and the result is ~2, which is -3.
        /// </summary>
        private static int BinarySearch(Func<TSourceItem, TSourceItem, int> sortComparison, TSourceItem item, DataCollection<TSourceItem> sortedSource)
        {
            int firstIndex = 0;
            int lastIndex = sortedSource.Count - 1;

            while (firstIndex <= lastIndex)
            {
                // Written as first + (last - first) / 2 so the sum cannot overflow.
                int middle = firstIndex + (lastIndex - firstIndex) / 2;
                TSourceItem middleItem = sortedSource[middle];
                int result = sortComparison(middleItem, item);

                if (result == 0)
                {
                    return middle;
                }

                // when the item is greater than the middle element,
                // it has to be greater than all elements to the left of the middle
                // so move firstIndex past the middle
                if (result < 0)
                {
                    firstIndex = middle + 1;
                }

                // or move lastIndex before the middle
                else
                {
                    lastIndex = middle - 1;
                }
            }

            // firstIndex is the position where the item should be inserted;
            // return its bitwise complement
            return ~firstIndex;
        }

        /// <summary>
        /// Every accepted item is placed one by one, so its position comes from the current state
        /// of the mirror and, without a comparison, from the item's own source index.
        /// </summary>
        private void AddItemsSortedInTargetCollection(  Func<TSourceItem, TSourceItem, int> sortComparison
                                                      , Func<TSourceItem, DataEvaluation, bool> matchFilter
                                                      , IEnumerable                     sourceCollection
                                                      , IList                           targetCollection
                                                      , DataEvaluation                  evaluation
                                                      , int                             index // this is the index in the source collection of the first new item
                                                      , IEnumerable                     sourceItems // this is the new added source items
                                                      , IDataCollection                 sortedSource
                                                      , ref IDataUnbindable[][] itemBindings)
        {
            // The cast requires sortedSource to come from CreateSortedCollection.
            var sortedSourceT = (DataCollection<TSourceItem>)sortedSource;

            if (matchFilter == null && sortComparison == null)
            {
                // Without filter or comparison, the whole batch goes to the unsorted base at its
                // source index.
                AddItemsInTargetCollection(targetCollection, evaluation, index, sourceItems, ref itemBindings);
            }
            else
            {
                // otherwise we have to apply or using filter or sorting or both and to insert the items properly
                foreach (TSourceItem sourceItem in sourceItems)
                {
                    if (matchFilter == null || matchFilter(sourceItem, evaluation))
                    {
                        AddSortedItem(sortComparison, sourceItem, index, evaluation, sortedSourceT, sourceCollection, targetCollection, ref itemBindings);
                    }

                    // index is advanced even for rejected items, so it stays the current item's
                    // source position, which GetInsertIndex needs when there is no comparison.
                    index++;
                }
            }
        }

        private void AddSortedItem(  Func<TSourceItem, TSourceItem, int> sortComparison
                                   , TSourceItem                         sourceItem
                                   , int                                 index
                                   , DataEvaluation                      evaluation
                                   , DataCollection<TSourceItem>         sortedSourceT
                                   , IEnumerable                         sourceCollection
                                   , IList                               targetCollection
                                   , ref IDataUnbindable[][]                     itemBindings)
        {
            // The position must be computed before either insert, because GetInsertIndex reads the
            // mirror as it was. The mirror and the target then get the item at the same index,
            // which keeps them aligned.
            int insertIndex = GetInsertIndex(sortComparison, sourceItem, index, sortedSourceT, sourceCollection);
            sortedSourceT.Insert(insertIndex, sourceItem);
            AddItemInTargetCollection(targetCollection, evaluation, insertIndex, sourceItem, ref itemBindings);
        }

        #endregion // Methods

        #region Fields

        /// <summary>
        /// Called with the current evaluation on every sorted operation, so the comparison and
        /// filter can differ between evaluations. A null result skips that step.
        /// </summary>
        private readonly Func<DataEvaluation, Func<TSourceItem, TSourceItem, int>> _getSortComparison;
        private readonly Func<DataEvaluation, Func<TSourceItem, DataEvaluation, bool>> _getMatchFilter;

        #endregion // Fields
    }
}
