/*
 * Mirrors a source collection into a target list, converting each item and applying per-item
 * binding definitions. The unbind handles for each target item are kept in a jagged array whose
 * slot k belongs to target index k. UpdateTarget resolves both collections through a pooled
 * DataEvaluation, detects a converter on first use, and hands both collections to
 * SourceItemsBinding.BindCollections. The add, remove, copy and clear methods keep the target and
 * the slot array in step: removals unbind and shift slots down, and insertions shift slots up and
 * grow the array. The sorted members throw in this class.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Infragistics.Models.Data.Bindings;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    /// <summary>
    /// Non-generic base, so that SourceItemsBinding can update the target list without knowing
    /// the type arguments. The sorted methods serve the sorted definitions.
    /// </summary>
    internal abstract class SourceItemsBindingDefinition : DataBindingDefinition
    {
        /// <summary>
        /// The binding array is passed in explicitly. The ref variants may replace it with a larger
        /// array, so the caller must keep the reference they hand back.
        /// </summary>
        public abstract void ClearTargetCollection(IList targetCollection, IDataUnbindable[][] itemBindings);
        public abstract void RemoveItemInTargetCollection(IList targetCollection, int index, object sourceItem, IDataUnbindable[][] itemBindings);
        public abstract void RemoveItemsInTargetCollection(IList targetCollection, int index, IList sourceItems, IDataUnbindable[][] itemBindings);
        public abstract void CopyCollectionItems(IEnumerable sourceCollection, DataEvaluation evaluation, IList targetCollection, ref IDataUnbindable[][] itemBindings);
        public abstract void AddItemInTargetCollection(IList targetCollection, DataEvaluation evaluation, int index, object sourceItem, ref IDataUnbindable[][] itemBindings);
        public abstract void AddItemsInTargetCollection(IList targetCollection, DataEvaluation evaluation, int index, IEnumerable sourceItems, ref IDataUnbindable[][] itemBindings);
        public abstract IDataCollection CreateSortedCollection();
        public abstract void CopyCollectionItemsSorted(IEnumerable source, IDataCollection sortedSource, DataEvaluation evaluation, IList target, ref IDataUnbindable[][] itemBindings);
        public abstract void AddItemSortedInTargetCollection(IEnumerable sourceCollection, IList targetCollection, DataEvaluation evaluation, int index, object sourceItem, IDataCollection sortedSource, ref IDataUnbindable[][] itemBindings);
        public abstract void AddItemsSortedInTargetCollection(IEnumerable sourceCollection, IList targetCollection, DataEvaluation evaluation, int index, IEnumerable sourceItems, IDataCollection sortedSource, ref IDataUnbindable[][] itemBindings);
        public abstract void RemoveItemSortedInTargetCollection(IEnumerable sourceCollection, IList targetCollection, int index, object sourceItem, IDataCollection sortedSource, IDataUnbindable[][] itemBindings);
        public abstract void RemoveItemsSortedInTargetCollection(IEnumerable sourceCollection, IList targetCollection, int index, IList sourceItems, IDataCollection sortedSource, IDataUnbindable[][] itemBindings);
    }

    internal class SourceItemsBindingDefinition<TSource, TTarget> : SourceItemsBindingDefinition
    {
        /// <summary>
        /// getSourceCollection is stored as a plain object so a subclass can accept more than one
        /// delegate shape. This class casts it to Func&lt;TSource, DataEvaluation, IEnumerable&gt;
        /// in GetSourceCollection, so any other shape fails there with an InvalidCastException.
        /// </summary>
        public SourceItemsBindingDefinition(
            object getSourceCollection,
            Func<TTarget, DataEvaluation, IList> getTargetCollection,
            IDataConverter converter,
            DataBindingDefinition[] itemBindings)
        {
            this._getSourceCollection = getSourceCollection;
            this._getTargetCollection = getTargetCollection;
            this._converter           = converter;

            // A null itemBindings array means items are only converted and inserted, with no
            // nested bindings.
            this._itemBindings = itemBindings;
        }

        #region Override

        public override DataBindingMode Mode
        {
            get { return DataBindingMode.SourceItems; }
        }

        /// <summary>
        /// Bindings are unbound first, while the target count still tells ClearItemBindings how
        /// many slots to visit.
        /// </summary>
        public override void ClearTargetCollection(  IList               targetCollection
                                                   , IDataUnbindable[][] itemBindings)
        {
            ClearItemBindings(targetCollection.Count, itemBindings);
            targetCollection.Clear();
        }

        /// <summary>
        /// The slot is removed before the item, so the count passed is the count before removal.
        /// RemoveItemBindings needs that count to know how many slots to shift down.
        /// </summary>
        public override void RemoveItemInTargetCollection(
            IList targetCollection, int index,
            object sourceItem, IDataUnbindable[][] itemBindings)
        {
            var dataCollection = targetCollection as IDataCollection;

            if (dataCollection != null)
            {
                RemoveItemBindings(index, 1, itemBindings, dataCollection.Count);
                dataCollection.RemoveAt(index);
            }
            else
            {
                RemoveItemBindings(index, 1, itemBindings, targetCollection.Count);
                targetCollection.RemoveAt(index);
            }
        }

        public override void RemoveItemsInTargetCollection(
            IList targetCollection, int index,
            IList sourceItems, IDataUnbindable[][] itemBindings)
        {
            // The count comes from the removed source items, so they must correspond to the target
            // range that starts at index.
            int count = sourceItems.Count;
            var dataCollection = targetCollection as IDataCollection;

            if (dataCollection != null)
            {
                RemoveItemBindings(index, count, itemBindings, dataCollection.Count);
                dataCollection.RemoveRange(index, count);
            }
            else
            {
                RemoveItemBindings(index, count, itemBindings, targetCollection.Count);

                // A plain IList is emptied from the end of the range backwards. Each RemoveAt then
                // hits an item of the range without moving the ones still to be removed.
                for (int i = index + count - 1; i >= index; i--)
                {
                    targetCollection.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// This is a full reset: all existing bindings are unbound and the target is emptied, then
        /// items are reinserted from position 0. A null source leaves the target empty.
        /// </summary>
        public override void CopyCollectionItems(
              IEnumerable          sourceCollection
            , DataEvaluation       evaluation
            , IList                targetCollection
            , ref IDataUnbindable[][] itemBindings)
        {
            ClearItemBindings(targetCollection.Count, itemBindings);
            targetCollection.Clear();

            if (sourceCollection != null)
            {   
                AddItemsInTargetCollection(targetCollection, evaluation, 0, sourceCollection, ref itemBindings);
            }
        }

        /// <summary>
        /// The order of steps matters. SetItem tells the evaluation which index it is working on
        /// before conversion and Bind run. GetItemBindings is read after insertion and stored in
        /// slot index. NotifyConvertBindingApplied is called only once the target item is in the
        /// list.
        /// </summary>
        public override void AddItemInTargetCollection(  IList               targetCollection
                                                       , DataEvaluation      evaluation
                                                       , int                 index
                                                       , object              sourceItem
                                                       , ref IDataUnbindable[][] itemBindings)
        {
            evaluation.SetItem(index);

            object targetItem = _converter == null 
                             ? sourceItem 
                             : _converter.Convert(sourceItem, evaluation);

            if (_itemBindings != null)
            {
                evaluation.Bind(sourceItem, targetItem, _itemBindings);
            }

            targetCollection.Insert(index, targetItem);
            
            if (_converter != null)
            {
                _converter.NotifyConvertBindingApplied(sourceItem, targetItem, evaluation);
            }

            IDataUnbindable[] bindings = evaluation.GetItemBindings();

            if (bindings != null)
            {
                // Passing count 1 and shift 1 moves every slot from index onward up by one,
                // matching the target items that Insert just moved.
                InsertItemBindings(index, bindings, 1, 1, ref itemBindings);
            }
        }

        /// <summary>
        /// A source that is not an IList is added one item at a time through
        /// AddItemInTargetCollection. An IList takes the batch paths below, and an empty list does
        /// nothing.
        /// </summary>
        public override void AddItemsInTargetCollection(  IList                targetCollection
                                                        , DataEvaluation       evaluation
                                                        , int                  index
                                                        , IEnumerable          sourceItems
                                                        , ref IDataUnbindable[][] itemBindings)
        {
            var sourceList = sourceItems as IList;

            if (sourceList == null)
            {
                int itemIndex = index;

                foreach (object sourceItem in sourceItems)
                {
                    AddItemInTargetCollection(targetCollection, evaluation, itemIndex, sourceItem, ref itemBindings);
                    itemIndex++;
                }
            }
            else if (sourceList.Count > 0)
            {
                // For an IDataCollection target, every item is converted and bound first, and then
                // the whole range goes in with one InsertRange.
                var dataCollection = targetCollection as IDataCollection;

                if (dataCollection != null)
                {
                    var targetItems = new object[sourceList.Count];
                    bool firstItemBinding = true;

                    for (int i = 0; i < sourceList.Count; i++)
                    {
                        object sourceItem = sourceList[i];

                        evaluation.SetItem(index + i);
                        object targetItem = _converter == null
                            ? sourceItem
                            : _converter.Convert(sourceItem, evaluation);

                        if (_itemBindings != null)
                        {
                            evaluation.Bind(sourceItem, targetItem, _itemBindings);
                        }

                        targetItems[i] = targetItem;
                        IDataUnbindable[] bindings = evaluation.GetItemBindings();

                        if (bindings != null)
                        {
                            // The first item that has bindings shifts the existing slots up by the
                            // number of items still to add, making room for the rest of the batch
                            // in one move; later items pass shift 0 and only fill their own slot.
                            // Example: for 3 items at index 2, where item 0 has bindings, slots
                            // from 2 move up by 3, and items 1 and 2 then write slots 3 and 4.
                            InsertItemBindings(
                                index + i,
                                bindings,
                                sourceList.Count,
                                firstItemBinding ? sourceList.Count - i : 0,
                                ref itemBindings);

                            firstItemBinding = false;
                        }
                    }

                    // Converter notifications are sent only after the whole range is in the
                    // target, mirroring the single-item order.
                    dataCollection.InsertRange(index, targetItems);
                    
                    if (_converter != null)
                    {
                        for (int i = 0; i < sourceList.Count; i++)
                        {
                            object sourceItem = sourceList[i];
                            object targetItem = targetItems[i];
                            _converter.NotifyConvertBindingApplied(sourceItem, targetItem, evaluation);
                        }
                    }
                }
                else
                {
                    // For a plain IList, each item is inserted as soon as it is converted, using
                    // the same slot-shift scheme as the branch above.
                    bool firstItemBinding = true;

                    for (int i = 0; i < sourceList.Count; i++)
                    {
                        evaluation.SetItem(index + i);
                        object sourceItem = sourceList[i];

                        object targetItem = _converter == null
                            ? sourceItem
                            : _converter.Convert(sourceItem, evaluation);

                        if (_itemBindings != null)
                        {
                            evaluation.Bind(sourceItem, targetItem, _itemBindings);
                        }

                        targetCollection.Insert(index + i, targetItem);
                        IDataUnbindable[] bindings = evaluation.GetItemBindings();

                        if (bindings != null)
                        {
                            InsertItemBindings(
                                index + i,
                                bindings,
                                sourceList.Count,
                                firstItemBinding ? sourceList.Count - i : 0,
                                ref itemBindings);

                            firstItemBinding = false;
                        }
                    }

                    // The target items are read back from index + i, because nothing kept them in
                    // a separate array on this path.
                    if (_converter != null)
                    {
                        for (int i = 0; i < sourceList.Count; i++)
                        {
                            object sourceItem = sourceList[i];
                            object targetItem = targetCollection[index + i];
                            _converter.NotifyConvertBindingApplied(sourceItem, targetItem, evaluation);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sorting needs a source item type, so every sorted member here throws
        /// NotSupportedException. The sorted definition overrides them.
        /// </summary>
        public override IDataCollection CreateSortedCollection()
        {
            throw new NotSupportedException();
        }

        public override void CopyCollectionItemsSorted( IEnumerable source
                                                      , IDataCollection sortedSource
                                                      , DataEvaluation evaluation
                                                      , IList target
                                                      , ref IDataUnbindable[][] itemBindings)
        {
            throw new NotSupportedException();
        }

        public override void AddItemSortedInTargetCollection( IEnumerable sourceCollection
                                                            , IList targetCollection
                                                            , DataEvaluation evaluation
                                                            , int index
                                                            , object sourceItem
                                                            , IDataCollection sortedSource
                                                            , ref IDataUnbindable[][] itemBindings)
        {
            throw new NotSupportedException();
        }

        public override void AddItemsSortedInTargetCollection( IEnumerable sourceCollection
                                                             , IList targetCollection
                                                             , DataEvaluation evaluation
                                                             , int index
                                                             , IEnumerable sourceItems
                                                             , IDataCollection sortedSource
                                                             , ref IDataUnbindable[][] itemBindings)
        {
            throw new NotSupportedException();
        }

        public override void RemoveItemSortedInTargetCollection( IEnumerable sourceCollection
                                                               , IList targetCollection
                                                               , int index
                                                               , object sourceItem
                                                               , IDataCollection sortedSource
                                                               , IDataUnbindable[][] itemBindings)
        {
            throw new NotSupportedException();
        }

        public override void RemoveItemsSortedInTargetCollection( IEnumerable sourceCollection
                                                                , IList targetCollection
                                                                , int index
                                                                , IList sourceItems
                                                                , IDataCollection sortedSource
                                                                , IDataUnbindable[][] itemBindings)
        {
            throw new NotSupportedException();
        }

        #endregion // Override

        #region Base Overrides

        internal override DataBinding CreateBinding(DataBindingRelation relation)
        {
            return new SourceItemsBinding(relation, this);
        }

        /// <summary>
        /// Gets an evaluation from the pool and prepares it for this binding. The getters run
        /// against it, and whatever dependencies it recorded become the method's result; afterwards
        /// it is reset and returned to the pool.
        /// </summary>
        internal override IEvaluationDependency[] UpdateTarget(DataBinding binding)
        {
            DataBindingRelation relation = binding.Relation;
            var source = (TSource)relation.Source;

            DataEvaluation evaluation = DataPool.Get<DataEvaluation>();
            evaluation.Prepare(binding);

            IEnumerable sourceCollection;

            try
            {
                sourceCollection = GetSourceCollection(source, evaluation, _getSourceCollection);

                // A null source collection makes the evaluation invalid, so the target is neither
                // looked up nor bound.
                if (sourceCollection == null)
                {
                    evaluation.MarkInvalid();
                }
            }
            catch (NullReferenceException)
            {
                // A NullReferenceException thrown by the getter is treated the same as a null
                // result.
                evaluation.MarkInvalid();
                sourceCollection = null;
            }

            if (evaluation.IsValid)
            {
                var target = (TTarget)relation.Target;
                IList targetCollection;

                try
                {
                    // A null target list is not checked here. Only an exception from the getter
                    // marks the evaluation invalid.
                    targetCollection = _getTargetCollection(target, evaluation);
                }
                catch (NullReferenceException)
                {
                    evaluation.MarkInvalid();
                    targetCollection = null;
                }

                if (evaluation.IsValid)
                {
                    // The converter lookup runs once per definition, on the first valid
                    // evaluation, and its result is kept for every later binding.
                    // _converterDetected stops a null result from being looked up again.
                    if (_converter == null && !_converterDetected)
                    {
                        _converter = DataConverterCatalog.GetItemConverter(sourceCollection, targetCollection);
                        _converterDetected = true;
                    }

                    var binding2 = (SourceItemsBinding)binding;
                    binding2.BindCollections(sourceCollection, targetCollection, evaluation);
                }
            }

            // The dependencies are taken out before Reset and ResetItem clear the evaluation so
            // the pool can reuse it.
            IEvaluationDependency[] dependencies = evaluation.GetDependencies();
            evaluation.Reset();
            evaluation.ResetItem();

            DataPool.Release(evaluation);

            return dependencies;
        }

        #endregion // Base Overrides

        #region Methods

        /// <summary>
        /// Only the first collectionCount slots are visited. Each non-null entry is unbound and set
        /// to null, and the array keeps its length. A null array means no item ever had bindings.
        /// </summary>
        protected static void ClearItemBindings(int collectionCount, IDataUnbindable[][] itemBindings)
        {
            if (itemBindings != null)
            {
                for (int i = 0; i < collectionCount; i++)
                {
                    IDataUnbindable[] bindings = itemBindings[i];

                    if (bindings != null)
                    {
                        for (int j = 0; j < bindings.Length; j++)
                        {
                            bindings[j].Unbind();
                        }
                        itemBindings[i] = null;
                    }
                }
            }
        }

        /// <summary>
        /// Virtual so the sorted subclass can accept a second delegate shape.
        /// </summary>
        protected virtual IEnumerable GetSourceCollection(
            TSource source, DataEvaluation evaluation, object getSourceCollection)
        {
            var getSourceCollectionT = (Func<TSource, DataEvaluation, IEnumerable>)getSourceCollection;
            return getSourceCollectionT(source, evaluation);
        }

        /// <summary>
        /// Keeps the slot array aligned with the target after an insert at index. count is the size
        /// of the batch being inserted and sizes any growth. shift is how far the slots from index
        /// onward move up; it is 0 when an earlier call in the same batch already made room. The
        /// array is allocated with at least 4 slots on first use. It grows to the larger of double
        /// its length or its length plus count when index + shift reaches its end, and otherwise
        /// only by the part of count not covered by null slots at its end.
        /// </summary>
        private static void InsertItemBindings(
            int index, IDataUnbindable[] bindings, int count, int shift, ref IDataUnbindable[][] itemBindings)
        {
            if (itemBindings == null)
            {
                itemBindings = new IDataUnbindable[Math.Max(4, count)][];
            }
            else
            if (index + shift >= itemBindings.Length)
            {
                var itemBindings2 = new IDataUnbindable[Math.Max(itemBindings.Length * 2, itemBindings.Length + count)][];
                itemBindings.CopyTo(itemBindings2, 0);
                itemBindings = itemBindings2;
            }
            else
            if (shift != 0)
            {
                int removeItemCount = 0;

                // Counts the null slots at the end, up to count. Example: length 8, slots 6 and 7
                // null, slot 5 set, count 3: two nulls are counted, slot 5 stops the scan, and the
                // array grows to 8 + 3 - 2 = 9. If count nulls are found first, the array is not
                // grown.
                for (int i = itemBindings.Length - 1; i >= 0; i--)
                {
                    if (itemBindings[i] != null)
                    {
                        var itemBindings2 = new IDataUnbindable[itemBindings.Length + count - removeItemCount][];
                        itemBindings.CopyTo(itemBindings2, 0);
                        itemBindings = itemBindings2;

                        break;
                    }

                    removeItemCount++;

                    if (removeItemCount >= count)
                    {
                        break;
                    }
                }
            }

            // The move pushes the contents of the last shift slots off the end of the array, which
            // is why the steps above make room first.
            if (shift != 0)
            {
                // copies all elements from a range of elements in the array to another
                Array.Copy(itemBindings, index, itemBindings, index + shift, itemBindings.Length - index - shift);
            }

            // After the copy, slot index still holds its old reference, so it is overwritten here.
            itemBindings[index] = bindings;
        }

        /// <summary>
        /// Unbinds the count slots starting at index and then closes the gap. collectionCount must
        /// be the target's count before removal, because it bounds the move and marks where the
        /// vacated tail begins.
        /// </summary>
        private static void RemoveItemBindings(
            int index, int count, IDataUnbindable[][] itemBindings, int collectionCount)
        {
            if (itemBindings != null)
            {
                for (int i = index; i < index + count; i++)
                {
                    IDataUnbindable[] bindings = itemBindings[i];

                    if (bindings != null)
                    {
                        for (int j = 0; j < bindings.Length; j++)
                        {
                            bindings[j].Unbind();
                        }

                        itemBindings[i] = null;
                    }
                }

                // For example, with collectionCount 10, index 2 and count 3, the copy moves slots
                // 5 to 9 into slots 2 to 6. Slots 7 to 9 are then cleared.
                Array.Copy(itemBindings, index + count, itemBindings, index, collectionCount - index - count);
                // Clearing the tail keeps old references out of slots past the new end.
                // ClearItemBindings and later inserts would otherwise treat those references as
                // live.
                Array.Clear(itemBindings, collectionCount - count, count);
            }
        }

        #endregion // Methods

        #region Fields

        /// <summary>
        /// Its delegate type depends on the constructor that was used; GetSourceCollection casts it
        /// back to that type.
        /// </summary>
        private readonly object _getSourceCollection;
        private readonly Func<TTarget, DataEvaluation, IList> _getTargetCollection;
        private readonly DataBindingDefinition[] _itemBindings;
        /// <summary>
        /// Not readonly, because UpdateTarget fills it in when no converter was given.
        /// </summary>
        private IDataConverter _converter;
        private bool _converterDetected;

        #endregion // Fields
    }
}
