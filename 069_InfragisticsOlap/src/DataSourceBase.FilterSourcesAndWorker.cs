using System;
using System.Collections.Generic;
using System.Linq;

namespace Infragistics.Olap
{

	/// <summary>
	/// Base implementation of the IOlapDatasource interface.
	/// </summary>
	public abstract partial class DataSourceBase : IOlapViewModel, System.ComponentModel.INotifyPropertyChanged, ISortableOlapDatasource, System.ComponentModel.ISupportInitialize
	{
		#region Methods
		/// <summary>
		/// Updates measure list item accordingly to amount of the measures in the Measure area.
		/// </summary>
		/// <param name="measuresChanged">
		/// True means that just the amount of measures changed and we have to handle Measure list view model. 
		/// False means that measures were not actually changed but we have to ensure integrity of the area fields, 
		/// because there was a movement in those fields.
		/// </param>
		protected void UpdateMeasureListViewModel(bool measuresChanged = true)
		{
			// SkipRefreshGrid is raised for the whole method so the area collection changes below
			// do not trigger a grid refresh per step; every exit must restore the saved value,
			// including the early return.
			bool previousState = this.SkipRefreshGrid;
			this.SkipRefreshGrid = true;

			// This branch only repairs integrity after items were moved between areas; it never
			// inserts or removes the measure list item itself.
			if (!measuresChanged)
			{
				// Ensure Measure List item exists only if there is a need of it
				if (this.Columns.OfType<IMeasureListViewModel>().Count() == 0 && this.Rows.OfType<IMeasureListViewModel>().Count() == 0)
				{
					// Remove Measure List if there is one but no area fields hold it (i.e. has been removed from there by mistake)
					if (!this.IsSwitchingAreaItemLocation && this.Measures.Count > 1)
					{
						// With more than one measure but no measure list item in either area, the
						// measures are dropped, so an item removed by mistake cannot leave
						// measures with no visible holder. Skipped while an area item is being
						// switched, because the list is briefly out of both areas then.
						this.Measures.Clear();
					}
				}
				else
				{
					// First time, we should defined target area item explicitly, otherwise measure list could be missed (if its flow was broken previously)
					// Next turns, the measure list always be placed into where it was, thus we will lookup where it is and do no moves
					if (this.Columns.OfType<IMeasureListViewModel>().Count() > 0)
					{
						// Columns wins if the item is somehow in both areas.
						this.MeasureListViewModel.MeasureListLocation = MeasureListLocation.Columns;
					}
					else
					{
						this.MeasureListViewModel.MeasureListLocation = MeasureListLocation.Rows;
					}
				}

				// With one or no measure there is no measure list item to track, so the remembered
				// index is left as it was.
				if (this.Measures.Count > 1)
				{
					// Store index at which Measure List is located. We will use this index next time when user put any measure directly to this area.

					// we cannot understand to where particauly measure was moved, so the only way is look at its new place and get index there
					if (this.MeasureListViewModel.MeasureListLocation == MeasureListLocation.Columns)
					{
						// IndexOf gives -1 if the item is not in Columns, and that -1 is stored
						// too; the measures-changed branch treats -1 as "append at the end".
						int index = this.Columns.IndexOf(this.MeasureListViewModel);
						this.SetMeasureListIndex(index);
					}
					else // MeasureListLocation == MeasureListLocation.Rows
					{
						int index = this.Rows.IndexOf(this.MeasureListViewModel);
						this.SetMeasureListIndex(index);
					}
				}

				this.SkipRefreshGrid = previousState;
				return;
			}

			// OK, measures were changed, so adjust measure list item accordingly
			if (this.MeasureListViewModel.Measures.Count < 3)
			{
				// The item is only added or removed here when the list holds fewer than 3
				// measures, that is, around the 1-to-2 transition; with 3 or more it is already in
				// place.
				int currIndex = this.MeasureListIndex;
				switch (this.MeasureListViewModel.MeasureListLocation)
				{
					case MeasureListLocation.Rows:
						if (this.Measures.Count > 1)
						{
							// (-1) the first time or (> Measures.Count) in the case if previously the MeasureList was in the Rows area but Rows were empty and MeasureList was actually removed from the area.
							// Then Measures area is empty and gets more than one items -> should insert new MeasureList into the end of the Rows
							// Here we also pretend that the MeasureList item to be empty area
							if (currIndex == -1 || currIndex > this.Rows.Count)
							{
								// Example: with Rows holding 2 items and a stale index of -1 or 5,
								// the item is appended at index 2.
								this.SetMeasureListIndex(this.Rows.Count);
							}

							// We get here after removing of the MeasureList from the Columns area
							// In this case we do not need to insert the MeasureList into the Rows area
							// because of this it is still there OR (flag _isMeasureListVisible == false).
							if (!_isMeasureListVisible)
							{
								// _isMeasureListVisible prevents a second insert when the item is
								// already in Rows, for example after it was removed from Columns.
								this.Rows.Insert(this.MeasureListIndex, this.MeasureListViewModel);
								_isMeasureListVisible = true;
							}
						}
						else
						{
							// With a single measure the measure list item is not shown, so it is
							// taken out of the area and flagged hidden so the next increase
							// inserts it again.
							this.Rows.Remove(this.MeasureListViewModel);
							_isMeasureListVisible = false;
						}
						break;
					case MeasureListLocation.Columns:
						if (this.Measures.Count > 1)
						{
							// (-1) the first time or (> Measures.Count). The same as in the Rows case.
							if (currIndex == -1 || currIndex > this.Columns.Count)
							{
								// Same as the Rows case: an index of -1 or one past the area's
								// current count appends the item at the end of Columns.
								this.SetMeasureListIndex(this.Columns.Count);
							}
							
							if (!_isMeasureListVisible)
							{
								this.Columns.Insert(this.MeasureListIndex, this.MeasureListViewModel);
								_isMeasureListVisible = true;
							}
						}
						else
						{
							this.Columns.Remove(this.MeasureListViewModel);
							_isMeasureListVisible = false;
						}
						break;
				}
			}

			// Restores the caller's refresh suppression so nested calls do not turn refreshing
			// back on too early.
			this.SkipRefreshGrid = previousState;
		}

		/// <summary>
		/// Receives a FilterMember and unregisters it from any applicable listeners if it's no longer used.
		/// </summary>
		/// <param name="filterMember"></param>
		/// <returns>
		/// Whether the FilterMember's member was removed from the rows/colums listeners. If it was, we need to re-register the FilterMembers.
		/// </returns>
		protected virtual bool UnregisterFilterSource(Data.IFilterMember filterMember)
		{
			// True only when no listener remains on the member, its ancestors or its descendants,
			// and its filter view model is not placed in an area; the caller then re-registers
			// filter members.
			bool result = false;

			if ( !this.HasItsOwnFilterSourceListener(filterMember) &&
			     !this.HasParentFilterSourceListeners(filterMember) &&
			     !this.HasChildrenFilterSourceListeners(filterMember) )
			{
				HierarchyInfo info = null;
				bool isVisible = true;
				// A hierarchy with no registered info counts as not visible in an area, so it can
				// still be released.
				if (this._registeredHierarchies.TryGetValue(filterMember.Member.ParentLevel.ParentHierarchy, out info))
				{
					if (info.AreaItemsCollection != null )
					{
						// If the hierarchy's filter view model still sits in its area collection,
						// it is still shown, and its members are kept.
						if (info.AreaItemsCollection.Contains(info.FilterViewModel))
						{
							isVisible = false;
						}
					}
				}

				if ( isVisible )
				{
					result = true;
				}
			}

			return result;
		}

		/// <summary>
		/// Receives a FilterViewModel and unregisters its listeners from any FilterMembers.
		/// </summary>
		/// <param name="filterViewModel"></param>
		private void UnregisterFilterSource(IFilterViewModel filterViewModel)
		{
			// A null or empty filter member list has nothing to release, and FilterMembers[0]
			// below needs at least one item.
			if ( filterViewModel.FilterMembers != null && filterViewModel.FilterMembers.Count > 0 )
			{
				foreach(Data.IFilterMember member in filterViewModel.FilterMembers)
				{
					this.ReleaseFilterSourceListeners(member);
				}

				// The first member's level is used for the whole view model, on the assumption
				// that all top filter members share one parent level.
				Data.IFilterMember parentFilter = filterViewModel.FilterMembers[0];
				this.ReleaseFilterSourceItemsImpl(filterViewModel, parentFilter.Member.ParentLevel);
			}
		}

		/// <summary>
		/// Releases the child FilterSources from inside the FilterViewModel that match a given Level.
		/// </summary>
		/// <param name="filterViewModel"></param>
		/// <param name="level"></param>
		private void ReleaseFilterSourceItemsImpl(IFilterViewModel filterViewModel, Data.ILevel level, bool refreshGrid = false)
		{
			// A null level can come from ReleaseFilterSourceItems; in that case the filter view
			// model is null too and must not be touched.
			if ( level == null )
			{
				return;
			}
			
			bool impacted = false;

			// Every member of the level is checked rather than stopping at the first hit, so all
			// unused ones get unregistered.
			foreach( Data.IMember member in level.Members )
			{
				Data.IFilterMember filterMember = filterViewModel.GetFilterMember(member);
				bool temp = UnregisterFilterSource(filterMember);
				
				if (temp)
				{
					impacted = true;
				}
			}

			if ( impacted )
			{
				foreach (Data.IFilterMember filterMember in filterViewModel.FilterMembers)
				{
					// A single deselected or indeterminate (null) filter source is enough to
					// rebuild both axes once, so the loop breaks after the first one.
					if(!filterMember.FilterSource.IsSelected.GetValueOrDefault() || filterMember.FilterSource.IsSelected == null)
					{
						// If there is a deselected member, there might have been some changes to the row, columns axis
						UpdateVisualMembers(ExecutionContext.Rows);
						UpdateVisualMembers(ExecutionContext.Columns);
						break;
					}
				}
				// Unregistered only after the axes are updated, while the hierarchy's filter view
				// model can still be looked up.
				this.UnregisterFilterViewModel(level.ParentHierarchy);
			}

			if (refreshGrid)
			{
				// No refresh while layout updates are deferred; the deferred update is expected to
				// cover it.
				if (impacted && !this.DeferredLayoutUpdate)
				{
					this.RefreshGrid();
				}
			}
		}

		/// <summary>
		/// Releases the child FilterSources from inside the FilterViewModel that match a given Level.
		/// </summary>
		/// <param name="level"></param>
		protected void ReleaseFilterSourceItems(Data.ILevel level, bool refreshGrid = false)
		{
			IFilterViewModel visualFilter = null;
			if ( level != null )
			{
				 // If the level is null, a null filter view model is passed on, and the Impl
				 // method returns early on the null level.
				 visualFilter = this.GetFilterViewModelFromHierarchy(level.ParentHierarchy);
			}
			this.ReleaseFilterSourceItemsImpl(visualFilter, level, refreshGrid);
		}

		/// <summary>
		/// Unregisters all the listeners for a FilterMember's children.
		/// </summary>
		/// <param name="filterMember"></param>
		private void ReleaseFilterSourceListeners(Data.IFilterMember filterMember)
		{
			// This removes the FilterMember from the FilterSource's FilterMembers array.
			filterMember.FilterSource.RemoveFilterSourceListener(filterMember);

			if (filterMember.FilterMembers != null)
			{
				foreach( Data.IFilterMember childMember in filterMember.FilterMembers)
				{
					// Recursion goes down the whole child tree, so every descendant stops
					// listening, not just direct children.
					this.ReleaseFilterSourceListeners(childMember);
				}
			}
		}

		/// <summary>
		/// Receives a FilterMember and determines whether it has any listeners directly on its member.
		/// </summary>
		/// <param name="filterMember"></param>
		/// <returns></returns>
		private bool HasItsOwnFilterSourceListener(Data.IFilterMember filterMember)
		{
			// If there's more than one parent with the same Member in the Rows or Columns, we don't want to unregister the
			// children the first time we process one of them.
			if (filterMember.FilterSource.FilterSourceListeners.Count > 0)
			{
				// Any listener still on this member means another copy of the same member in rows
				// or columns still needs it.
				return true;
			}
			return false;
		}

		/// <summary>
		/// Recursively determines whether a FilterMember has any children that have any listeners directly on their members.
		/// </summary>
		/// <param name="filterMember"></param>
		/// <returns></returns>
		private bool HasChildrenFilterSourceListeners(Data.IFilterMember filterMember)
		{
			if (filterMember.FilterMembers != null && filterMember.FilterMembers.Count > 0)
			{
				// Every child is followed at each depth, so listeners on later siblings are found
				// by this check too.
				foreach (Data.IFilterMember childMember in filterMember.FilterMembers)
				{
					Data.IFilterSource source = childMember.FilterSource;
				
					// If there are listeners directly on this child's member, there's no need to unregister its children.
					if (source.FilterSourceListeners.Count > 0)
					{
						return true;
					}
				
					// If there are listeners directly ON one of this child's children, there's no need to unregister its children either.
					if (this.HasChildrenFilterSourceListeners(childMember))
					{
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Recursively determines whether any of a FilterMember's parents has any listeners directly on their members.
		/// </summary>
		/// <param name="filterMember"></param>
		/// <returns></returns>
		private bool HasParentFilterSourceListeners(Data.IFilterMember filterMember)
		{
			// Walks up until a member with no parent; the first ancestor with listeners stops the
			// walk.
			if (filterMember.ParentMember != null)
			{
				Data.IFilterSource source = filterMember.ParentMember.FilterSource;

				// If there are listeners directly on any parents, they will remain.
				if (source.FilterSourceListeners.Count > 0)
				{
					return true;
				}

				// Keep on recursively checking the FilterMember's parents' parents.
				return this.HasParentFilterSourceListeners(filterMember.ParentMember);
			}
			return false;
		}

		#region Resource Manipulation
		/// <summary>
		/// Provides a means of adding new resources associated with a specific name.
		/// </summary>
		/// <param name="name">Should be the name of the DLL being added.</param>
		/// <param name="assembly">A link to the resources.</param>
		/// <example>
		/// 	<code language="vbnet">DataSourceBase.RegisterResources("BetterMDXProvider", resourcesAssembly)</code>
		/// 	<code language="csharp">DataSourceBase.RegisterResources("BetterMDXProvider", resourcesAssembly);</code>
		/// </example>
		public static void RegisterResources(string name, System.Reflection.Assembly assembly)
		{
			// Add the resource to our SR class
			SR.AddResource(name, assembly);
		}

		/// <summary>
		/// Provides a means of removing resources associated with a specific name.
		/// </summary>
		/// <param name="name">Should be the name of the DLL being removed.</param>
		public static void UnregisterResources(string name)
		{
			// Notifiy the SR class that the resource has been removed.
			SR.RemoveResource(name);
		}
		#endregion
		#endregion

		#region Inner classes

		/// <summary>
		/// Per-hierarchy bookkeeping used to tell whether a hierarchy's filter view model is still
		/// shown in an area.
		/// </summary>
		private class HierarchyInfo
		{
			public Data.IHierarchy Hierarchy { get; set; }
			public IFilterViewModel FilterViewModel { get; set; }
			public AreaItemsCollection AreaItemsCollection { get; set; }
			public string Location { get; set; }
		}
		#endregion

		#region DataSourceState
		/// <summary>
		/// Represents main areas of data source at the state it is being when this class is created.
		/// </summary>
		public class DataSourceState
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="DataSourceState" /> class.
			/// </summary>
			/// <param name="rows"></param>
			/// <param name="columns"></param>
			/// <param name="filters"></param>
			/// <param name="measures"></param>
			public DataSourceState(IList<IAreaItemViewModel> rows,
				IList<IAreaItemViewModel> columns,
				IList<IAreaItemViewModel> filters,
				IList<IAreaItemViewModel> measures,
				int measureListIndex,
				MeasureListLocation measureListLocation,
				Data.IResult rawResult,
				SwitchAxisMemberResult switchAxisMemberResult)
			{
				// create copies
				this.Rows = rows.ToList();
				// ToList copies each list, so later changes to the live areas do not alter this
				// snapshot; the items themselves are shared.
				this.Columns = columns.ToList();
				this.Filters = filters.ToList();
				this.Measures = measures.ToList();
				this.MeasureListIndex = measureListIndex;
				this.MeasureListLocation = measureListLocation;
				// The result and switch result are kept by reference, not copied.
				this.RawResult = rawResult;
				this.SwitchAxisMemberResult = switchAxisMemberResult;
			}

			/// <summary>
			/// Gets rows of the data source.
			/// </summary>
			public IList<IAreaItemViewModel> Rows
			{
				get;
				protected internal set;
			}

			/// <summary>
			/// Gets columns of the data source.
			/// </summary>
			public IList<IAreaItemViewModel> Columns
			{
				get;
				protected internal set;
			}

			/// <summary>
			/// Gets filters of the data source.
			/// </summary>
			public IList<IAreaItemViewModel> Filters
			{
				get;
				protected internal set;
			}

			/// <summary>
			/// Gets measures of the data source.
			/// </summary>
			public IList<IAreaItemViewModel> Measures
			{
				get;
				protected internal set;
			}

			/// <summary>
			/// Gets index at which MeasureList area item was located before last switch between column\row area fields.
			/// It is -1 if the MeasureList has not been switched from one area to another yet.
			/// </summary>
			public int MeasureListIndex
			{
				get;
				protected internal set;
			}

			/// <summary>
			/// Gets measure list location.
			/// </summary>
			public MeasureListLocation MeasureListLocation
			{
				get;
				protected internal set;
			}

			/// <summary>
			/// Gets raw result.
			/// </summary>
			public Data.IResult RawResult
			{
				get;
				protected internal set;
			}

			/// <summary>
			/// Gets result of switch between rows and columns.
			/// </summary>
			/// <value>
			/// Null if no switch has been made since last time.
			/// </value>
			public SwitchAxisMemberResult SwitchAxisMemberResult
			{
				get;
				protected internal set;
			}
		}

		#region BackgroundThread
		/// <summary>
		/// Represents a work to execute by a data source if it works asynchronously.
		/// </summary>
		protected class Work
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="Work" /> class.
			/// </summary>
			/// <param name="identity"></param>
			public Work(string identity)
			{
				this.Identity = identity;
			}

			/// <summary>
			/// Gets or sets whether work is started immediately after previous was completed.
			/// </summary>
			public bool IsStarted
			{
				get;
				set;
			}

			/// <summary>
			/// Gets or sets whether work is defered for later execution.
			/// </summary>
			public bool IsDeferred
			{
				get;
				set;
			}

			/// <summary>
			/// Gets or sets whether work is waiting for execution.
			/// </summary>
			public bool IsStartWaiting
			{
				get;
				set;
			}

			/// <summary>
			/// Gets work identity.
			/// </summary>
			public string Identity
			{
				get;
				private set;
			}

			/// <summary>
			/// Gets or sets user data.
			/// </summary>
			public object UserData
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Used for processing work similar to BackgroundWorker.
		/// </summary>
		protected class BackgroundWorker
		{
			#region Fields
			private bool _cancellationPending;
			private bool _isRunning;

			private System.Threading.Tasks.TaskFactory _tf;
			#endregion

			#region Constructors
			/// <summary>
			/// Initializes a new instance of the <see cref="BackgroundWorker" /> class.
			/// </summary>
			public BackgroundWorker()
			{
				// The scheduler is captured from the synchronization context of the thread that
				// builds the worker, so the worker must be created on the UI thread for completion
				// to run there.
				_tf = new System.Threading.Tasks.TaskFactory(UITaskScheduler.Instance);

				this.AsyncOperation = System.ComponentModel.AsyncOperationManager.CreateOperation(null);
			}
			#endregion

			#region Events

			/// <summary>
			/// Occurs when work is being done after calling RunWorkerAsync.
			/// </summary>
			public event EventHandler<DoWorkEventArgs> DoWork;

			/// <summary>
			/// Occurs when RunWorkerAsync is done.
			/// </summary>
			public event EventHandler<DoWorkCompletedEventArgs> RunWorkerCompleted;
			#endregion

			#region Properties

			/// <summary>
			/// Gets AsyncOperationCompleted operation for managing lifetimes and thread context of asynchronous operations.
			/// </summary>
			public System.ComponentModel.AsyncOperation AsyncOperation
			{
				get;
				private set;
			}

			/// <summary>
			/// Gets whether the backgroundworker is currently busy processing a background task.
			/// </summary>
			public bool IsBusy
			{
				get { return _isRunning; }
			}

			/// <summary>
			/// Gets whether a request has been made to cancel the pending operation.
			/// </summary>
			public bool CancellationPending
			{
				get { return _cancellationPending; }
			}
			#endregion

			#region Methods

			/// <summary>
			/// Requests aborting the current task.
			/// </summary>
			public void CancelAsync()
			{ 
				// This only sets a flag; the DoWork handler must poll CancellationPending and set
				// Cancel to stop early.
				_cancellationPending = true;
			}

			/// <summary>
			/// Executes work that provided.
			/// </summary>
			/// <param name="work"></param>
			/// <param name="argument"></param>
			/// <exception cref="System.InvalidOperationException">Work is already running.</exception>
			public void RunWorkerAsync(Work work, DataSourceState argument = null)
			{
				// Only one piece of work at a time; _isRunning is cleared only in
				// AsyncOperationCompleted on the UI scheduler.
				if (_isRunning)
				{
					throw new System.InvalidOperationException(SR.GetString("BackgroundWorker_WorkerAlreadyRunning"));
				}

				_isRunning = true;
				// Cleared so that a cancel request from a previous run does not cancel this one.
				_cancellationPending = false;

				// run in separate thread
				System.Threading.ThreadPool.QueueUserWorkItem(DoWorkImpl, new object[] { work, argument });
			}

			/// <summary>
			/// Override it for implementing the actual work processing.
			/// </summary>
			/// <param name="argument"></param>
			protected virtual void DoWorkImpl(object argument)
			{
				// The argument layout is fixed by RunWorkerAsync: [0] the Work, [1] the
				// DataSourceState, which may be null.
				var aArgument = (object[])argument;
				var work = (Work)aArgument[0];
				var dataSourceState = (DataSourceState)aArgument[1];

				Data.IResult result = null;
				System.Exception error = null;
				bool cancelled = false;

				try
				{
					var eventArgs = new DoWorkEventArgs(work, dataSourceState);
					this.OnDoWork(eventArgs);

					if (eventArgs.Cancel)
					{
						cancelled = true;
					}
					else
					{
						result = eventArgs.Result;
					}
				}
				catch (System.Exception ex)
				{
					// Exceptions from handlers are caught and passed on as the completion error,
					// so a thread pool thread never sees an unhandled exception.
					error = ex;
				}

				var asyncArgument = new DoWorkCompletedEventArgs(result, work, dataSourceState, error, cancelled);

				// Completion is posted to the UI scheduler, so IsBusy is reset and
				// RunWorkerCompleted is raised on the UI thread.
				_tf.StartNew(() => this.AsyncOperationCompleted(asyncArgument));
			}

			/// <summary>
			/// Raises the <see cref="DoWork"/> event.
			/// </summary>
			/// <param name="e"></param>
			protected virtual void OnDoWork(DoWorkEventArgs e)
			{
				if (this.DoWork != null)
				{
					this.DoWork(this, e);
				}
			}

			/// <summary>
			/// Raises the <see cref="RunWorkerCompleted"/> event.
			/// </summary>
			/// <param name="e"></param>
			protected virtual void OnDoWorkCompleted(DoWorkCompletedEventArgs e)
			{
				if (this.RunWorkerCompleted != null)
				{
					this.RunWorkerCompleted(this, e);
				}
			}

			void AsyncOperationCompleted(object arg)
			{
				// The flags are reset before the event is raised, so a completed handler may start
				// new work straight away.
				_isRunning = false;
				_cancellationPending = false;

				this.OnDoWorkCompleted((DoWorkCompletedEventArgs)arg);
			}

			#endregion
		}

		/// <summary>
		/// Event args for BackgroundWorker.DoWork event.
		/// </summary>
		protected class DoWorkEventArgs : System.ComponentModel.CancelEventArgs
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="DoWorkEventArgs" /> class.
			/// </summary>
			/// <param name="work"></param>
			/// <param name="argument"></param>
			public DoWorkEventArgs(Work work, object argument)
			{
				this.ProcessedWork = work;
				this.Argument = argument;
			}

			/// <summary>
			/// Gets argument being passed to the work.
			/// </summary>
			public object Argument
			{
				get;
				private set;
			}

			/// <summary>
			/// Gets the work being processed.
			/// </summary>
			public Work ProcessedWork
			{
				get;
				private set;
			}

			/// <summary>
			/// Gets or sets the result.
			/// </summary>
			public Data.IResult Result
			{
				get;
				set;
			}
		}

		/// <summary>
		/// Event args for BackgroundWorker.RunWorkerCompleted event.
		/// </summary>
		protected class DoWorkCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
		{
			/// <summary>
			/// Initializes a new instance of the <see cref="DoWorkCompletedEventArgs" /> class.
			/// </summary>
			/// <param name="result"></param>
			/// <param name="processedWork"></param>
			/// <param name="dataSourceState"></param>
			/// <param name="error"></param>
			/// <param name="cancelled"></param>
			public DoWorkCompletedEventArgs(Data.IResult result, Work processedWork,
				DataSourceState dataSourceState, System.Exception error, bool cancelled) :
				base(error, cancelled, processedWork)
			{
				this.Result = result;
				this.ProcessedWork = processedWork;
				this.SourceState = dataSourceState;
			}

			/// <summary>
			/// Gets processed work.
			/// </summary>
			public Work ProcessedWork
			{
				get;
				private set;
			}

			/// <summary>
			/// Gets result of the asynchronous work.
			/// </summary>
			public Data.IResult Result
			{
				get;
				private set;
			}

			/// <summary>
			/// Gets executed data state.
			/// </summary>
			public DataSourceState SourceState
			{
				get;
				private set;
			}
		}
		#endregion
		#endregion
	}
}
