/*
 * Edits value filter conditions on one measure for an OLAP view model that supports filters, and
 * writes them back as filter expressions. FillConditions loads a condition view model for each
 * existing expression on the measure and starts tracking. AddValueCondition, RemoveValueCondition
 * and ClearValueConditions change the collection and record which conditions are new or removed,
 * and ApplyConditions then rebuilds the filter expression list from that record. The hierarchies
 * on rows and columns are recomputed whenever either collection changes, and every condition
 * shares one notifier whose state is keyed by level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Olap.Data;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Infragistics.Olap
{
    #region FilterableMeasureViewModel

    public class FilterableMeasureViewModel : ViewModelBase, IFilterableMeasureViewModel
    {
        /// <summary>
        /// Passed to every ValueConditionViewModel created here, so they share one dictionary from
        /// level to condition view model; FillConditions clears it before reloading.
        /// </summary>
        CommonStateNotifier<IDictionary<ILevel, IValueConditionViewModel>> _topConditionViewModelsNotifier = new CommonStateNotifier<IDictionary<ILevel, IValueConditionViewModel>>(new Dictionary<ILevel, IValueConditionViewModel>());
        
		IEnumerable<IHierarchy> _hierarchies;
		IEnumerable<ValueFilterCondition> _supportedValueConditions;
		IEnumerable<TopValueFilterCondition> _supportedTopValueConditions;
		/// <summary>
		/// This list and _removedConditions are created only by FillConditions, which must
		/// therefore run before AddValueCondition, RemoveValueCondition or ApplyConditions.
		/// </summary>
		List<IValueConditionViewModel> _newConditions;
		List<IValueConditionViewModel> _removedConditions;
		bool _hasHierarchies;
		bool _hasHierarchiesWithoutTotals;
		IEnumerable<IHierarchy> _hierarchiesWithoutTotals;
		/// <summary>
		/// True means the conditions are joined with And, false with Or.
		/// </summary>
		bool _filterByAll = true;
		bool _hasConditions;
		bool _hasTwoOrMoreConditions;
		IValueConditionViewModel _lastValueConditionViewModel;

		public FilterableMeasureViewModel(IOlapViewModel olapViewModel, IMeasure measure)
        {
            ISupportFilters supportFilters = olapViewModel as ISupportFilters;

            // When the view model does not support filters, the constructor returns here and every
            // property stays at its default, including a null ValueConditionViewModels.
            if (supportFilters == null)
                return;

            this._supportedTopValueConditions = supportFilters.SupportedTopValueConditions;
            this._supportedValueConditions = supportFilters.SupportedValueConditions;

            this.OlapViewModel = olapViewModel;
            this.Measure = measure;
            this.ValueConditionViewModels = new ObservableCollection<IValueConditionViewModel>();
            if (this.OlapViewModel != null)
            {
                // Adding or removing row or column items recomputes the hierarchies offered to
                // conditions.
                if (this.OlapViewModel.Rows != null)
                    this.OlapViewModel.Rows.CollectionChanged += new NotifyCollectionChangedEventHandler(Rows_CollectionChanged);
                if (this.OlapViewModel.Columns != null)
                    this.OlapViewModel.Columns.CollectionChanged += new NotifyCollectionChangedEventHandler(Columns_CollectionChanged);
                this.UpdateHierarchies();
            }
        }

		void Columns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateHierarchies();
        }

		void Rows_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateHierarchies();
        }

		void UpdateHierarchies()
        {
            if (this.OlapViewModel != null)
            {
                var filters = new List<IFilterViewModel>();
                if (this.OlapViewModel.Rows != null)
                    filters.AddRange(this.OlapViewModel.Rows.OfType<IFilterViewModel>());
                if (this.OlapViewModel.Columns != null)
                    filters.AddRange(this.OlapViewModel.Columns.OfType<IFilterViewModel>());
                // Only items that are IFilterViewModel count. The result is a deferred query over
                // the list built in this call, so it reflects Rows and Columns as of this call
                // until the next update.
                this._hierarchies = filters.Select(vm => vm.Hierarchy);
                this.HasHierarchies = this._hierarchies.Any();
                // A hierarchy counts as without totals when it has no All member and at most one
                // level. The setter compares by reference and each update makes a new query, so
                // HierarchiesWithoutTotals is raised on every update.
                this.HierarchiesWithoutTotals = this._hierarchies.Where(h => h.AllMember == null && h.Levels.Count <= 1);
                this.HasHierarchiesWithoutTotals = this._hierarchiesWithoutTotals.Any();
            }
        }

		void AddValueConditionImpl(IValueConditionViewModel condition)
        {            
            // Recording the condition as new lets ApplyConditions add its expression instead of
            // rearranging an existing one.
            this._newConditions.Add(condition);
            this.ValueConditionViewModels.Add(condition);
            this.UpdateConditionsDependentProperties();
        }

		void RemoveValueConditionImpl(IValueConditionViewModel condition)
        {
            condition.Destroy();
            // A condition that was never applied has no expression in the filter list, so it is
            // only dropped from the new list; an applied one is recorded so ApplyConditions
            // removes its expressions.
            if (this._newConditions.Contains(condition))
                this._newConditions.Remove(condition);
            else
                this._removedConditions.Add(condition);
            this.ValueConditionViewModels.Remove(condition);
            this.UpdateConditionsDependentProperties();
        }

		void ClearValueConditionsImpl()
        {
            // Enumerates first and clears after, since an ObservableCollection cannot be changed
            // while it is being enumerated.
            foreach (IValueConditionViewModel item in this.ValueConditionViewModels)
            {
                item.Destroy();
                if (this._newConditions.Contains(item))
                    this._newConditions.Remove(item);
                else
                    this._removedConditions.Add(item);
            }

            this.ValueConditionViewModels.Clear();
            this.UpdateConditionsDependentProperties();
        }

		void UpdateConditionsDependentProperties()
        {
            // With two conditions, HasConditions and HasTwoOrMoreConditions become true and
            // LastValueConditionViewModel is the second; with none, the last is null.
            this.HasConditions = this.ValueConditionViewModels.Count() > 0;
            this.HasTwoOrMoreConditions = this.ValueConditionViewModels.Count() > 1;
            this.LastValueConditionViewModel = this.ValueConditionViewModels.LastOrDefault();
        }

        #region Properties

        public IOlapViewModel OlapViewModel
        {
            get;
            private set;
        }

        public bool HasHierarchies
        {
            get
            {
                return this._hasHierarchies;
            }
            private set
            {
                if (this._hasHierarchies != value)
                {
                    this._hasHierarchies = value;
                    this.OnPropertyChanged("HasHierarchies");
                }
            }
        }

        public bool HasHierarchiesWithoutTotals
        {
            get
            {
                return this._hasHierarchiesWithoutTotals;
            }
            private set
            {
                if (this._hasHierarchiesWithoutTotals != value)
                {
                    this._hasHierarchiesWithoutTotals = value;
                    this.OnPropertyChanged("HasHierarchiesWithoutTotals");
                }
            }
        }

        public IEnumerable<IHierarchy> HierarchiesWithoutTotals
        {
            get
            {
                return this._hierarchiesWithoutTotals;
            }
            private set
            {
                if (this._hierarchiesWithoutTotals != value)
                {
                    this._hierarchiesWithoutTotals = value;
                    this.OnPropertyChanged("HierarchiesWithoutTotals");
                }
            }
        }

        public IMeasure Measure
        {
            get;
            private set;
        }

        public bool FilterByAll
        {
            get
            {
                return this._filterByAll;
            }
            set
            {
                if (this._filterByAll != value)
                {
                    this._filterByAll = value;
                    this.OnPropertyChanged("FilterByAll");
                }
            }
        }

        public ObservableCollection<IValueConditionViewModel> ValueConditionViewModels
        {
            get;
            private set;
        }

        public bool HasConditions
        {
            get
            {
                return this._hasConditions;
            }
            private set
            {
                if (this._hasConditions != value)
                {
                    this._hasConditions = value;
                    this.OnPropertyChanged("HasConditions");
                }
            }
        }

        public bool HasTwoOrMoreConditions
        {
            get
            {
                return this._hasTwoOrMoreConditions;
            }
            private set
            {
                if (this._hasTwoOrMoreConditions != value)
                {
                    this._hasTwoOrMoreConditions = value;
                    this.OnPropertyChanged("HasTwoOrMoreConditions");
                }
            }
        }

        public IValueConditionViewModel LastValueConditionViewModel
        {
            get
            {
                return this._lastValueConditionViewModel;
            }
            private set
            {
                if (this._lastValueConditionViewModel != value)
                {
                    this._lastValueConditionViewModel = value;
                    this.OnPropertyChanged("LastValueConditionViewModel");
                }
            }
        }

        #endregion Properties

        #region Methods

        public void AddValueCondition()
        {
            ValueConditionViewModel valueConditionViewModel;
            // A new condition after the first starts on the level selected by the last condition;
            // the first uses the constructor without a level.
            if (this.LastValueConditionViewModel == null)
            {
                valueConditionViewModel = new ValueConditionViewModel(this.Measure, this._hierarchies, this._supportedValueConditions, this._supportedTopValueConditions, this._topConditionViewModelsNotifier);
            }
            else
            {
                valueConditionViewModel = new ValueConditionViewModel(this.Measure, (IFilterExpression)null, this._hierarchies, this.LastValueConditionViewModel.SelectedLevel, this._supportedValueConditions, this._supportedTopValueConditions, this._topConditionViewModelsNotifier);
            }

            this.AddValueConditionImpl(valueConditionViewModel);
        }

        public void RemoveValueCondition(IValueConditionViewModel condition)
        {
            this.RemoveValueConditionImpl(condition);
        }

        public void ClearValueConditions()
        {
            this.ClearValueConditionsImpl();
        }

        public void ApplyConditions()
        {
            ISupportFilters supportFilters = this.OlapViewModel as ISupportFilters;
            if (supportFilters != null)
            {
                // Detaches an expression from its group, both from the group's list and from its
                // Group reference.
                Action<IFilterExpression> removeExpression = (e) =>
                {
                    if (e.Group != null)
                    {
                        e.Group.Expressions.Remove(e);
                        e.Group = null;
                    }
                };

                // Moves an expression into group g, taking it out of any earlier group so it sits
                // in only one.
                Action<IFilterExpression, IFilterExpressionGroup> addExpression = (e, g) =>
                {
                    if (e.Group != null)
                        e.Group.Expressions.Remove(e);
                    e.Group = g;
                    g.Expressions.Add(e);
                };

                // A copy, so the changes below are only seen by the view model when the list is
                // assigned back at the end.
                List<IFilterExpression> filterExpressions;
                if (supportFilters.FilterExpressions != null)
                    filterExpressions = supportFilters.FilterExpressions.ToList();
                else
                    filterExpressions = new List<IFilterExpression>();

                var invalidConditions = new List<IValueConditionViewModel>();
                var validConditions = new List<IValueConditionViewModel>();

                foreach (var vm in this.ValueConditionViewModels)
                {
                    // Incomplete conditions are collected and removed after the loop, because
                    // removing them here would change ValueConditionViewModels while it is
                    // enumerated.
                    if (vm.IsComplete)
                    {
                        vm.UpdateExpression();
                        validConditions.Add(vm);
                    }
                    else
                        invalidConditions.Add(vm);
                }
                // This runs before the removed-conditions loop: an applied condition that is
                // incomplete is moved into _removedConditions here, so its expressions are dropped
                // next.
                foreach (var vm in invalidConditions)
                {
                    this.RemoveValueConditionImpl(vm);
                }

                foreach (var vm in this._removedConditions)
                {
                    // Both the value and the top value expression are taken out, since either one
                    // may be the one in the filter list.
                    removeExpression(vm.ValueExpression);
                    filterExpressions.Remove(vm.ValueExpression);
                    removeExpression(vm.TopValueExpression);
                    filterExpressions.Remove(vm.TopValueExpression);
                }
                // Conditions applied before; the query is deferred, so it is evaluated again by
                // each enumeration below.
                var oldConditions = validConditions.Except(this._newConditions);
                // Reuses the first logical group found on an old condition's value or top value
                // expression, so all conditions end up in one group; with no old conditions a new
                // group is made.
                var logicalGrouping = oldConditions.SelectMany(c => new List<IFilterExpressionGroup>() { 
                    c.ValueExpression.Group,
                    c.TopValueExpression.Group
                })
                    .Where(g => g != null)
                    .OfType<LogicalFilterExpressionGroup>()
                    .FirstOrDefault();

                if (logicalGrouping == null)
                    logicalGrouping = new LogicalFilterExpressionGroup();

                // The operator is set on a reused group too, so toggling FilterByAll changes how
                // already applied conditions combine.
                logicalGrouping.Operator = this.FilterByAll ? LogicalFilterExpressionGroupOperator.And : LogicalFilterExpressionGroupOperator.Or;

                foreach (IValueConditionViewModel vm in this._newConditions)
                {
                    // A condition with a value filter condition uses its value expression;
                    // otherwise its top value expression is used. New expressions are appended to
                    // the end of the list.
                    if (vm.SelectedValueFilterCondition.Condition != null)
                    {
                        addExpression(vm.ValueExpression, logicalGrouping);
                        filterExpressions.Add(vm.ValueExpression);
                    }
                    else
                    {
                        addExpression(vm.TopValueExpression, logicalGrouping);
                        filterExpressions.Add(vm.TopValueExpression);
                    }
                }
                foreach (IValueConditionViewModel vm in oldConditions)
                {
                    // An old condition may have switched between value and top value filtering:
                    // the chosen expression goes into the group, the other is detached, and if the
                    // other was in the list it is replaced at the same index. For example, a list
                    // [X, A.top] with A now a value filter becomes [X, A.value].
                    if (vm.SelectedValueFilterCondition.Condition != null)
                    {
                        addExpression(vm.ValueExpression, logicalGrouping);
                        removeExpression(vm.TopValueExpression);
                        int index = filterExpressions.IndexOf(vm.TopValueExpression);
                        if (index >= 0)
                        {
                            filterExpressions.Remove(vm.TopValueExpression);
                            filterExpressions.Insert(index, vm.ValueExpression);
                        }
                    }
                    else
                    {
                        addExpression(vm.TopValueExpression, logicalGrouping);
                        removeExpression(vm.ValueExpression);
                        int index = filterExpressions.IndexOf(vm.ValueExpression);
                        if (index >= 0)
                        {
                            filterExpressions.Remove(vm.ValueExpression);
                            filterExpressions.Insert(index, vm.TopValueExpression);
                        }
                    }
                }
                // Both tracking lists keep their contents after this; only FillConditions resets
                // them.
                supportFilters.FilterExpressions = filterExpressions;
            }
        }

        public void FillConditions()
        {
            ISupportFilters supportFilters = this.OlapViewModel as ISupportFilters;
            if (supportFilters != null && supportFilters.FilterExpressions != null)
            {
                this.ClearValueConditionsImpl();
                // Clears the shared state so it holds nothing from the conditions just cleared.
                this._topConditionViewModelsNotifier.State.Clear();
                // Only value condition expressions whose Measure equals this measure are loaded;
                // the query is deferred and runs again for FirstOrDefault below.
                var expressions = supportFilters.FilterExpressions.OfType<ValueConditionExpressionBase>()
                    .Where(e => e.Measure == this.Measure);
                foreach (var e in expressions)
                {
                    var vm = new ValueConditionViewModel(this.Measure, e, this._hierarchies,
                        e.Level, this._supportedValueConditions, this._supportedTopValueConditions, this._topConditionViewModelsNotifier);
                    this.ValueConditionViewModels.Add(vm);
                }
                
                IFilterExpression firstExpr = expressions.FirstOrDefault();
                LogicalFilterExpressionGroup group = null;
                if (firstExpr != null)
                    group = firstExpr.Group as LogicalFilterExpressionGroup;
                // FilterByAll is false only when the first loaded expression sits in a logical
                // group whose operator is not And; no expressions, or no such group, gives true.
                this.FilterByAll = group == null || group.Operator == LogicalFilterExpressionGroupOperator.And;
            }
            else
            {
                this.ClearValueConditions();                
            }

            this.UpdateConditionsDependentProperties();
            // New empty tracking lists make every loaded condition count as already applied, so
            // ApplyConditions rearranges their expressions instead of adding them again.
            this._newConditions = new List<IValueConditionViewModel>();
            this._removedConditions = new List<IValueConditionViewModel>();
        }

        #endregion
    }
    
    #endregion
}
