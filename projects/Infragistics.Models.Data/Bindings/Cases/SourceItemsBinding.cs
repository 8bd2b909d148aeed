using System.Collections;
using System.Collections.Specialized;
using Infragistics.Models.Data.Bindings.Evaluation;

namespace Infragistics.Models.Data.Bindings.Cases
{
    /// <summary>
    /// The binding of a source collection to a target list. It follows the changes of the source
    /// collection and keeps, beside the target list, the bindings of each target item.
    /// </summary>
    internal class SourceItemsBinding : DataBinding
    {
        private readonly SourceItemsBindingDefinition _definition;
        private readonly bool _sorted;

        private IEnumerable _source;
        private IList _target;
        private IDataCollection _sortedSource;
        private IDataUnbindable[][] _itemBindings;

        public SourceItemsBinding(DataBindingRelation relation, SourceItemsBindingDefinition definition)
            : this(relation, definition, false)
        {
        }

        protected SourceItemsBinding(DataBindingRelation relation, SourceItemsBindingDefinition definition, bool sorted)
            : base(relation, definition)
        {
            _definition = definition;
            _sorted = sorted;
        }

        /// <summary>
        /// Fills the target list from the source collection and follows the source from now on.
        /// </summary>
        internal void BindCollections(IEnumerable source, IList target, DataEvaluation evaluation)
        {
            Detach();

            _source = source;
            _target = target;

            if (_sorted)
            {
                _sortedSource = _definition.CreateSortedCollection();
                _definition.CopyCollectionItemsSorted(source, _sortedSource, evaluation, target, ref _itemBindings);
            }
            else
            {
                _definition.CopyCollectionItems(source, evaluation, target, ref _itemBindings);
            }

            var notify = source as INotifyCollectionChanged;
            if (notify != null)
                notify.CollectionChanged += OnSourceCollectionChanged;
        }

        public override void Unbind()
        {
            Detach();

            if (_target != null)
            {
                _definition.ClearTargetCollection(_target, _itemBindings);
                _target = null;
            }

            base.Unbind();
        }

        private void Detach()
        {
            var notify = _source as INotifyCollectionChanged;
            if (notify != null)
                notify.CollectionChanged -= OnSourceCollectionChanged;

            _source = null;
        }

        private void OnSourceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The evaluation comes from the pool and goes back on every path.
            var evaluation = DataPool.Get<DataEvaluation>();
            evaluation.Prepare(this);

            try
            {
                if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0)
                {
                    if (_sorted)
                        _definition.AddItemsSortedInTargetCollection(_source, _target, evaluation, e.NewStartingIndex, e.NewItems, _sortedSource, ref _itemBindings);
                    else
                        _definition.AddItemsInTargetCollection(_target, evaluation, e.NewStartingIndex, e.NewItems, ref _itemBindings);
                }
                else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0)
                {
                    if (_sorted)
                        _definition.RemoveItemsSortedInTargetCollection(_source, _target, e.OldStartingIndex, e.OldItems, _sortedSource, _itemBindings);
                    else
                        _definition.RemoveItemsInTargetCollection(_target, e.OldStartingIndex, e.OldItems, _itemBindings);
                }
                else if (_sorted)
                {
                    _definition.CopyCollectionItemsSorted(_source, _sortedSource, evaluation, _target, ref _itemBindings);
                }
                else
                {
                    // Replace, move and reset: the target list is built again.
                    _definition.CopyCollectionItems(_source, evaluation, _target, ref _itemBindings);
                }
            }
            finally
            {
                evaluation.Reset();
                evaluation.ResetItem();
                DataPool.Release(evaluation);
            }
        }
    }

    /// <summary>
    /// The binding of a sorted definition: the target list follows a filtered, sorted mirror of the source.
    /// </summary>
    internal class SourceItemsSortedBinding : SourceItemsBinding
    {
        public SourceItemsSortedBinding(DataBindingRelation relation, SourceItemsBindingDefinition definition)
            : base(relation, definition, true)
        {
        }
    }
}
