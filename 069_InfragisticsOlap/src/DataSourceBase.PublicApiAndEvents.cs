using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infragistics.Olap.Data;
using System.Collections.Specialized;
using System.Threading.Tasks;

namespace Infragistics.Olap
{
    /// <summary>
    ///     Base class for data source/provider implementations in the data frontend
    /// </summary>
    public abstract partial class DataSourceBase : IOlapViewModel, INotifyPropertyChanged, ISortableOlapDatasource, System.ComponentModel.ISupportInitialize
    {
        #region Public Methods

        /// <summary>
        ///     Initiates operation for loading the available cubes.
        /// </summary>
        public virtual void LoadCubesAsync(string catalogName)
        {
            // Removing the handler before adding it keeps exactly one subscription when cube
            // loading is started more than once, so the completion handler never runs twice for
            // one load.
            DataProvider.LoadCubesCompleted -= DataProviderLoadCubesCompleted;
            DataProvider.LoadCubesCompleted += DataProviderLoadCubesCompleted;
            // The flag is cleared before the provider call so that a completion raised
            // synchronously by the provider can set it again without being overwritten afterwards.
            _cubesLoaded = false;

            DataProvider.LoadCubesAsync(catalogName);
        }

        /// <summary>
        ///     Creates a filter member view model.
        /// </summary>
        public virtual IFilterViewModel CreateFilterViewModel(IHierarchy hierarchy)
        {
            // Returns null rather than throwing when there is no cube, when the hierarchy has no
            // parent dimension, or when that dimension is not part of the current cube.
            if (hierarchy == null || Cube == null || hierarchy.ParentDimension == null ||
                Cube.Dimensions[hierarchy.ParentDimension.UniqueName] == null)
                return null;

            // The view model is resolved from the container with the connection settings, this
            // data source, the cube and the hierarchy, and its filter members start loading at
            // once, so the caller gets an instance that is already fetching data.
            IFilterViewModel result = (IFilterViewModel)OlapContainer<IFilterViewModel>.Instance.Resolve(DataProvider.ConnectionSettings, this, Cube, hierarchy);
            result.LoadFilterMembersAsync();

            return result;
        }

        /// <summary>
        ///     Creates a measure view model.
        /// </summary>
        public virtual IMeasureViewModel CreateMeasureViewModel(IMeasure measure)
        {
            // A measure that is not part of the current cube yields null instead of a view model.
            if (measure == null || Cube == null || Cube.Measures[measure.UniqueName] == null)
                return null;

            IMeasureViewModel result = (IMeasureViewModel)OlapContainer<IMeasureViewModel>.Instance.Resolve(DataProvider.ConnectionSettings, this, Cube, measure);

            return result;
        }

        /// <summary>
        ///     Cancels the data source execution which is in progress.
        /// </summary>
        public void CancelExecutionAsync()
        {
            // Cancellation only applies to a worker that is running; when no build has ever been
            // started, or the last one has finished, the call does nothing.
            if (_currentWorker != null && _currentWorker.IsBusy)
                _currentWorker.CancelAsync();
        }

        /// <summary>
        ///     Sets an aggregator on the server side for the input measure.
        /// </summary>
        public virtual bool SetMeasureAggregator(IMeasureViewModel measureViewModel, IAggregator aggregator)
        {
            // Only measures implementing IAggregateable can take an aggregator; for any other
            // measure the result is false and nothing changes.
            var aggregateable = measureViewModel.Measure as IAggregateable;
            if (aggregateable != null)
            {
                aggregateable.Aggregator = aggregator;
                return true;
            }
            return false;
        }

        /// <summary>
        ///     Switches the sort direction of the level below the specified member.
        /// </summary>
        public void SwitchMemberSortDirection(IMember member)
        {
            // The sort direction is kept for the level one below the member, so the member's
            // hierarchy must have a level at LevelDepth + 1. For a member on the deepest level the
            // indexer fails.
            var level = member.ParentLevel.ParentHierarchy.Levels[member.LevelDepth + 1];
            SwitchMemberSortDirection(level);
        }

        /// <summary>
        ///     Switches the sort direction of the tuples for the specified member level.
        /// </summary>
        public void SwitchMemberSortDirection(ILevel level)
        {
            var levelUniqueName = level.UniqueName;
            // The first call for a level seeds its direction from the defaults in
            // ResolveLevelSortDirection; only later calls toggle between Ascending and Descending.
            if (_membersSortDirections.ContainsKey(levelUniqueName))
            {
                if (_membersSortDirections[levelUniqueName] == System.ComponentModel.ListSortDirection.Ascending)
                {
                    _membersSortDirections[levelUniqueName] = System.ComponentModel.ListSortDirection.Descending;
                }
                else
                {
                    _membersSortDirections[levelUniqueName] = System.ComponentModel.ListSortDirection.Ascending;
                }
            }
            else
            {
                // get sort direction
                ResolveLevelSortDirection(level);
            }

            // hierarchize the result; we must re-hierarchize after changing the sort direction
            HierarchizedResult = HierarchizeResult(Result, GetDataSourceState(null));

            // resort the result
            SortResult();

            // update the result, which will also de-hierarchize the result
            var dataSourceState = GetDataSourceState(null);
            // The same Result is passed as both the current and the previous result, because
            // sorting reorders tuples without loading new data.
            var args = new ResultChangedEventArgs(this.Result, dataSourceState, null, false, this.Result);
            OnResultChanged(args);
        }

        /// <summary>
        ///     Explicitly sets the sort direction of the tuples for the specified member level.
        ///     This method is used for restoring the sort direction.
        /// </summary>
        public void SetMemberSortDirection(ILevel level, System.ComponentModel.ListSortDirection sortDirection)
        {
            // This overwrites any direction already stored for the level and causes no re-sort and
            // no ResultChanged; the caller must trigger those.
            _membersSortDirections[level.UniqueName] = sortDirection;
        }

        /// <summary>
        ///     Resolves the sort direction for the specified level.
        /// </summary>
        protected void ResolveLevelSortDirection(ILevel level)
        {
            var levelUniqueName = level.UniqueName;
            bool hasDefaultValue;
            // hasDefaultValue is true only when an entry in _levelDefaultSortDirections names this
            // level; otherwise LevelFirstSortDirection is returned.
            var defaultSortDirection = GetLevelDefaultSortDirection(levelUniqueName, out hasDefaultValue);

            // The stored value is the opposite of the default in this branch. Example: with a
            // default of Ascending, Descending is stored.
            if (hasDefaultValue || !PreserveMembersOrder)
            {
                // If there is an explicitly defined default sort direction,
                // use it. Otherwise, if the PreserveMemberOrder is false,
                // use the default LevelSortBehavior.Alphabetical
                if (defaultSortDirection == System.ComponentModel.ListSortDirection.Ascending)
                {
                    // The direction is flipped here. Keep this in mind when changing how defaults
                    // map to what is shown, because the two are easy to confuse.
                    SetMemberSortDirection(level, System.ComponentModel.ListSortDirection.Descending);
                }
                else
                {
                    SetMemberSortDirection(level, System.ComponentModel.ListSortDirection.Ascending);
                }
            }
            else
            {
                // Otherwise, keep the default direction as it is.
                SetMemberSortDirection(level, defaultSortDirection);
            }
        }
        #endregion // Public Methods

        #region Public members

        /// <summary>
        ///     Gets a collection of sort directions of level.
        /// </summary>
        public LevelSortDirectionCollection LevelSortDirections
        {
            // This exposes the live collection, not a copy, so changes made through it affect
            // sorting directly.
            get { return _membersSortDirections; }
        }

        #endregion

        #region IDataSource members

        /// <summary>
        ///     Implements <see cref="ISortableOlapDatasource.Sort(Infragistics.Olap.Data.ITuple, SortDirection, bool)"/>.
        ///     Sorts the result by the specified tuple in the given direction.
        /// </summary>
        public void Sort(ITuple sortedTuple, SortDirection sortDirection, bool removeExistingSortings)
        {
            // The descriptor is built up front so it can be added, replaced or compared in the
            // branches below.
            var sortTupleDirection = new KeyValuePair<ITuple, SortDirection>(sortedTuple, sortDirection);
            if (removeExistingSortings)
            {
                // With removeExistingSortings set, the new descriptor is added here first. The
                // Contains branch below then finds it, so it is not added twice. With
                // SortDirection.None it is removed again straight away, which leaves no sorting at
                // all.
                SortDescriptors.Clear();
                SortDescriptors.Add(sortTupleDirection);
            }

            // A direction of None removes this tuple's sort. When the tuple is not present, the
            // removal has no effect.
            if (sortDirection == SortDirection.None)
            {
                // sort direction is none -> remove the sorting; MDX sort method will revert back to default sort
                SortDescriptors.Remove(sortedTuple);
            }
            else if (SortDescriptors.Contains(sortedTuple))
            {
                // modify the sort direction
                var currentSort = SortDescriptors[sortedTuple];
                // The descriptor is replaced only when the direction actually changes.
                if (currentSort.Value != sortDirection)
                    SortDescriptors[sortedTuple] = sortTupleDirection;
            }
            else
            {
                // append new sort
                SortDescriptors.Add(sortTupleDirection);
            }

            // Sorting is applied to the current hierarchized result in memory; no new query is
            // run.
            ApplySorting();

            var dataSourceState = GetDataSourceState(null);
            var args = new ResultChangedEventArgs(Result, dataSourceState, null, false, Result);
            OnResultChanged(args);
        }

        /// <summary>
        ///     Expands the specified filter member view model to the given level asynchronously.
        /// </summary>
        /// <param name="filterViewModel">The filter member view model which contains the member to be expanded.</param>
        /// <param name="level">The level to which the member should be expanded.</param>
        /// <returns>Returns a task which can be used to track the async operation's completion status.</returns>
        public System.Threading.Tasks.Task ExpandToLevelAsync(IFilterViewModel filterViewModel, ILevel level)
        {
            // contracts
            if (level == null || !ReferenceEquals(filterViewModel.ViewModel, this))
                return null;

            // The expansion marks the view model dirty afterwards so its displayed tree is
            // rebuilt; only FilterViewModelBase instances have the flag.
            Action expandAction = () =>
            {
                // perform the task on the filter members
                ExpandToLevel(filterViewModel.FilterMembers, level.Depth);
                var fvm = filterViewModel as FilterViewModelBase;
                if (fvm != null)
                    fvm.IsDirty = true;
            };

            // The task is created cold. It runs either immediately, or once the members of the
            // level have loaded, and in both cases on the thread that triggers it.
            Task expandTask = new Task(expandAction);

            // if members are not loaded on the level which we should expand, then
            if (!((Infragistics.Olap.Data.Base.Level)level).IsLoaded || level.Members.Count == 0)
            {
                // subscribe for the LoadFilterMembersCompleted event
                EventHandler<AsyncCompletedEventArgs> callback = null;
                // Completion events without a hierarchy in UserState are ignored, and the handler
                // stays attached until one carrying a hierarchy arrives.
                callback = (s, args) =>
                {
                    var hierarchy = args.UserState as IHierarchy;
                    if (hierarchy == null)
                        return;

                    // The handler detaches itself on the first qualifying completion, so later
                    // member loads do not try to run the task again.
                    filterViewModel.LoadFilterMembersCompleted -= callback;
                    // RunSynchronously throws on a task that is not in the Created state; this
                    // guard keeps a repeated completion from starting it twice.
                    if (expandTask.Status != TaskStatus.Created)
                        return;

                    expandTask.RunSynchronously();
                };
                // The view model is attached to the provider and subscribed before the load
                // starts, so a completion raised during LoadMembersAsync is not missed.
                filterViewModel.AttachToProvider();
                filterViewModel.LoadFilterMembersCompleted += callback;

                // load members on the filter member's hierarchy for the specified level
                filterViewModel.DataProvider.LoadMembersAsync(this.Cube, level.ParentHierarchy);
                // The returned task is still in the Created state at this point and completes only
                // after the members have loaded.
                return expandTask;
            }
            else
            {
                expandTask.RunSynchronously();
                return expandTask;
            }
        }

        /// <summary>
        ///     Expands the specified filter member view model to the given level name asynchronously.
        /// </summary>
        /// <param name="filterViewModel">The filter member view model which contains the member to be expanded.</param>
        /// <param name="levelUniqueName">The name of the level to which the member should be expanded.</param>
        /// <returns>Returns a task which can be used to track the async operation's completion status.</returns>
        public System.Threading.Tasks.Task ExpandToLevelAsync(IFilterViewModel filterViewModel, string levelUniqueName)
        {
            // An unknown level name gives a null level, and the overload below then returns null.
            var level = filterViewModel.Hierarchy.Levels.FirstOrDefault(l => l.UniqueName == levelUniqueName);
            return ExpandToLevelAsync(filterViewModel, level);
        }

        /// <summary>
        ///     Expands the specified filter member view model to the given level depth asynchronously.
        /// </summary>
        /// <param name="filterViewModel">The filter member view model which contains the member to be expanded.</param>
        /// <param name="levelDepth">The depth of the level to which the member should be expanded.</param>
        /// <returns>Returns a task which can be used to track the async operation's completion status.</returns>
        public System.Threading.Tasks.Task ExpandToLevelAsync(IFilterViewModel filterViewModel, int levelDepth)
        {
            // Depths outside the hierarchy's level count return null instead of a task. A negative
            // depth is not checked and makes the indexer fail.
            if (levelDepth < filterViewModel.Hierarchy.Levels.Count)
            {
                var level = filterViewModel.Hierarchy.Levels[levelDepth];
                return ExpandToLevelAsync(filterViewModel, level);
            }

            return null;
        }

        /// <summary>
        ///     Collapses the specified filter member view model to the given level.
        /// </summary>
        /// <param name="filterViewModel">The filter member view model which contains the members to be collapsed.</param>
        /// <param name="level">The level to which the members should be collapsed.</param>
        /// <returns>Returns a task which can be used to track the async operation's completion status.</returns>
        public System.Threading.Tasks.Task CollapseToLevelAsync(IFilterViewModel filterViewModel, ILevel level)
        {
            // contract
            if (level == null || !ReferenceEquals(filterViewModel.ViewModel, this))
                return null;

            Action collapseAction = () =>
            {
                CollapseToLevel(filterViewModel.FilterMembers, level.Depth);
                var fvm = filterViewModel as FilterViewModelBase;
                if (fvm != null)
                    fvm.IsDirty = true;
            };

            Task collapseTask = new Task(collapseAction);
            // Collapsing needs no member loading, so the task always runs and finishes before it
            // is returned.
            collapseTask.RunSynchronously();

            return collapseTask;
        }

        #endregion

        #region ISupportInitialize members
        /// <summary>
        /// Begins initialization.
        /// </summary>
        void System.ComponentModel.ISupportInitialize.BeginInit()
        {
            BeginInitialization();
        }

        /// <summary>
        /// Ends initialization.
        /// </summary>
        void System.ComponentModel.ISupportInitialize.EndInit()
        {
            // The flag is cleared here and again in EndInitialization; an override of
            // EndInitialization that skips the base call still leaves initialization ended.
            IsInitializing = false;
            EndInitialization();
        }
        #endregion // ISupportInitialize members


        #region Protected members

        /// <summary>
        ///     Creates a new instance of the filter member for the specified member. If parent filter member is passed, the
        ///     new filter member will be created from that parent context,
        /// </summary>
        protected internal virtual IFilterMember CreateFilterMember(IFilterViewModel filterViewModel, IFilterMember parent, IMember member, IFilterSource filterSource)
        {
            // Overrides can supply a different filter member type; the default creates the base
            // implementation.
            return new Infragistics.Olap.Data.Base.FilterMember(filterViewModel, parent, member, filterSource);
        }

        /// <summary>
        ///     Creates the <see cref="IFilterSource"/> for the specified member within the given parent context. The passed parent
        ///     filter source is expected to be an <see cref="IFilterMember"/> or null.
        /// </summary>
        protected virtual IFilterSource CreateFilterSource(IMember member, IFilterSource parentFilterSource)
        {
            // The parent must be an IFilterMember or null; any other IFilterSource makes the cast
            // throw.
            IFilterMember parentFilterMember = (IFilterMember)parentFilterSource;
            IFilterViewModel filterViewModel;
            // Root members have no parent, so their view model is taken from the hierarchy
            // registry, and that lookup returns null for a hierarchy that has not been registered.
            if (parentFilterMember != null)
                filterViewModel = parentFilterMember.FilterViewModel;
            else
                filterViewModel = GetFilterViewModelFromHierarchy(member.ParentLevel.ParentHierarchy);

            // The new member is created with no filter source of its own.
            var filterSource = (IFilterSource)CreateFilterMember(filterViewModel, parentFilterMember, member, null);
            return filterSource;
        }

        /// <summary>
        ///     Gets the position of the measure view model item that should represent the measures area list on the measures axis
        /// </summary>
        protected virtual int GetMeasureListIndex()
        {
            return this.MeasureListViewModel.Index;
        }

        /// <summary>
        ///     Sets the position of the measure view model item that should represent the measures area list on the measures axis
        /// </summary>
        protected virtual void SetMeasureListIndex(int index)
        {
            this.MeasureListViewModel.Index = index;
        }    
        #endregion // Protected members

        #region Internal methods

        /// <summary>
        ///     Pivots the cells array.
        /// </summary>
        protected static ICell[,] PivotArray(ICell[,] cells)
        {
            // The result has the dimensions swapped. Example: a 2x3 array becomes 3x2, and
            // cells[1,2] moves to pivotCells[2,1].
            ICell[,] pivotCells = new ICell[cells.GetLength(1), cells.GetLength(0)]; // columns become rows and vice-versa.
            int length0 = cells.GetLength(0);
            int length1 = cells.GetLength(1);
            // An empty array on either dimension gives an empty pivoted array and the loops do not
            // run.
            for (int i = 0; i < length0; ++i)
            {
                for (int j = 0; j < length1; ++j)
                    pivotCells[j, i] = cells[i, j];
            }
            return pivotCells;
        }

        /// <summary>
        ///     Pivots the axis and the cells array in the specified result.
        /// </summary>
        protected static IResult PivotResult(IResult result)
        {
            // a cell queried on a {[Axis0], [Axis1]} set has a position[rowIndex][colIndex], whereas
            // a cell queried on a {[Axis1], [Axis0]} set has a position[colIndex][rowIndex].
            // So swapping the set axes means no need to explicitly modify the cells array.
            return new Infragistics.Olap.Data.Base.Result(result.ColumnAxis, result.RowAxis, PivotArray(result.Cells));
        }
        #endregion // Internal methods

        #region Protected Methods for raising events

        /// <summary>
        /// Raises the <see cref="Initialized"/> event.
        /// </summary>
        protected virtual void OnInitialized()
        {
            if (dx != null)
            {
                dx(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Begins initialization.
        /// </summary>
        protected virtual void BeginInitialization()
        {
            this.IsInitializing = true;
        }

        /// <summary>
        /// Ends initialization.
        /// </summary>
        protected virtual void EndInitialization()
        {
            this.IsInitializing = false;
            // Cube and MeasureGroup are applied only now, with the values stored during
            // initialization, so that their change handlers run after all other properties are
            // set.
            this.Cube = _initialCubeValue;
            this.MeasureGroup = _initialMeasureGroupValue;

            // A schema load requested while initializing was deferred and is started here.
            if (this._loadSchemaPending)
                this.LoadSchemaAsync();
        }

        /// <summary>
        ///     Raises the <see cref="E:DataProviderChanging"/> event.
        /// </summary>
        protected virtual void OnDataProviderChanging()
        {
            // The handler is removed from the outgoing provider before it is replaced, so that
            // provider no longer calls into this data source.
            if (this.DataProvider != null)
            {
                IChangeableDataProvider cdp = this.DataProvider as IChangeableDataProvider;
                if (cdp != null)
                {
                    cdp.DataProviderSourceChanged -= OnChangeableDataProviderSourceChanged;
                }
            }
        }

        /// <summary>
        ///     Raises the <see cref="E:DataProviderChanged"/> event.
        /// </summary>
        protected virtual void OnDataProviderChanged()
        {
            if (this.DataProvider != null)
            {
                IChangeableDataProvider cdp = this.DataProvider as IChangeableDataProvider;
                if (cdp != null)
                {
                    // This pairs with the removal in OnDataProviderChanging; both must stay
                    // balanced or the handler can be attached twice.
                    cdp.DataProviderSourceChanged += OnChangeableDataProviderSourceChanged;
                }
            }
        }

        /// <summary>
        ///     Called when data context of the underlying data provider is changed.
        /// </summary>
        protected virtual void OnChangeableDataProviderSourceChanged(DataProviderSourceChangedEventArgs e)
        {
            // do nothing
        }

        /// <summary>
        ///     Notifies for the loaded members in the specified hierarchy.
        /// </summary>
        protected virtual void OnMembersLoaded(AsyncCompletedEventArgs e)
        {
            if (this.dv != null)
                this.dv(this, e);
        }

        /// <summary>
        ///     Raises the collections changed event for the <see cref="DataSourceBase.Measures"/> collection.
        /// </summary>
        /// <param name="args">Event arguments which contain the changed area items.</param>
        protected virtual void OnMeasuresChanged(NotifyCollectionChangedEventArgs args)
        {
            // Old items are detached before new ones are attached, so a Replace ends up with the
            // new items subscribed.
            if (args.OldItems != null)
            {
                var oldItems = ((IEnumerable)args.OldItems).Cast<IAreaItemViewModel>();
                DetachAreaItemViewModel(oldItems);
            }

            if (args.NewItems != null)
            {
                var newItems = ((IEnumerable)args.NewItems).Cast<IAreaItemViewModel>();
                AttachAreaItemViewModel(newItems);
            }
        }

        /// <summary>
        ///     Raises the collections changed event for the <see cref="DataSourceBase.Columns"/> collection.
        /// </summary>
        /// <param name="args">Event arguments which contain the changed area items.</param>
        protected virtual void OnColumnsChanged(NotifyCollectionChangedEventArgs args)
        {
            if (args.OldItems != null)
            {
                var oldItems = ((IEnumerable)args.OldItems).Cast<IAreaItemViewModel>();

                // check whether we must remove this hierarchy from manual sorting
                if (!IsSwitchingAreaItemLocation)
                {
                    CheckHeaderSortingMembers(oldItems);
                }

                DetachAreaItemViewModel(oldItems);
            }

            if (args.NewItems != null)
            {
                var newItems = ((IEnumerable)args.NewItems).Cast<IAreaItemViewModel>();
                foreach (var item in newItems)
                {
                    // The entry is read back after registering because RegisterFilterViewModel
                    // keeps an existing registration; the area assignments below then update that
                    // entry whichever view model it holds.
                    var fvm = item as IFilterViewModel;
                    if (fvm != null)
                    {
                        RegisterFilterViewModel(fvm, fvm.Hierarchy);
                        // The registry entry is always updated to point at this view model and the
                        // Columns area, even when the hierarchy was registered before.
                        var hierarchyInfo = _registeredHierarchies[fvm.Hierarchy];
                        hierarchyInfo.FilterViewModel = fvm;
                        hierarchyInfo.AreaItemsCollection = this.Columns;
                        hierarchyInfo.Location = "Columns";
                    }
                }

                // Attaching after registration means property changes raised during attachment
                // already see the updated area.
                AttachAreaItemViewModel(newItems);
            }
        }

        /// <summary>
        ///     Raises the collections changed event for the <see cref="DataSourceBase.Rows"/> collection.
        /// </summary>
        /// <param name="args">Event arguments which contain the changed area items.</param>
        protected virtual void OnRowsChanged(NotifyCollectionChangedEventArgs args)
        {
            if (args.OldItems != null)
            {
                var oldItems = ((IEnumerable)args.OldItems).Cast<IAreaItemViewModel>();

                // check whether we must remove this hierarchy from manual sorting
                if (!IsSwitchingAreaItemLocation)
                {
                    CheckHeaderSortingMembers(oldItems);
                }

                DetachAreaItemViewModel(oldItems);
            }

            if (args.NewItems != null)
            {
                var newItems = ((IEnumerable)args.NewItems).Cast<IAreaItemViewModel>();
                foreach (var item in newItems)
                {
                    var fvm = item as IFilterViewModel;
                    if (fvm != null)
                    {
                        RegisterFilterViewModel(fvm, fvm.Hierarchy);
                        // Same as for columns: the existing entry is moved to point at this view
                        // model and the Rows area.
                        var hierarchyInfo = _registeredHierarchies[fvm.Hierarchy];
                        hierarchyInfo.FilterViewModel = fvm;
                        hierarchyInfo.AreaItemsCollection = this.Rows;
                        hierarchyInfo.Location = "Rows";
                    }
                }

                AttachAreaItemViewModel(newItems);
            }
        }

        /// <summary>
        ///     Raises the collections changed event for the <see cref="DataSourceBase.Filters"/> collection.
        /// </summary>
        /// <param name="args">Event arguments which contain the changed area items.</param>
        protected virtual void OnFiltersChanged(NotifyCollectionChangedEventArgs args)
        {
            if (args.OldItems != null)
            {
                var oldItems = ((IEnumerable)args.OldItems).Cast<IAreaItemViewModel>();

                // check whether we must remove this hierarchy from manual sorting
                if (!IsSwitchingAreaItemLocation)
                {
                    CheckHeaderSortingMembers(oldItems);
                }

                DetachAreaItemViewModel(oldItems);
            }

            if (args.NewItems != null)
            {
                var newItems = ((IEnumerable)args.NewItems).Cast<IAreaItemViewModel>();
                foreach (var item in newItems)
                {
                    var fvm = item as IFilterViewModel;
                    if (fvm != null)
                    {
                        RegisterFilterViewModel(fvm, fvm.Hierarchy);
                        // Same as for columns: the existing entry is moved to point at this view
                        // model and the Filters area.
                        var hierarchyInfo = _registeredHierarchies[fvm.Hierarchy];
                        hierarchyInfo.FilterViewModel = fvm;
                        hierarchyInfo.AreaItemsCollection = this.Filters;
                        hierarchyInfo.Location = "Filters";
                    }
                }

                AttachAreaItemViewModel(newItems);
            }
        }

        /// <summary>
        ///     Raises the <see cref="E:PropertyChanged"/> event.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (this.dp != null)
                this.dp(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        ///     Raises the <see cref="E:ResultChanged" /> event.
        /// </summary>
        protected virtual void OnResultChanged(ResultChangedEventArgs args)
        {
            if (this.dw != null)
                this.dw(this, args);
        }

        /// <summary>
        ///     Called when the <see cref="DataSourceBase.Cube"/> property is changed.
        /// </summary>
        protected virtual void OnCubeChanged()
        {
            // The flag is set before any loading, so later work can tell that the cube changed
            // even while measures are still loading asynchronously.
            _cubeChanged = true;

            if (this.Cube != null)
            {
                // When measures are not loaded yet, the metadata tree and measure groups are set
                // up in the load-completed handler instead of here.
                if (!((Infragistics.Olap.Data.Base.Cube)this.Cube).MeasuresLoaded)
                {
                    // Removing before adding keeps exactly one handler when the cube changes
                    // several times before a load completes.
                    DataProvider.LoadMeasuresCompleted -= DataProviderLoadMeasuresCompleted;
                    DataProvider.LoadMeasuresCompleted += DataProviderLoadMeasuresCompleted;
                    DataProvider.LoadMeasuresAsync(this.Cube);
                }
                else
                {
                    if (((Infragistics.Olap.Data.Base.Cube)this.Cube).MeasureGroupsLoaded)
                    {
                        this.MeasureGroups = this.Cube.MeasureGroups;
                        // When groups are loaded, the selection starts at the group standing for
                        // all measures.
                        this.MeasureGroup = Data.Base.MeasureGroup.AllMeasureGroup;
                    }
                    else
                        this.MeasureGroup = null;
                    CreateMetadataTree();
                }
            }
            else
            {
                this.MeasureGroups = null;
                this.MeasureGroup = null;
                // With no cube, metadata and every result are reset to empty and listeners are
                // told, so the grid clears.
                _metadata.Clear();
                this.FullResult = Data.Base.Result.Empty;
                this.Result = Data.Base.Result.Empty;
                this.HierarchizedResult = Data.Base.Result.Empty;
                // Result is assigned twice; the second assignment leaves the same empty value.
                this.Result = Data.Base.Result.Empty;
                this.Processing = false;
                this.OnPropertyChanged(ResultPropertyName);
                var dataSourceState = GetDataSourceState(null);
                // The empty result is passed as both the current and the previous result.
                var args = new ResultChangedEventArgs(this.Result, dataSourceState, null, false, this.Result);
                OnResultChanged(args);
            }
        }

        /// <summary>
        ///     Initializes the properties of the data source after the data source (either client or manual) went through
        ///     the first BuildData operation where the dimensions and measures are loaded for the first time.
        /// </summary>
        protected virtual void InitializeQuery()
        {
        }

        /// <summary>
        ///     Starts building the data of the data source asynchronously for the current work.
        /// </summary>
        protected virtual void BuildDataAsync()
        {
            // One BackgroundWorker is created lazily and reused, so its handlers are attached only
            // once.
            if (_currentWorker == null)
            {
                _currentWorker = new BackgroundWorker();
                _currentWorker.DoWork += ExecuteCommandDoWork;
                _currentWorker.RunWorkerCompleted += RunWorkerCompleted;
            }

            // The flags are set before the worker starts so they are already visible to the
            // completion handler and to anyone polling the state.
            this.Processing = true;
            _currentWork.IsStarted = true;
            _currentWork.IsStartWaiting = false;
            var work = GetCurrentWork();
            var dataSourceState = GetDataSourceState(work);
            // The state snapshot is taken on the calling thread and handed to the worker as its
            // user state.
            _currentWorker.RunWorkerAsync(_currentWork, dataSourceState);
        }

        /// <summary>
        ///     Gets the current data source state.
        /// </summary>
        protected virtual DataSourceState GetDataSourceState(Work work)
        {
            SwitchAxisMemberResult switchMemberResult = null;
            // For a switch-member work, UserData is an object array whose second element holds the
            // switch result.
            if (work != null && work.Identity == SwitchMemberWorkId)
            {
                // Take the switch member result passed with the work when switching target area
                var data = (object[])work.UserData;
                switchMemberResult = (SwitchAxisMemberResult)data[1];
            }

            // The state is built from the live collections and RawResult, not from copies.
            var dataSourceState = new DataSourceState(this.Rows, this.Columns, this.Filters, this.Measures, this.MeasureListIndex, this.MeasureListLocation, RawResult, switchMemberResult);
            return dataSourceState;
        }

        /// <summary>
        ///     Attaches to PropertyChanged events on filter view models in the specified collection.
        /// </summary>
        protected virtual void AttachAreaItemViewModel(IEnumerable<IAreaItemViewModel> items)
        {
            foreach (IAreaItemViewModel item in items)
            {
                IFilterViewModel fvm = item as IFilterViewModel;
                if (fvm != null)
                {
                    fvm.PropertyChanged += FilterViewModel_PropertyChanged;
                    // Processing ends up reflecting only the last filter view model in the batch,
                    // not a combined state of all of them.
                    this.Processing = fvm.IsLoadingMembers;
                }
            }
        }

        /// <summary>
        ///     Detaches from PropertyChanged events on filter view models in the specified collection.
        /// </summary>
        protected virtual void DetachAreaItemViewModel(IEnumerable<IAreaItemViewModel> items)
        {
            foreach (IAreaItemViewModel item in items)
            {
                IFilterViewModel fvm = item as IFilterViewModel;
                if (fvm != null)
                {
                    fvm.PropertyChanged -= FilterViewModel_PropertyChanged;

                    // While an item is moving between areas its filter source stays registered, so
                    // its members are kept for the target area.
                    if (!IsSwitchingAreaItemLocation)
                    {
                        UnregisterFilterSource(fvm);
                    }
                }
            }
        }


        /// <summary>
        ///     Notifies for load of the measure groups on the specified cube.
        /// </summary>
        protected virtual void OnMeasureGroupsLoaded(AsyncCompletedEventArgs e)
        {
            if (dt != null)
                dt(this, e);
        }

        /// <summary>
        ///     Notifies for load of the measures on the specified cube completed.
        /// </summary>
        protected virtual void OnMeasuresLoaded(AsyncCompletedEventArgs e)
        {
            if (ds != null)
                ds(this, e);
        }

        /// <summary>
        ///     Notifies for load of the dimension on the specified hierarchy.
        /// </summary>
        protected virtual void OnDimensionsLoaded(AsyncCompletedEventArgs e)
        {
            if (du != null)
                du(this, e);
        }

        /// <summary>
        ///     Notifies for load of the schema completed.
        /// </summary>
        protected virtual void OnSchemaLoaded(LoadSchemaCompletedEventArgs e)
        {
            if (dq != null)
                dq(this, e);
        }

        /// <summary>
        /// Loads the available cubes completed.
        /// </summary>
        protected virtual void OnCubesLoaded(LoadCubesCompletedEventArgs e)
        {
            if (dr != null)
                dr(this, e);
        }

        /// <summary>
        ///     Checks the area items in the specified collection and updates the manual sorting column names.
        /// </summary>
        protected virtual void UpdateHierarchiesCollection(AreaItemsCollection hierarchiesCollection)
        {
            // noop
        }

        /// <summary>
        ///     Raises the <see cref="MetadataTreeItemAdding" /> event.
        /// </summary>
        protected virtual void OnMetadataTreeItemAdding(MetadataTreeEventArgs args)
        {
            if (this.dy != null)
                this.dy(this, args);
        }

        /// <summary>
        ///     Finds the parent member of the input member by looking into the query axis items.
        /// </summary>
        /// <param name="queryAxis"> Context, where to search.</param>
        /// <param name="requestedMember"> A member, whose parent is searched for.</param>
        /// <returns>The parent member of the input member by looking into the query axis items.</returns>
        protected IFilterMember FindParentMember(IEnumerable<IAreaItemViewModel> queryAxis, IMember requestedMember)
        {
            // check the area items
            foreach (var areaItem in queryAxis)
            {
                var filterVM = areaItem as IFilterViewModel;
                if (filterVM != null)
                {
                    // The first area item that knows the member wins; the order of the query axis
                    // decides which one.
                    var parentMember = filterVM.GetFilterMember(requestedMember);
                    if (parentMember != null)
                    {
                        return parentMember;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Raises the <see cref="MetadataTreeItemAdding"/> event.
        /// </summary>
        /// <param name="item">The metadata tree item.</param>
        /// <returns>false if the event handler cancels adding the item to the MetadataTree.</returns>
        private bool CanAddMetadataItem(HierarchicalItem item)
        {
            MetadataTreeEventArgs args = new MetadataTreeEventArgs(item);
            OnMetadataTreeItemAdding(args);
            // A handler that sets Cancel keeps the item out of the metadata tree.
            return !args.Cancel;
        }

        /// <summary>
        ///     Resolves the filter member on the context which corresponds to the specified tuple member.
        /// </summary>
        /// <param name="executionContext">Execution context denoting the context to try to find the tuple member in.</param>
        /// <param name="tupleMember">Tuple member which is searched for.</param>
        /// <returns>Returns the resolved matching filter member.</returns>
        protected virtual IFilterMember FindFilterMember(ExecutionContext executionContext, IMember tupleMember)
        {
            var areaItems = GetContextAreaItems(executionContext);
            var member = FindFilterMember(tupleMember, areaItems);
            return member;
        }


        /// <summary>
        ///     Resolves the filter member on the context which corresponds to the specified tuple member.
        /// </summary>
        /// <param name="tupleMember">A member in a tuple from the result.</param>
        /// <param name="areaItems">A collection of area items in some context - Filters, Rows, Columns.</param>
        /// <returns>Returns the resolved matching filter member.</returns>
        protected IFilterMember FindFilterMember(IMember tupleMember, IList<IAreaItemViewModel> areaItems)
        {
            // The member's position inside its tuple selects the area item at the same index, so
            // the tuple order must match the order of the area items.
            int pos = tupleMember.Tuple.Members.IndexOf(tupleMember);
            // Tuple positions past the end of the area list give null; a member not found in the
            // tuple has position -1, and the indexer then fails.
            if (pos >= areaItems.Count)
                return null;

            IFilterViewModel fvm = areaItems[pos] as IFilterViewModel;
            if (fvm == null)
                return null;

            IMember member;
            // The level depth is checked against the view model's hierarchy first, so a member
            // from a deeper or a different hierarchy gives null instead of an exception.
            if (tupleMember.LevelDepth < fvm.Hierarchy.Levels.Count && fvm.Hierarchy.Levels[tupleMember.LevelDepth].TryGetMember(tupleMember.UniqueName, out member))
            {
                IFilterMember filterMember = fvm.GetFilterMember(member);
                if (filterMember != null)
                    return filterMember;
            }

            return null;
        }

        /// <summary>
        /// Recursion stops one level above the target, so the deepest members expanded are those at
        /// depth levelDepth - 1. Example: with levelDepth 2, members at depths 0 and 1 are
        /// expanded.
        /// </summary>
        private void ExpandToLevel(IEnumerable<IFilterMember> filterMembers, int levelDepth)
        {
            foreach (IFilterMember filterMember in filterMembers)
            {
                if (filterMember.Member.LevelDepth < levelDepth)
                {
                    filterMember.IsExpanded = true;
                    if (filterMember.Member.LevelDepth < levelDepth - 1)
                    {
                        ExpandToLevel(filterMember.FilterMembers, levelDepth);
                    }
                }
            }
        }

        /// <summary>
        /// Only members at exactly levelDepth are collapsed; members above that stay expanded and
        /// are only walked through, and members below are left as they are.
        /// </summary>
        private void CollapseToLevel(IEnumerable<IFilterMember> filterMembers, int levelDepth)
        {
            foreach (IFilterMember filterMember in filterMembers)
            {
                if (filterMember.IsExpanded)
                {
                    if (levelDepth > filterMember.Member.LevelDepth)
                    {
                        CollapseToLevel(filterMember.FilterMembers, levelDepth);
                    }
                    else if (levelDepth == filterMember.Member.LevelDepth)
                    {
                        filterMember.IsExpanded = false;
                    }
                }
            }
        }

        /// <summary>
        ///     Gets the <see cref="LevelSortBehavior"/> for the specified level.
        /// </summary>
        /// <returns>
        ///     Returns the default sort behavior for the specified level.
        /// </returns>
        protected virtual LevelSortBehavior GetLevelSortBehavior(string levelUniqueName)
        {
            // An explicit default for the level wins; otherwise PreserveMembersOrder chooses
            // between server order and alphabetical order.
            var sortDescription = _levelDefaultSortDirections.FirstOrDefault(msd => msd.LevelUniqueName == levelUniqueName);
            if (sortDescription == null)
            {
                if (PreserveMembersOrder)
                    return LevelSortBehavior.System;
                else
                    return LevelSortBehavior.Alphabetical;
            }

            return sortDescription.SortBehavior;
        }

        /// <summary>
        /// Gets the level default sort direction.
        /// </summary>
        /// <param name="levelUniqueName">The name of the level.</param>
        /// <param name="hasDefaultValue">Flag to indicate whether level unique name has specified default value.</param>
        /// <returns>Returns the default sort direction.</returns>
        protected System.ComponentModel.ListSortDirection GetLevelDefaultSortDirection(string levelUniqueName, out bool hasDefaultValue)
        {
            hasDefaultValue = false;
            var sortDescription = _levelDefaultSortDirections.FirstOrDefault(msd => msd.LevelUniqueName == levelUniqueName);
            if (sortDescription != null)
            {
                hasDefaultValue = true;
                return sortDescription.SortDirection;
            }

            // Without an explicit entry, the general LevelFirstSortDirection is returned and
            // hasDefaultValue stays false.
            return this.LevelFirstSortDirection;
        }

        /// <summary>
        ///     Applies the sorting.
        /// </summary>
        private void ApplySorting()
        {
            // With no measures there is nothing to sort by, so the hierarchized result is shown
            // unsorted.
            if (this.Measures.Count == 0)
            {
                // we will not sort if there are no measures
                Result = HierarchizedResult;
                return;
            }

            // sort tuples
            var sortedResult = SortTuples();

            // re-generate the result
            Result = sortedResult;
        }

        /// <summary>
        /// Checks the header sorting members.
        /// </summary>
        /// <param name="items">The items.</param>
        private void CheckHeaderSortingMembers(IEnumerable<IAreaItemViewModel> items)
        {
            // The keys are copied to a list first because entries are removed from the dictionary
            // inside the loop.
            var hiearchyLevels = _membersSortDirections.Keys.ToList() as IList<string>;

            foreach (var levelUnqiueName in hiearchyLevels)
            {
                foreach (var item in items)
                {
                    var fvm = item as IFilterViewModel;
                    if (fvm != null)
                    {
                        foreach (var level in fvm.Hierarchy.Levels)
                        {
                            if (level.UniqueName == levelUnqiueName)
                            {
                                _membersSortDirections.Remove(levelUnqiueName);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Registers a filter view model.
        /// In the very first time, the argument filterViewModel will be used for this hierarchy; if the 
        /// hierarchy is already registered, the existing registration is kept and this method returns false.
        /// You should call the UnregisterFilterViewModel method to remove the filter view model if the filter view model can no longer be used for rendering
        /// </summary>
        /// <param name="filterViewModel"> Filter view model to be registered.</param>
        /// <param name="hierarchy"> Hierarchy which is held by the filter view model.</param>
        protected bool RegisterFilterViewModel(IFilterViewModel filterViewModel, IHierarchy hierarchy)
        {
            HierarchyInfo hi;
            // When the hierarchy is already registered, the existing registration is kept and the
            // passed view model is not stored; the assignment to the parameter has no effect
            // outside this method.
            if (_registeredHierarchies.TryGetValue(hierarchy, out hi))
            {
                filterViewModel = hi.FilterViewModel;
                return false;
            }
            hi = new HierarchyInfo();
            hi.FilterViewModel = filterViewModel;
            hi.Hierarchy = hierarchy;
            _registeredHierarchies.Add(hierarchy, hi);
            return true;
        }

        /// <summary>
        ///     Unregisters the specified filter view model.
        /// </summary>
        protected void UnregisterFilterViewModel(IHierarchy hierarchy)
        {
            // Removing a hierarchy that is not registered does nothing.
            if (_registeredHierarchies.ContainsKey(hierarchy))
            {
                _registeredHierarchies.Remove(hierarchy);
            }
        }

        /// <summary>
        ///     Gets the filter view model from the specified hierarchy.
        /// </summary>
        public IFilterViewModel GetFilterViewModelFromHierarchy(IHierarchy hierarchy)
        {
            HierarchyInfo hi;
            if (_registeredHierarchies.TryGetValue(hierarchy, out hi))
            {
                return hi.FilterViewModel;
            }
            return null;
        }

        /// <summary>
        /// Columns are searched first, then Rows, then Filters. A match in Filters leaves
        /// executionContext null, and when there is no match index stays -1 and the result is null.
        /// </summary>
        protected IFilterViewModel GetFilterViewModelFromHierarchy(IHierarchy hierarchy, out int index, out ExecutionContext? executionContext)
        {
            index = -1;
            executionContext = null;
            IFilterViewModel fvm = null;
            int i = 0;
            foreach (var item in this.Columns)
            {
                fvm = item as IFilterViewModel;
                if (fvm != null && fvm.Hierarchy == hierarchy)
                {
                    executionContext = ExecutionContext.Columns;
                    index = i;
                    return fvm;
                }
                i++;
            }

            i = 0;
            foreach (var item in this.Rows)
            {
                fvm = item as IFilterViewModel;
                if (fvm != null && fvm.Hierarchy == hierarchy)
                {
                    executionContext = ExecutionContext.Rows;
                    index = i;
                    return fvm;
                }
                i++;
            }

            i = 0;
            foreach (var item in this.Filters)
            {
                fvm = item as IFilterViewModel;
                if (fvm != null && fvm.Hierarchy == hierarchy)
                {
                    index = i;
                    return fvm;
                }
                i++;
            }

            return null;
        }
        #endregion // Protected methods
    }
}
