using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using Infragistics.Olap.Data;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Threading;
using System.Diagnostics;
using Infragistics.Olap.Data.Base;
using Infragistics.Olap.Data.DataSource;
using Infragistics.Olap.Data.SchemaObjects;
using System.Windows.Markup;
using Infragistics.Olap.Data.SchemaObjects.InternalBase;

namespace Infragistics.Olap
{
    /// <summary>
    /// Represents a class which can be bound to OLAP UI components such as XamOlapGrid, XamGridAdapter or XamOlapNavigator.
    /// </summary>
    /// <remarks>
    /// <para class="body">
    /// This class allows developers to bind their own data (business objects providing data to be displayed
    /// in a multi-dimensional format) to existing Infragistics OLAP-ready UI components such as XamOlapGrid,
    /// declaratively in XAML.
    /// </para>
    /// </remarks>
    public abstract partial class DataSourceBase : IOlapViewModel, INotifyPropertyChanged, ISortableOlapDatasource, ISupportInitialize
    {
        #region Properties

        #region Public Properties

        #region MeasureListLocation

        /// <summary>
        /// Gets or sets a MeasureListLocation enumeration value indicating whether the Measure list is to be placed
        /// on columns or rows axis.
        /// </summary>
        public MeasureListLocation MeasureListLocation
        {
            get
            {
                return this.MeasureListViewModel.MeasureListLocation;
            }
            set
            {
                if (value != this.MeasureListLocation)
                {
                    // The flag stays set while the measure list moves between the row and column
                    // collections, so handlers of those collection changes can tell a move apart
                    // from an add or remove.
                    IsSwitchingAreaItemLocation = true;
                    this.MeasureListViewModel.MeasureListLocation = value;

                    if (this.MeasureListLocation == MeasureListLocation.Rows)
                    {
                        if (Columns.Where(item => item is IMeasureListViewModel).FirstOrDefault()
                            != null)
                        {
                            MeasureListViewModel m_rowsListViewModel =
                            Columns.Where(item => item is IMeasureListViewModel).Cast<MeasureListViewModel>()
                            .FirstOrDefault();

                            // The desired index is clamped to the target count, so an index past
                            // the end appends; for example, index 3 into 2 rows inserts at 2.
                            int index = (MeasureListIndex >= 0 && MeasureListIndex < Rows.Count) ? MeasureListIndex : Rows.Count;
                            
                            Columns.Remove(m_rowsListViewModel);
                            Rows.Insert(index, m_rowsListViewModel);
                        }
                    }
                    else
                    {
                        if (Rows.Where(item => item is IMeasureListViewModel).FirstOrDefault()
                            != null)
                        {
                            IMeasureListViewModel m_columnsListViewModel =
                            Rows.Where(item => item is IMeasureListViewModel).Cast<IMeasureListViewModel>()
                            .FirstOrDefault();

                            int index = (MeasureListIndex >= 0 && MeasureListIndex < Columns.Count) ? MeasureListIndex : Columns.Count;

                            Rows.Remove(m_columnsListViewModel);
                            Columns.Insert(index, m_columnsListViewModel);
                        }
                    }
                    IsSwitchingAreaItemLocation = false;
                }
            }
        }

        #endregion // MeasureListLocation

        #region IsSwitchingAreaItemLocation
        /// <summary>
        /// Gets a value indicating whether the location of on area item (Column, Row or a Filter) is being switched.
        /// </summary>
        /// <remarks>
        /// <para class="body"> This flag is used internally when user switches location (Column, Filter or Row) 
        /// of an Area item.</para>
        /// </remarks>
        public bool IsSwitchingAreaItemLocation
        {
            get;
            set;
        }
        #endregion//IsSwitchingAreaItemLocation

        #region Result

        /// <summary>
        /// Gets the latest IResult instance.
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="Result">on change event</see>
        /// </remarks>
        public IResult Result
        {
            get;
            protected set;
        }
        #endregion//Result

        #region Processing
        /// <summary>
        /// Gets a value indicating whether the query processing is currently executing.
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="Processing">on change event (can be used to show a busy indicator in the view)</see>
        /// </remarks>
        public bool Processing
        {
            get { return _processing; }
            protected set
            {
                if (_processing != value)
                {
                    _processing = value;
                    IsBusy = _processing;
                    this.OnPropertyChanged("Processing");
                    this.OnPropertyChanged("IsBusy");
                }
            }
        }
        #endregion//Processing

        #region IsBusy
        /// <summary>
        /// Gets a value indicating whether the query processing is currently executing.
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="Processing">on change event (can be used to show a busy indicator in the view)</see>
        /// </remarks>
        public bool IsBusy
        {
            get;
            private set;
        }
        #endregion//IsBusy

        #region MeasureListViewModel
        /// <summary>
        /// Gets MeasureListViewModel instance, which represents all measures defined in the Cube.
        /// </summary>
        public IMeasureListViewModel MeasureListViewModel
        {
            get;
            private set;
        }
        #endregion//MeasureListViewModel

        #region ConnectionSettings
        /// <summary>
        /// Gets or sets the object containing connection information which can be used by the object 
        /// to create an IDataProvider instance via IoC container.
        /// </summary>
        public IConnectionSettings ConnectionSettings
        {
            get
            {
                if (DataProvider == null)
                    return null;
                else
                    return DataProvider.ConnectionSettings;
            }
            set
            {
                DataProvider = OlapContainer<IDataProvider>.Instance.Resolve(value);
            }
        }
        #endregion//ConnectionSettings

        #region ParentInFrontForColumns

        /// <summary>
        /// Gets or sets a boolean value determining whether the parent differ from the actual measure in front of the column summary.
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="ParentInFrontForColumns">on change event</see> once the value has changed from the previous value.
        /// </remarks>
        public virtual bool ParentInFrontForColumns
        {
            get
            {
                return _parentInFrontForColumns;
            }
            set
            {
                if (_parentInFrontForColumns != value)
                {
                    _parentInFrontForColumns = value;
                    OnPropertyChanged("ParentInFrontForColumns");
                    if (RawResult != null)
                    {
                        // The result is rebuilt from RawResult with no new data request, and the
                        // event passes the same Result as both new and old value.
                        HierarchizedResult = HierarchizeResult(RawResult, GetDataSourceState());
                        SortResult();

                        DataSourceBase.DataSourceState state = GetDataSourceState();
                        ResultChangedEventArgs args = new ResultChangedEventArgs(
                            this.Result, state, null, false, this.Result);

                        OnResultChanged(args);
                    }
                }
            }
        }

        #endregion//ParentInFrontForColumns

        #region ParentInFrontForRows

        /// <summary>
        /// Gets or sets a boolean value determining whether the parent differ from the actual measure in front of the row summary.
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="ParentInFrontForRows">on change event</see> once the value has changed from the previous value.
        /// </remarks>
        public virtual bool ParentInFrontForRows
        {
            get
            {
                return _parentInFrontForRows;
            }
            set
            {
                if (_parentInFrontForRows != value)
                {
                    _parentInFrontForRows = value;
                    OnPropertyChanged("ParentInFrontForRows");
                    if (RawResult != null)
                    {
                        HierarchizedResult = HierarchizeResult(RawResult, GetDataSourceState());
                        SortResult();

                        DataSourceBase.DataSourceState state = GetDataSourceState();
                        ResultChangedEventArgs args = new ResultChangedEventArgs(
                            this.Result, state, null, false, this.Result);

                        OnResultChanged(args);
                    }
                }
            }
        }

        #endregion//ParentInFrontForRows

        #region DeferredLayoutUpdate

        /// <summary>
        /// Gets or sets a boolean value determining 
        /// whether the changes in the column/row axis layout causing the refresh of the Grid will be deferred.
        /// </summary>
        public bool DeferredLayoutUpdate
        {
            get
            {
                return _deferredLayoutUpdate;
            }
            set
            {
                if (_deferredLayoutUpdate != value)
                {
                    _deferredLayoutUpdate = value;
                    OnPropertyChanged("DeferredLayoutUpdate");

                    // when the changes were deferred and now we continue, let's see the observer works for a while
                    if (!_deferredLayoutUpdate)
                    {
                        // When deferral ends, a waiting current work is continued; with none, a
                        // fresh refresh is requested so the deferred changes show up.
                        if (GetCurrentWork() == null)
                            RefreshGrid();
                        else
                            this.QueryContinueCurrentWork();
                    }
                }
            }
        }

        #endregion//DeferredLayoutUpdate

        #region SortDescriptors

        /// <summary>
        /// Gets an extended sort description collection containing the currently applied sorting rules.
        /// </summary>
        public SortDescriptionCollection SortDescriptors
        {
            get 
            {
                if (_sortDescriptors == null)
                    _sortDescriptors = new SortDescriptionCollection();
                return _sortDescriptors; 
            }
        }

        #endregion // SortDescriptors

        #region IsInitializing

        /// <summary>
        /// Gets a boolean value determining whether the object is initializing.
        /// </summary>
        public bool IsInitializing { get; protected set; }

        #endregion//IsInitializing

        #region IsFlatData
        /// <summary>
        /// Gets a value indicating whether the data is flat.
        /// </summary>
        public bool IsFlatData
        {
            get;
            protected set;
        }
        #endregion //IsFlatData

        #region IsWorkerBusy
        /// <summary>
        /// Gets a boolean value determining whether the worker is busy.
        /// </summary>
        protected virtual bool IsWorkerBusy
        {
            get { return _currentWorker != null && _currentWorker.IsBusy; }
        }
        #endregion IsWorkerBusy

        #region DesiredMeasureListIndex

        /// <summary>
        /// Gets or sets a integer number indicating index of measure list in row or column collection.
        /// </summary>
        protected int DesiredMeasureListIndex
        {
            get;
            set;
        }

        #endregion // DesiredMeasureListIndex

        /// <summary>
        /// Gets a InternalBase list of ICube objects representing all Cubes available in the data 
        /// source underlying the Infragistics OLAP ready UI components.
        /// </summary>
        protected IList<ICube> CubesList
        {
            get { return _cubesList ?? (_cubesList = new List<ICube>()); }        
        }

        #region HasInitializationData
        /// <summary>
        /// Gets a boolean value determining whether the object contains data required to initialize the IDataprovider object.
        /// </summary>
        /// <remarks>The value equals to false for all unspecialized instances of DataSourceBase class.</remarks>
        protected bool HasInitializationData
        {
            get;
            set;
        }
        #endregion//HasInitializationData

        #region DataProvider
        /// <summary>
        /// Gets or sets an instance of an object used to retrieve the Cube data from an underlying data store.
        /// </summary>
        /// <remarks>
        /// <para class="body">Raises the <see cref="DataProvider">on change event</see> if the value has changed, 
        /// passing the OLD value as its argument.</para>
        /// </remarks>
        protected IDataProvider DataProvider
        {
            get
            {
                return _dataProvider;
            }
            set
            {
                if (_dataProvider != value)
                {
                    // Clearing the provider sets SkipRefreshGrid, so works wait instead of
                    // querying a missing provider; any other value clears it.
                    this.SkipRefreshGrid = value == null;

                    this.OnDataProviderChanging();
                    _dataProvider = value;

                    // A new provider makes the schema stale; LoadSchemaAsync reloads it only while
                    // this flag is set.
                    this.IsSchemaDirty = true;

                    this.OnDataProviderChanged();
                }                
            }
        }
        #endregion//DataProvider

        #region IsSchemaDirty

        /// <summary>
        /// Gets or sets a boolean value determining whether the schema is not up to date and needs
        /// to be synchronized with the latest data if and when the IDataProvider instance is available.
        /// </summary>
        protected bool IsSchemaDirty
        {
            get;
            set;
        }
        #endregion//IsSchemaDirty

        #region RawResult

        /// <summary>
        /// Returned by the IDataProvider instance in an asynchronous operation containing the data returned 
        /// by the underlying data source.
        /// </summary>
        protected IResult RawResult
        {
            get;
            set;
        }

        #endregion // RawResult

        #region HierarchizedResult

        /// <summary>
        /// Contains all data provided by the underlying provider, including all members not visible in the grid.
        /// </summary>
        protected IResult HierarchizedResult
        {
            get;
            set;
        }

        #endregion // HierarchizedResult

        #region FullResult

        /// <summary>
        /// Contains all data provided by the underlying provider, hierarchized and sorted.
        /// </summary>
        protected IResult FullResult
        {
            get;
            set;
        }

        #endregion // FullResult

        #region SkipRefreshGrid

        /// <summary>
        /// A value indicating whether the refresh of the grid should be skipped
        /// after the next change of the <see cref="DataProvider"/> property.
        /// </summary>
        protected bool SkipRefreshGrid
        {
            get;
            set;
        }

        #endregion//SkipRefreshGrid

        #region AreaFieldSettings

        /// <summary>
        /// Gets or sets an instance of the object used to determine field text dplay settings for Column/Row/Filter AreaItems
        /// of the linked UI components (such as XamOlapGrid).
        /// </summary>
        public AreaFieldSettings AreaFieldSettings
        {
            get
            {
                if (_areaFieldSettings == null)
                {
                    _areaFieldSettings = new AreaFieldSettings();
                    _areaFieldSettings.OlapViewModel = this;
                }
                return _areaFieldSettings;
            }
            set
            {
                if (value != _areaFieldSettings)
                {
                    if (_areaFieldSettings != null)
                        _areaFieldSettings.OlapViewModel = null;

                    _areaFieldSettings = value;

                    if (_areaFieldSettings != null)
                        _areaFieldSettings.OlapViewModel = this;

                    this.OnPropertyChanged("AreaFieldSettings");
                }
            }
        }

        #endregion // AreaFieldSettings

        #region PreserveMembersOrder
        /// <summary>
        /// Gets a value of flag determining whether the order of the displayed members will 
        /// be preserved when macthing MeasureListViewModel with column and row axes.
        /// </summary>
        public bool PreserveMembersOrder
        {
            get;
            set;
        }
        #endregion//PreserveMembersOrder

        #region LevelDefaultSortDirections

        /// <summary>
        /// Gets a list of LevelSortDirection objects determining default sort direction for each level.
        /// </summary>
        public List<LevelSortDirection> LevelDefaultSortDirections
        {
            get { return _levelDefaultSortDirections; }
        }

        #endregion //LevelDefaultSortDirections

        #region LevelFirstSortDirection

        /// <summary>
        /// Gets a value indicating direction of sorting of the first level.
        /// </summary>
        public ListSortDirection LevelFirstSortDirection
        {
            get;
            set;
        }

        #endregion // LevelFirstSortDirection

        #endregion//Public Properties

        #endregion//Properties

        #region Methods

        #region Public Methods

        #region GenerateInitialCube
        /// <summary>
        /// Returns an object that represents the cube.
        /// </summary>
        /// <param name="cubeName">A string type representing the cube as an object.</param>
        /// <returns>Returns an ICube object representing the cube.</returns>
        public static ICube GenerateInitialCube(string cubeName)
        {
            StringToCubeConverter converter = new StringToCubeConverter();
            if (converter.CanConvertFrom(null, typeof(string)))
            {
                return (ICube)converter.ConvertFrom(null,
                CultureInfo.CurrentCulture, cubeName);
            }
            return null;
        }
        #endregion //GenerateInitialCube

        #region GenerateInitialMeasureGroup

        /// <summary>
        /// Returns an object that represents the measure group.
        /// </summary>
        /// <param name="measureName">A string type representing the measure group as an object.</param>
        /// <returns>Returns an IMeasureGroup object representing the measure group.</returns>
        public static IMeasureGroup GenerateInitialMeasureGroup(string measureName)
        {
            StringToMeasureGroupConverter converter = new StringToMeasureGroupConverter();
            if (converter.CanConvertFrom(null, typeof(string)))
            {
                return (IMeasureGroup)converter.ConvertFrom(null,
                CultureInfo.CurrentCulture, measureName);
            }
            return null;
        }
        #endregion //GenerateInitialMeasureGroup

        #region GenerateInitialItems
        /// <summary>
        /// Returns an object that represents the area item collection.
        /// </summary>
        /// <param name="itemsString">A string type representing the area item collection as an object.</param>
        /// <returns>Returns an IaArea item collection.</returns>
        public static AreaItemsCollection GenerateInitialItems(string itemsString)
        {
            StringToAreaMemberCollectionConverter converter = new StringToAreaMemberCollectionConverter();
            if (converter.CanConvertFrom(null, typeof(string)))
            {
                return (AreaItemsCollection)converter.ConvertFrom(null,
                CultureInfo.CurrentCulture, itemsString);
            }
            return null;
        }
        #endregion //GenerateInitialItems

        #region ResetMetadataTree

        /// <summary>
        /// Sets all the metadata object in the object hierarchy to <c>null</c>. 
        /// </summary>
        /// <remarks>
        /// <para class="body">This method forces the engine to update the metadata ready for browsing. This method should be called when all elements of the area item collection are removed.</para>
        /// </remarks>
        /// <seealso cref="AreaItemsCollection"/>
        /// <seealso cref="AreaItemsCollection.Clear()"/>
        public void ResetMetadataTree()
        {
            this.CreateMetadataTree();
        }

        #endregion //ResetMetadataTree

        #endregion//Public Methods

        #region Protected Methods

        #region Work queue managing logic

        /// <summary>
        /// Gets current work member.
        /// </summary>
        /// <returns></returns>
        protected Work GetCurrentWork()
        {
            return _currentWork;
        }

        /// <summary>
        /// Extracts next work from the work queue and removes it from the queue.
        /// </summary>
        /// <returns></returns>
        protected virtual Work QueryNextWork()
        {
            if (this.HasPendingWork())
            {
                Work work = _workQueue[0];
                _workQueue.RemoveAt(0);
                return work;
            }
            return null;
        }

        /// <summary>
        /// Prepare appropriate something for the work passed as the parameter and starts the work
        /// from its state.
        /// </summary>
        /// <param name="work">The work to be started.</param>
        /// <returns>True if and only if the execution of the grid should be continued.</returns>
        /// <remarks>
        /// <para class="body">
        /// Typical reaction of the Data Source to the change is updating the data displayed in the grid 
        /// (either asynchronously or synchronously). Also this class is the only one who is allowed to 
        /// call <see cref="OnRefreshGrid"/> method.
        /// The deferred works are continued by controlling observer calling the method 
        /// <see cref="QueryContinueCurrentWork"/>. There are two type of observers: Data Source based 
        /// on the asynchronous method DataProviderLoadDataCompleted and UI
        /// observer which watch for the impulses to consider the work done.
        /// </para>
        /// 
        /// <para class="body">
        /// The decisions about what to do with the work are paragon: value identifying the work with
        /// the switch statement.
        /// </para>
        /// 
        /// <para class="body">
        /// Custom works can be implemented here. This overridable method is called for all the works
        /// when then work is started. Note that the method can be called more times for a particular work
        /// because of the deferring. Implementation of <see cref="OnPrepareWork"/> should correctly handle this.
        /// For new works implement those methods also: <see cref="UnknownWorkStartAction"/>, 
        /// <see cref="UnknownWorkFinishAction"/>.
        /// </para>
        /// 
        /// <para class="body">
        /// See also the method <see cref="CanAddWorkToQueue(Work)"/>.
        /// </para>
        /// </remarks>
        protected virtual bool StartWork(Work work)
        {
            // While SkipRefreshGrid is set no work runs; the work is marked start-waiting so
            // QueryContinueCurrentWork can start it later.
            if (this.SkipRefreshGrid)
            {
                work.IsStartWaiting = true;
                return false;
            }

            // Dispatch on the work identity; identities that are not built in go to
            // UnknownWorkStartAction, which a derived class can override.
            switch (work.Identity)
            {
                case AxisChangedWorkId:
                    return this.AxisChangedWorkStartAction(work);
                case SwitchMemberWorkId:
                    return this.SwitchMemberWorkStartAction(work);
                case RefreshGridWorkId:
                    return this.RefreshGridWorkStartAction(work);
                default:
                    return this.UnknownWorkStartAction(work);
            }
        }

        /// <summary>
        /// Checks the data source conditions preventing correct raising ResultChangeEvent.
        /// </summary>
        /// <returns></returns>
        /// <remarks>
        /// This method can be overridden in order to check additional conditions.
        /// </remarks>
        protected virtual bool CanRaiseResultChanged()
        {
            if (Cube == null)
                return false;

            if (HasPendingWork())
            {
                // While an axis change is still queued, the event is held back so listeners don't
                // get a result about to be replaced.
                Work nextPivotWork = _workQueue.FirstOrDefault(w => w.Identity == AxisChangedWorkId);
                return nextPivotWork == null;
            }
            return true;
        }

        /// <summary>
        /// After a work has finished its job, calling this method starts the next work still waiting in the work queue.
        /// </summary>
        /// <param name="workToFinish">The already completed work.</param>
        /// <remarks>
        /// The next work in the work queue can be another work for the same purpose or completely different work.
        /// </remarks>
        protected virtual bool FinishWork(Work workToFinish)
        {
            if (workToFinish == null)
                return false;

            lock (_workLocker)
            {
                switch (workToFinish.Identity)
                {
                    case AxisChangedWorkId:
                        AxisChangedWorkFinishAction(workToFinish);
                        break;
                    case SwitchMemberWorkId:
                        SwitchMemberWorkFinishAction(workToFinish);
                        break;
                    case RefreshGridWorkId:
                        RefreshGridWorkFinishAction(workToFinish);
                        break;
                    default:
                        UnknownWorkFinishAction(workToFinish);
                        break;
                }

                // The queue only moves on when the finished work is the current one; finishing any
                // other work runs its finish action and nothing else.
                if (_currentWork == workToFinish)
                {
                    // The next work starts while the lock is still held, so nothing can enqueue
                    // between removing it from the queue and starting it.
                    _currentWork = this.QueryNextWork();
                    if (_currentWork != null)
                        return StartWork(_currentWork);
                }
            }
            return false;
        }

        /// <summary>
        /// Checks whether the work passed as the parameter is the current work.
        /// </summary>
        /// <param name="identity">The identity of the searched work.</param>
        /// <returns>Whether the work passed as the parameter is the current work.</returns>
        protected bool IsCurrentWorkOf(string identity)
        {
            bool result;
            lock (_workLocker)
            {
                // The caller must be sure a current work exists; a null current work is not
                // handled here.
                result = _currentWork.Identity == identity;
            }
            return result;
        }

        /// <summary>
        /// Removes the work from the work queue.
        /// </summary>
        /// <param name="work">The work to remove.</param>
        /// <returns>Whether the work has been removed.</returns>
        protected bool RemoveWork(Work work)
        {
            bool result;
            lock (_workLocker)
            {
                result = _workQueue.Remove(work);
            }
            return result;
        }

        /// <summary>
        /// The first step in the handling up of a work, do additional logic needed for the work here.
        /// </summary>
        /// <param name="work">The work processed.</param>
        protected virtual void OnPrepareWork(Work work)
        {
            switch (work.Identity)
            {
                case RefreshGridWorkId:
                    lock (_workLocker)
                    {
                        // A refresh drops every queued work except axis-change and switch-member
                        // works, because the refresh rebuilds the data they would otherwise
                        // rebuild again.
                        List<Work> backupList = this._workQueue.Where(w => w.Identity == AxisChangedWorkId || w.Identity == SwitchMemberWorkId).ToList();
                        this._workQueue.Clear();
                        foreach (Work pendingWork in backupList)
                            this._workQueue.Add(pendingWork);

                        // A current work that never started is finished now so the refresh can
                        // follow it, except for an axis change waiting on SkipRefreshGrid, which
                        // has to keep its place.
                        if (this._currentWork != null && !_currentWork.IsStarted)
                        {
                            if (this._currentWork.Identity == AxisChangedWorkId && this._currentWork.IsStartWaiting)
                                break;

                            this.FinishWork(this._currentWork);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Queries the current work whether it is waiting for completion of the previous work 
        /// and if so re-calls it from the state its halted.
        /// </summary>
        /// <returns>Whether the work has been continued.</returns>
        protected bool QueryContinueCurrentWork()
        {
            Work work = this.GetCurrentWork();
            if (work != null)
            {
                // Only a work that is waiting or deferred and not yet started is restarted, so a
                // running work is never started twice.
                if (work.IsStartWaiting || work.IsDeferred)
                {
                    if (!work.IsStarted)
                        return this.StartWork(work);
                }
            }
            return false;
        }

        /// <summary>
        /// For debugging purpose only returns the content of the work queue.
        /// </summary>
        /// <returns>Cloned content of the work queue.</returns>
        protected Queue<Work> GetWorksQueue()
        {
            // The queue is copied, so callers can read it without touching the live queue.
            return new Queue<Work>(_workQueue);
        }

        /// <summary>
        /// Determines whether the work can be added to the work queue.
        /// </summary>
        /// <param name="work">The work processed.</param>
        /// <returns>Boolean value determining whether the work can be added to the work queue.</returns>
        protected virtual bool CanAddWorkToQueue(Work work)
        {
            Work current = GetCurrentWork();
            Work pendingWork = null;

            switch (work.Identity)
            {
                case AxisChangedWorkId:
                    // Axis changes are merged: a new one is refused while the current axis change
                    // is still waiting or deferred, or while another one is queued.
                    if (current.Identity == AxisChangedWorkId)
                    {
                        if (current.IsStartWaiting || current.IsDeferred)
                            return false;
                    }

                    pendingWork = _workQueue.FirstOrDefault(w => w.Identity == AxisChangedWorkId);
                    return pendingWork == null;
                case RefreshGridWorkId:
                    // A refresh is not queued behind another refresh, axis change or switch
                    // member, because each of those already rebuilds the grid.
                    if (_workQueue.Count > 0)
                    {
                        Work last = _workQueue.Last();
                        if (last.Identity == RefreshGridWorkId ||
                            last.Identity == AxisChangedWorkId ||
                            last.Identity == SwitchMemberWorkId)
                            return false;
                    }
                    return true;
                case SwitchMemberWorkId:
                    // Switch-member works are always queued unless layout updates are deferred;
                    // while deferred, they are dropped whenever an axis change is current or
                    // queued.
                    if (!DeferredLayoutUpdate)
                        return true;
                    if (current.Identity == AxisChangedWorkId)
                        return false;

                    pendingWork = _workQueue.FirstOrDefault(w => w.Identity == AxisChangedWorkId);
                    return pendingWork == null;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Checks whether the work can substitute the current work.
        /// </summary>
        /// <param name="work">The work processed.</param>
        /// <returns>Boolean value determining whether the work can substitute the current work.</returns>
        protected virtual bool CanContinueCurrentWork(Work work)
        {
            Work current = this.GetCurrentWork();
            // Only an axis change arriving while another axis change is current is absorbed by
            // continuing the current one, not by queueing a second.
            if (work.Identity == AxisChangedWorkId && current.Identity == AxisChangedWorkId)
                return true;
            return false;
        }

        /// <summary>
        /// Starts the work immediately if no work is pending. Otherwise checks
        /// possible conditions to replace the current work. If needed the work will be queued.
        /// </summary>
        /// <param name="work">The work processed.</param>
        protected void EnqueueWork(Work work)
        {
            // Works are dropped until a cube is set; CanRaiseResultChanged uses the same test.
            if (this.Cube == null)
                return;

            lock (_workLocker)
            {
                // Preparation runs before the queue checks so that a refresh can prune the queue
                // before it is queued or started itself.
                OnPrepareWork(work);

                if (_currentWork == null)
                {
                    _currentWork = work;
                    StartWork(_currentWork);
                }
                else
                {
                    if (CanAddWorkToQueue(work))
                        _workQueue.Add(work);
                    else if (CanContinueCurrentWork(work))
                        this.QueryContinueCurrentWork();
                }
            }
        }

        protected bool HasPendingWork()
        {
            bool result;
            lock (_workLocker)
            {
                result = _workQueue.Count > 0;
            }
            return result;
        }

        /// <summary>
        /// Inherit this if you have some other works.
        /// </summary>
        /// <param name="work"></param>
        /// <returns></returns>
        protected virtual bool UnknownWorkStartAction(Work work)
        {
            return false;
        }

        /// <summary>
        /// Inherit this if you have some other works.
        /// </summary>
        /// <param name="work"></param>
        protected virtual void UnknownWorkFinishAction(Work work)
        {
        }

        #endregion

        #region Work: Refresh Grid

        /// <summary>
        /// Implements the action used to start the <see cref="RefreshGrid"/> work.
        /// </summary>
        /// <remarks>
        /// This method is rather internal.
        /// </remarks>
        /// <param name="work">The work processed.</param>
        /// <returns>Not important in these works.</returns>
        protected virtual bool RefreshGridWorkStartAction(Work work)
        {
            OnRefreshGrid();
            return true;
        }

        /// <summary>
        /// Implements the action after the completition of the <see cref="RefreshGrid"/> work.
        /// </summary>
        /// <remarks>
        /// This method is rather internal.
        /// </remarks>
        /// <param name="work">The work processed.</param>
        protected virtual void RefreshGridWorkFinishAction(Work work)
        {
        }

        #endregion // Work: Refresh Grid

        #region Work: Axis Layout Changed

        /// <summary>
        /// Implements the action used to start the <see cref="PivotGrid"/> work.
        /// </summary>
        /// <remarks>
        /// <para class="body">This method is rather internal.</para>
        /// </remarks>
        /// <param name="work">The work processed.</param>
        /// <returns>True.</returns>
        protected virtual bool AxisChangedWorkStartAction(Work work)
        {
            // The start-waiting flag is cleared on every call because this method can run again
            // for the same work after it was deferred.
            work.IsStartWaiting = false;
            // While layout updates are deferred the work is only marked deferred; setting
            // DeferredLayoutUpdate back to false continues it.
            if (DeferredLayoutUpdate)
            {
                work.IsDeferred = true;
                return false;
            }

            // A filter change waits while filters are still loading, since _notLoadedFilters above
            // zero means the filter members are not complete.
            if ((string)work.UserData == "Filters" && _notLoadedFilters > 0)
            {
                work.IsDeferred = true;
                return false;
            }

            // Only after both gates pass is the work flagged started, which stops
            // QueryContinueCurrentWork from starting it a second time.
            work.IsDeferred = false;
            work.IsStarted = true;

            OnRefreshGrid();            
            return true;
        }

        /// <summary>
        /// Implements the action after the completition of the <see cref="PivotGrid"/> work.
        /// </summary>
        /// <remarks>
        /// This method is rather internal.
        /// </remarks>
        /// <param name="work">The work processed.</param>
        protected virtual void AxisChangedWorkFinishAction(Work work)
        {
        }

        #endregion // Work: Axis Layout Changed

        #region Work: Switch Axis Member

        /// <summary>
        /// Implements the action used to start the <see cref="SwitchAxisMember"/> work.
        /// </summary>
        /// <remarks>
        /// This method is rather internal.
        /// </remarks>
        /// <param name="work">The work processed.</param>
        /// <returns>True.</returns>
        protected virtual bool SwitchMemberWorkStartAction(Work work)
        {
            // Wait for the request to have the proper switch action
            if (work.IsStartWaiting)
                return false;

            object[] parms = (object[])work.UserData;
            SwitchAxisMemberResult switchResult = (SwitchAxisMemberResult)parms[1];

            // A member found on neither axis has no switch result; the work ends so the queue moves on.
            if (switchResult == null)
                return FinishWork(work);

            // A Cache action waits for its data; the work is marked start-waiting so a later
            // QueryContinueCurrentWork can restart it.
            if (switchResult.SwitchAction == SwitchAxisMemberAction.Cache)
            {
                work.IsStartWaiting = true;
                return false;
            }
            
            IFilterMember member = switchResult.SwitchAxisFilterMember;
            if (member == null)
                return false;

            // Change the expand state of the member
            member.IsExpanded = switchResult.SwitchAction == SwitchAxisMemberAction.Expand;

            IMember tupleMember = switchResult.TupleMember;
            IList<ITuple> visibleTuples;
            IResultAxis fullAxis;
            IResultAxis rawAxis;
            IList<IAreaItemViewModel> axisItems;

            // The axis area items are captured before RawResult is rebuilt below and are reapplied
            // to the new raw axes afterwards, because CreateVisibleResult produces new axes.
            var rowAxisItems = ((ResultAxis)RawResult.RowAxis).AxisAreaItems;
            var columnAxisItems = ((ResultAxis)RawResult.ColumnAxis).AxisAreaItems;

            // Complete the RawResult member structure with the full Result member structure
            if (switchResult.ExecutionContext == ExecutionContext.Rows)
            {
                fullAxis = FullResult.RowAxis;
                visibleTuples = _visibleRowsTuples;
                rawAxis = RawResult.RowAxis;                
                axisItems = rowAxisItems;
            }
            else // Columns
            {
                fullAxis = FullResult.ColumnAxis;
                visibleTuples = _visibleColumnsTuples;
                rawAxis = RawResult.ColumnAxis;                        
                axisItems = columnAxisItems;
            }

            switch (switchResult.SwitchAction)
            {
                // Add the missing tuples
                case SwitchAxisMemberAction.CacheAndExpand:
                case SwitchAxisMemberAction.Expand:
                    // Get the indexes of the child tuples of the member
                    IEnumerable<int> childTupleIndexes = fullAxis.TupleResolver.GetMemberChildTuplesIndexes(axisItems, tupleMember, ListSortDirection.Ascending);
                    var indexesList = childTupleIndexes.ToList();

                    for (int i = 0; i < indexesList.Count; i++)
                    {
                        int childTupleIndex = indexesList[i];
                        var tupleInFullResult = fullAxis.Tuples[childTupleIndex];

                        // When the child index lies past the end of the visible list the tuple is
                        // appended, otherwise it is inserted at the full-result index, so the
                        // visible list is assumed to keep the full axis order up to that point.
                        if (visibleTuples.Count < childTupleIndex)
                            visibleTuples.Add(tupleInFullResult);
                        else
                            visibleTuples.Insert(childTupleIndex, tupleInFullResult);
                    }
                    break;

                // Remove the not anymore visible tuples
                case SwitchAxisMemberAction.Collapse:
                    // Get the indexes of the child tuples of the member
                    var childTupleIndexesToRemove = rawAxis.TupleResolver.GetMemberChildTuplesIndexes(axisItems, tupleMember, ListSortDirection.Descending);

                    foreach (var childIndex in childTupleIndexesToRemove)
                    {
                        visibleTuples.RemoveAt(childIndex);
                    }                    
                    break;
            }

            // Build the RawResult to pass hierarchical structure with not expanded nodes hidden
            RawResult = CreateVisibleResult(FullResult);
            HierarchizedResult = HierarchizeResult(RawResult, GetDataSourceState(work));

            SortResult();

            ((ResultAxis)Result.RowAxis).SetMembersTuple();
            ((ResultAxis)Result.ColumnAxis).SetMembersTuple();

            if (rowAxisItems != null)
                ((ResultAxis)RawResult.RowAxis).SetAxisAreaItems(rowAxisItems);

            if (columnAxisItems != null)
                ((ResultAxis)RawResult.ColumnAxis).SetAxisAreaItems(columnAxisItems);


            DataSourceState state = GetDataSourceState(work);
            ResultChangedEventArgs args = new ResultChangedEventArgs(
                this.Result, state, null, false, this.Result);

            OnResultChanged(args);
            // The switch work finishes itself here, which moves the queue on to the next work; the
            // early returns above leave it as the current work until it is continued.
            return FinishWork(work);                
        }

        /// <summary>
        /// Implements the action after the completition of the <see cref="SwitchAxisMember"/> work.
        /// </summary>
        /// <remarks>
        /// This method is rather internal.
        /// </remarks>
        /// <param name="work">The work processed.</param>
        protected virtual void SwitchMemberWorkFinishAction(Work work)
        {
        }

        #endregion //Work: Switch Axis Member

        #endregion//Protected Methods 

        #region Public Methods

        #region RefreshGrid

        /// <summary>
        /// Queries the update of contents for the binded UI components.
        /// </summary>
        /// <remarks>
        /// <para class="body">This method is internal.</para>
        /// </remarks>
        public void RefreshGrid()
        {
            DataSourceBase.Work work = new Work(RefreshGridWorkId);
            EnqueueWork(work);
        }

        /// <summary>
        /// Updates the OLAP UI components to reflect the grid content synchronously.
        /// </summary>
        protected virtual void OnRefreshGrid()
        {
            BuildDataAsync();
        }

        #endregion //RefreshGrid

        #region SwitchAxisMember

        /// <summary>
        /// Switches expansion status of a single axis member asynchronously.
        /// </summary>
        /// <param name="axisMember">Axis member</param>
        /// <remarks>
        /// <para class="body"> This method is used to asynchronouly expand or collapse 
        /// hierarchical axis members.</para>
        /// </remarks>
        public virtual SwitchAxisMemberResult SwitchAxisMember(IMember axisMember)
        {
            SwitchAxisMemberResult switchResult = SwitchAxisMemberImpl(axisMember);

            DataSourceBase.Work work = new Work(SwitchMemberWorkId);
            work.UserData = new object[] { axisMember, switchResult };
            EnqueueWork(work);

            return switchResult;
        }

        private IMember GetCorrectTupleMember(IMember tupleMember, IResultAxis resultAxis)
        {
            // Depth is the member's position in its tuple; for members after it, the lookup climbs
            // to their level-0 ancestor, giving the first tuple in the full axis that has this
            // member at that depth.
            int depth = tupleMember.Tuple.Members.IndexOf(tupleMember);
            if (depth + 1 < tupleMember.Tuple.Members.Count)
            {
                var tupleIndexInfo = resultAxis.TupleResolver.RootTupleIndexInfo;
                TupleIndexInfo memberIndexes;
                for (int i = 0; i < tupleMember.Tuple.Members.Count; i++)
                {                    
                    IMember member = tupleMember.Tuple.Members[i];
                    memberIndexes = (TupleIndexInfo)tupleIndexInfo[member.UniqueName];
                    if (i > depth)
                    {
                        while (memberIndexes.MemberLevelDepth > 0)
                        {
                            memberIndexes = (TupleIndexInfo)tupleIndexInfo[memberIndexes.ParentKey];
                        }
                    }
                    tupleIndexInfo = memberIndexes;
                }
                ITuple destinationTuple = resultAxis.Tuples[tupleIndexInfo.PositionIndex];
                return destinationTuple.Members[depth];
            }
            return tupleMember;
        }

        private SwitchAxisMemberResult SwitchAxisMemberImpl(IMember axisMember)
        {
            ExecutionContext executionContext = ExecutionContext.Rows;
            
            var tupleResolver = this.FullResult.RowAxis.TupleResolver;
            // Rows are tried first; a null expand state means the member is not on that axis, and
            // null on both axes gives a null result.
            var expandedState = tupleResolver.IsMemberExpanded(axisMember);

            // If the member isn't found in the rows axis, try in columns axis.
            if (!expandedState.HasValue)
            {
                executionContext = ExecutionContext.Columns;

                tupleResolver = this.FullResult.ColumnAxis.TupleResolver;
                expandedState = tupleResolver.IsMemberExpanded(axisMember);
            }

            // Couldn't find the clicked member and also weren't able to find the expand state,
            // probabily means that we're dealing with a bad member.
            if (!expandedState.HasValue)
                return null;

            var actualExpandedState = false;
            SwitchAxisMemberAction switchAction;

            if (expandedState.HasValue && expandedState.Value == false)
            {
                actualExpandedState = false;
            }
            else
            {
                if (executionContext == ExecutionContext.Rows)
                    actualExpandedState = this.Result.RowAxis.TupleResolver.IsMemberExpanded(axisMember).Value;
                else
                    actualExpandedState = this.Result.ColumnAxis.TupleResolver.IsMemberExpanded(axisMember).Value;
            }

            if (executionContext == ExecutionContext.Rows)
                axisMember = this.GetCorrectTupleMember(axisMember, this.FullResult.RowAxis);
            else
                axisMember = this.GetCorrectTupleMember(axisMember, this.FullResult.ColumnAxis);

            // A member collapsed in the full result has no cached children yet, so the action both
            // loads and expands them; otherwise the visible result decides between collapse and
            // expand.
            if (expandedState.HasValue && expandedState.Value == false)
            {
                switchAction = SwitchAxisMemberAction.CacheAndExpand;
            }
            else if (actualExpandedState == true)
            {
                switchAction = SwitchAxisMemberAction.Collapse;
            }
            else
            {
                switchAction = SwitchAxisMemberAction.Expand;
            }

            var filterMember = FindFilterMember(executionContext, axisMember);

            var result = new SwitchAxisMemberResult()
            {
                TupleMember = axisMember,
                ExecutionContext = executionContext,
                SwitchAxisFilterMember = filterMember,
                SwitchAction = switchAction,
            };

            return result;
        }

        #endregion //SwitchAxisMember

        #region UpdateVisualMembers

        /// <summary>
        /// Changes the state of elements contained in the specified area to dirty, so their children will be replaced with new ones.
        /// </summary>
        /// <param name="executionContext">Specific column or row collection.</param>
        public void UpdateVisualMembers(ExecutionContext executionContext)
        {
            var visibleItems = this.GetContextAreaItems(executionContext);

            FilterViewModelBase filter;
            foreach (IAreaItemViewModel item in visibleItems)
            {
                // Only filter area items are marked dirty; other area items are left unchanged.
                filter = item as FilterViewModelBase;
                if (filter != null)
                    filter.IsDirty = true;
            }
        }

        #endregion //UpdateVisualMembers

        #region PivotGrid

        /// <summary>
        /// Switches the column and row layouts and updates the grid display content.
        /// </summary>
        public virtual void PivotGrid()
        {
            try
            {
                // All three flags are cleared in the finally block, so an exception during the
                // swap can't leave work starts blocked.
                this.SkipRefreshGrid = true;
                this.IsPivoting = true;
                this.IsSwitchingAreaItemLocation = true;

                var backupColumns = new List<IAreaItemViewModel>();
                backupColumns.AddRange(Columns);
                Columns.Clear();

                var backupRows = new List<IAreaItemViewModel>();
                backupRows.AddRange(Rows);
                Rows.Clear();

                foreach (IAreaItemViewModel item in backupRows)
                    Columns.Add(item);
                foreach (IAreaItemViewModel item in backupColumns)
                    Rows.Add(item);               

                // No need to pivot measures if we only have one measure
                if (this.MeasureListViewModel.Measures.Count > 1)
                {
                    if (this.MeasureListViewModel.MeasureListLocation == MeasureListLocation.Rows)
                        this.MeasureListViewModel.MeasureListLocation = MeasureListLocation.Columns;
                    else
                        this.MeasureListViewModel.MeasureListLocation = MeasureListLocation.Rows;
                }

                this.FullResult = PivotResult(this.FullResult);
                this.RawResult = PivotResult(this.RawResult);
                this.HierarchizedResult = PivotResult(this.HierarchizedResult);

                this.Result = PivotResult(this.Result);

                // The tuple caches and visible tuple lists swap along with the axes, so expand and
                // collapse keep working against the right axis after the pivot.
                var tmp = _columnsTuplesCache;
                _columnsTuplesCache = _rowsTuplesCache;
                _rowsTuplesCache = tmp;

                tmp = _visibleColumnsTuples;
                _visibleColumnsTuples = _visibleRowsTuples;
                _visibleRowsTuples = tmp;

                // This is lightweight event with no additional changes
                this.OnPropertyChanged(ResultPropertyName);

                DataSourceBase.DataSourceState state = GetDataSourceState();
                ResultChangedEventArgs args = new ResultChangedEventArgs(
                    this.Result, state, null, false, this.Result);

                OnResultChanged(args);
            }
            finally
            {
                this.IsPivoting = false;
                this.IsSwitchingAreaItemLocation = false;
                this.SkipRefreshGrid = false;
            }
        }

        #endregion //PivotGrid

        #region FillMembers

        /// <summary>
        /// Issues asynchrnous operation to load members defined at a specified level.
        /// </summary>
        /// <param name="level">ILevel instance.</param>
        public virtual void FillMembers(ILevel level)
        {
            // Detaching before attaching keeps exactly one handler, however many times this method
            // is called.
            DataProvider.LoadMembersCompleted -= new EventHandler<AsyncCompletedEventArgs>(DataProviderLoadMembersCompleted);
            DataProvider.LoadMembersCompleted += new EventHandler<AsyncCompletedEventArgs>(DataProviderLoadMembersCompleted);

            DataProvider.LoadMembersAsync(Cube, level);
        }

        /// <summary>
        /// Issues asynchrnous operation to load children of a specified member.
        /// </summary>
        /// <param name="member">IMember instance.</param>
        public virtual void FillMembers(IMember member)
        {
            DataProvider.LoadMembersCompleted -= new EventHandler<AsyncCompletedEventArgs>(DataProviderLoadMembersCompleted);
            DataProvider.LoadMembersCompleted += new EventHandler<AsyncCompletedEventArgs>(DataProviderLoadMembersCompleted);

            DataProvider.LoadMembersAsync(Cube, member);
        }

        #endregion //FillMembers

        #region LoadSchemaAsync

        /// <summary>
        /// Requests the underlying data provider to load schema asynchronously.
        /// </summary>
        /// <remarks>
        /// <para class="body">Note: to be available to the immediate callers in OLAP UI components, the Schema is guaranteed to be loaded
        /// by the time <see cref="IDataSourceControl"/> instance goes through InitializeComponent method. This method can be used
        /// to update Schema definition - to load new Cubes or decorate existing Cubes with additional data (such as KPI information, for instance).</para>
        /// </remarks>
        /// <exception cref="InvalidOperationException">The <see cref="DataProvider"/> has not been defined yet.</exception>
        public virtual void LoadSchemaAsync()
        {
            if (DesignerProperties.IsInDesignTool)
                return;

            // A request during initialization, or while a query is processing, is recorded as
            // pending and run later, not dropped.
            if (this.IsInitializing)
            {
                _loadSchemaPending = true;
                return;
            }

            if (IsSchemaDirty)
            {
                // Don't queue the schema since the dataprovider won't be called until the current one has finished.
                if (this.Processing)
                {
                    _loadSchemaPending = true;
                    return;
                }

                _loadSchemaPending = false;

                DataProvider.LoadSchemaCompleted -= new EventHandler<LoadSchemaCompletedEventArgs>(DataProviderLoadSchemaCompleted);
                DataProvider.LoadSchemaCompleted += new EventHandler<LoadSchemaCompletedEventArgs>(DataProviderLoadSchemaCompleted);

                DataProvider.LoadSchemaAsync();

                // The dirty flag is cleared right after the request is sent, so a second call
                // before it completes does not load the schema again.
                this.IsSchemaDirty = false;
            }
        }

        #endregion//LoadSchemaAsync

        #endregion//Protected Methods 

        #endregion//Methods
    }
}
