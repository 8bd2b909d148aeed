/*
 * Edits the label filter conditions of one hierarchy and writes them into the filter expression
 * list of an OLAP view model. FillConditions loads the existing LabelConditionExpressions of the
 * hierarchy into condition view models and resets two tracking lists. Add, remove and clear then
 * edit the visible collection and record which conditions are new since that load and which loaded
 * ones were dropped. ApplyConditions uses those lists to detach dropped expressions and put new
 * and kept ones into one logical group whose operator follows FilterByAll, then assigns the list
 * back. FillConditions has to run before any add or remove, since only it creates the tracking
 * lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Infragistics.Olap.Data;

namespace Infragistics.Olap
{
    public class AdvancedFilterViewModel : ViewModelBase, IAdvancedFilterViewModel, INotifyPropertyChanged
    {
        private IEnumerable<LabelFilterCondition> _supportedLabelConditions;
        private bool _filterByAll = true;
        /// <summary>
        /// Conditions added since the last FillConditions; removing one only drops it from this
        /// list, since its expression was never put into the filter list.
        /// </summary>
        private List<ILabelConditionViewModel> _newConditions;
        /// <summary>
        /// Loaded conditions the user has removed; ApplyConditions detaches their expressions from
        /// their groups and from the filter list.
        /// </summary>
        private List<ILabelConditionViewModel> _removedConditions;
        private bool _hasConditions;
        private bool _hasTwoOrMoreConditions;
        private ILabelConditionViewModel _lastLabelConditionViewModel;

        public AdvancedFilterViewModel(IFilterViewModel filterViewModel, IOlapViewModel olapViewModel, IHierarchy hierarchy)
        {
            // Without ISupportFilters the constructor stops here, so the view model, hierarchy and
            // condition collection all stay null for every later call.
            var supportFilters = olapViewModel as ISupportFilters;
            if (supportFilters == null)
                return;
            _supportedLabelConditions = supportFilters.SupportedLabelConditions;
            FilterViewModel = filterViewModel;
            OlapViewModel = olapViewModel;
            Hierarchy = hierarchy;
            LabelConditionViewModels = new ObservableCollection<ILabelConditionViewModel>();
        }

        public IOlapViewModel OlapViewModel { get; private set; }
        public IFilterViewModel FilterViewModel { get; private set; }
        public IHierarchy Hierarchy { get; private set; }

        /// <summary>
        /// Specifies whether filtering by all whether at least one condition was satisfied to include a tuple.
        /// </summary>
        public bool FilterByAll
        {
            get
            {
                return _filterByAll;
            }
            set
            {
                if (_filterByAll != value)
                {
                    _filterByAll = value;
                    OnPropertyChanged("FilterByAll");
                }
            }
        }

        /// <summary>
        /// Indicates whether there are any label conditions.
        /// </summary>
        public bool HasConditions
        {
            get
            {
                return _hasConditions;
            }
            private set
            {
                if (_hasConditions != value)
                {
                    _hasConditions = value;
                    OnPropertyChanged("HasConditions");
                }
            }
        }

        /// <summary>
        /// Indicates whether there are two or more label conditions.
        /// </summary>
        public bool HasTwoOrMoreConditions
        {
            get
            {
                return _hasTwoOrMoreConditions;
            }
            private set
            {
                if (_hasTwoOrMoreConditions != value)
                {
                    _hasTwoOrMoreConditions = value;
                    OnPropertyChanged("HasTwoOrMoreConditions");
                }
            }
        }

        /// <summary>
        /// The collection of all label condition viewmodels.
        /// </summary>
        public ObservableCollection<ILabelConditionViewModel> LabelConditionViewModels { get; private set; }

        /// <summary>
        /// The last added label condition viewmodel.
        /// </summary>
        public ILabelConditionViewModel LastLabelConditionViewModel
        {
            get
            {
                return _lastLabelConditionViewModel;
            }
            private set
            {
                if (_lastLabelConditionViewModel != value)
                {
                    _lastLabelConditionViewModel = value;
                    OnPropertyChanged("LastLabelConditionViewModel");
                }
            }
        }

        /// <summary>
        /// Adds a new label condition to the collection.
        /// </summary>
        /// <remarks>
        /// The new label condition level (dimension) is taken from the last added label condition.
        /// </remarks>
        public void AddLabelCondition()
        {
            LabelConditionViewModel model;
            // The first condition starts with no level, and each later one starts on the level of
            // the last condition in the collection.
            if (LastLabelConditionViewModel == null)
            {
                model = new LabelConditionViewModel(
                    null,
                    FilterViewModel,
                    _supportedLabelConditions,
                    null,
                    null,
                    null);
            }
            else
            {
                model = new LabelConditionViewModel(
                    null,
                    FilterViewModel,
                    _supportedLabelConditions,
                    LastLabelConditionViewModel.SelectedLevel,
                    null,
                    null);
            }
            // Recording it as new makes ApplyConditions add its expression to the group and to the
            // list instead of treating it as already present.
            _newConditions.Add(model);
            LabelConditionViewModels.Add(model);
            UpdateConditionsDependentProperties();
        }

        /// <summary>
        /// Removes an input label condition from the collection.
        /// </summary>
        /// <param name="condition">The label condition viewmodel to remove.</param>
        public void RemoveLabelCondition(ILabelConditionViewModel condition)
        {
            // A condition that was added since the load is just forgotten, while a loaded one is
            // queued so its expression gets detached on apply.
            condition.Destroy();
            if (_newConditions.Contains(condition))
                _newConditions.Remove(condition);
            else
                _removedConditions.Add(condition);
            LabelConditionViewModels.Remove(condition);
            UpdateConditionsDependentProperties();
        }

        public void ClearLabelConditions()
        {
            // Tracking is done while enumerating and the collection is cleared only afterwards,
            // because removing items inside this foreach would change the ObservableCollection
            // during enumeration.
            foreach (var viewModel in LabelConditionViewModels)
            {
                viewModel.Destroy();
                if (_newConditions.Contains(viewModel))
                    _newConditions.Remove(viewModel);
                else
                    _removedConditions.Add(viewModel);
            }
            LabelConditionViewModels.Clear();
            UpdateConditionsDependentProperties();
        }

        /// <summary>
        /// Commits label condition viewmodels to the hierarchy filter expression structure.
        /// </summary>
        /// <remarks>Destroys and removes all incomplete label conditions.</remarks>
        public void ApplyConditions()
        {
            var supportFilters = OlapViewModel as ISupportFilters;
            if (supportFilters != null)
            {
                // Detaches an expression from its group and clears its Group link; an expression
                // without a group is left alone.
                Action<IFilterExpression> Remove = (e) =>
                    {
                        if (e.Group != null)
                        {
                            e.Group.Expressions.Remove(e);
                            e.Group = null;
                        }
                    };

                // Moves an expression into the given group, first taking it out of any current
                // group so it never sits in two groups.
                Action<IFilterExpression, IFilterExpressionGroup> Add = (e, g) =>
                    {
                        if (e.Group != null)
                            e.Group.Expressions.Remove(e);
                        e.Group = g;
                        g.Expressions.Add(e);
                    };

                // Edits are made on a copy of the current list, and the whole list is assigned
                // back at the end.
                List<IFilterExpression> newExpressions;
                if (supportFilters.FilterExpressions != null)
                    newExpressions = supportFilters.FilterExpressions.ToList();
                else
                    newExpressions = new List<IFilterExpression>();

                List<ILabelConditionViewModel> incomplete = new List<ILabelConditionViewModel>();
                List<ILabelConditionViewModel> complete = new List<ILabelConditionViewModel>();

                // Commit label condition viewmodels
                foreach (var viewModel in LabelConditionViewModels)
                {
                    // Only complete conditions are kept; incomplete ones are collected and removed
                    // after this loop, since RemoveLabelCondition changes the collection being
                    // enumerated here.
                    if (viewModel.IsComplete)
                    {
                        // Need to update the expression AFTER initially changing the level, before possibly updating the condition and values
                        viewModel.UpdateExpression();
                        complete.Add(viewModel);
                    }
                    else
                    {
                        incomplete.Add(viewModel);
                    }
                }

                foreach (var viewModel in incomplete)
                {
                    // An incomplete new condition leaves the new list, while an incomplete loaded
                    // one joins the removed list and is detached by the next loop.
                    RemoveLabelCondition(viewModel);
                }

                foreach (var viewModel in _removedConditions)
                {
                    Remove(viewModel.Expression);
                    newExpressions.Remove(viewModel.Expression);
                }

                // Complete conditions that were loaded and are still present; the query is lazy
                // and is evaluated again at each enumeration below.
                var common = complete.Except(_newConditions);

                // Get the group and update it or create a new one
                var group = common
                        .Select(c => c.Expression.Group)
                        .Where(g => g != null)
                        .OfType<LogicalFilterExpressionGroup>()
                        .FirstOrDefault();

                if (group == null)
                    group = new LogicalFilterExpressionGroup();

                if (FilterByAll)
                    group.Operator = LogicalFilterExpressionGroupOperator.And;
                else
                    group.Operator = LogicalFilterExpressionGroupOperator.Or;

                // Update group if needed
                foreach (var viewModel in _newConditions)
                {
                    Add(viewModel.Expression, group);
                    newExpressions.Add(viewModel.Expression);
                }

                foreach (var vm in common)
                {
                    Add(vm.Expression, group);
                }

                supportFilters.FilterExpressions = newExpressions;
            }
        }

        /// <summary>
        /// This method is called to retrieve and populate the label condition viewmodels from the hierarchy filter expression structure.
        /// </summary>
        public void FillConditions()
        {
            var supportFilters = OlapViewModel as ISupportFilters;
            var expressions = supportFilters != null ? supportFilters.FilterExpressions : null;
            if (expressions != null)
            {
                ClearLabelConditions();

                // Only label expressions whose level belongs to this hierarchy are loaded; the
                // lazy query is enumerated here and again by FirstOrDefault below.
                var labelExpressions = expressions.OfType<LabelConditionExpression>().Where(e => e.Level.ParentHierarchy == Hierarchy);
                foreach (var labelExpression in labelExpressions)
                {
                    var model = new LabelConditionViewModel(labelExpression,
                        FilterViewModel,
                        _supportedLabelConditions,
                        labelExpression.Level,
                        labelExpression.Condition, labelExpression.Values.ToArray());
                    LabelConditionViewModels.Add(model);
                }

                var first = labelExpressions.FirstOrDefault();
                LogicalFilterExpressionGroup group = null;
                if (first != null)
                    group = first.Group as LogicalFilterExpressionGroup;
                // Only the group of the first matching expression is checked: with no such group
                // FilterByAll becomes true, and if that group uses Or it becomes false.
                FilterByAll = group == null || group.Operator == LogicalFilterExpressionGroupOperator.And;
            }
            else
            {
                // With no expression list the conditions are only cleared, and FilterByAll keeps
                // its current value.
                ClearLabelConditions();
            }
            UpdateConditionsDependentProperties();
            // The tracking lists are replaced after the clear above, so its recorded removals are
            // discarded and the freshly loaded conditions become the baseline for the next apply.
            _newConditions = new List<ILabelConditionViewModel>();
            _removedConditions = new List<ILabelConditionViewModel>();
        }

        /// <summary>
        /// Recomputes the count flags and the last condition after every change to the collection;
        /// an empty collection gives false, false and null.
        /// </summary>
        private void UpdateConditionsDependentProperties()
        {
            HasConditions = LabelConditionViewModels.Count() > 0;
            HasTwoOrMoreConditions = LabelConditionViewModels.Count() > 1;
            LastLabelConditionViewModel = LabelConditionViewModels.LastOrDefault();
        }
    }
}
