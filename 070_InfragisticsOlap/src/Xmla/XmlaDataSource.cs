/*
 * Builds and runs MDX queries over an XMLA connection for a pivot view, and also serves slicers
 * and ad-hoc filters. BuildDataInternal snapshots the layout into a DataSourceState,
 * InitializeQuery turns it into column, row and slicer axes, and an XmlaCommand runs the query
 * while the background thread polls for its completion. Expanding or collapsing one axis member
 * reuses the stored axes, extending or shrinking them instead of rebuilding. Slicer reference
 * state uses separate queries per slicer; their replies are applied through a task factory on the
 * UI scheduler. Several handlers pair subscribe and unsubscribe around wait dictionaries keyed by
 * filter member, hierarchy or slicer.
 */
using System;
using System.Collections.Generic;
using Infragistics.Olap.Data.Xmla;
using System.ComponentModel;
using XmlaDataProvider = Infragistics.Olap.Data.Xmla.XmlaDataProvider;
using System.Collections.ObjectModel;
using Infragistics.Olap.Data;
using Infragistics.Serialization;
using Infragistics.Olap.Core.Data;
using System.Collections.Specialized;
using Infragistics.Olap.Core;
using System.Threading.Tasks;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.Threading;
using System.Globalization;
using System.Text.RegularExpressions;
using Infragistics.Olap.Xmla;
using Infragistics.Olap.Data.Base;
using Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008;

namespace Infragistics.Olap.Xmla
{
	public class XmlaDataSource: DataSourceBase, IPivotDataSlicerProvider, Infragistics.Olap.Data.ISupportFilters
	{
		#region Private members
		/// <summary>
		/// UpdateHierarchiesCollection combines these three patterns: a run of bracketed names with
		/// optional dots, such as [Date].[Calendar], followed by an optional brace group, such as
		/// {[Date].[Calendar].[2005]}.
		/// </summary>
		private const string PreFilteredMemberGroupsPattern = @"(\{.+?\})?";
		private const string PreFilteredMemberGroupPattern = @"(\{.+?\})";
		private const string PreLoadedMembersPattern = @"(\[.+?\][\.]?)+";
		/// <summary>
		/// Set by BuildDataInternal before the command starts. It is cleared by
		/// XmlaCommandExecuteCommandCompleted or on cancellation, and the build thread polls it to
		/// know when to stop waiting.
		/// </summary>
		private bool _buildDataWorking;
		/// <summary>
		/// The completion handler writes the command result into these event args, or stores the
		/// command error in _buildDataException, which BuildDataInternal rethrows on its own
		/// thread.
		/// </summary>
		private DataSourceBase.DoWorkEventArgs _buildDataEventArgs;
		private Exception _buildDataException;
		private IDatabase _database;
		private OlapElementCollection<IDatabase> _databases;
		/// <summary>
		/// Holds a database chosen during initialization or given by name before the database list
		/// exists. OnSchemaLoaded and the Database setter later resolve it by name against
		/// Databases.
		/// </summary>
		private IDatabase _initialDatabaseValue;
		/// <summary>
		/// Cleared whenever a dirty schema reload starts and set once OnSchemaLoaded finds at least
		/// one database. Until then, the Database setter ignores plain database objects.
		/// </summary>
		private bool _databasesLoaded;
		private XmlaNetworkCredential _credentials;
		/// <summary>
		/// Maps a filter member whose members are still loading to its switch context and tuple
		/// member. SwitchMemberWorkStartAction adds entries; the completion handler and
		/// SwitchMemberWorkFinishAction remove them.
		/// </summary>
		private IDictionary<IFilterMember, Object[]> _waitFilterLoadings = new Dictionary<IFilterMember, object[]>();
		/// <summary>
		/// These are the axes of the last full build, kept so that an expand or collapse can extend
		/// or shrink them instead of rebuilding. PivotGrid exchanges them.
		/// </summary>
		private IMdxAxis _columnsMdxAxis, _rowsMdxAxis;
		private MdxSettings _mdxSettings;
		/// <summary>
		/// This is the layout snapshot for the build in progress. The axis, slicer and
		/// calculated-member providers read it.
		/// </summary>
		private DataSourceState _dataSourceState;
		/// <summary>
		/// Serializes BuildDataInternal so that two builds never share the state fields above.
		/// </summary>
		private object _buildDataLocker = new object();
		/// <summary>
		/// Filter view models that wait for their members before prefilter selections from the
		/// initial string can be applied. Each entry records the collection and the position where
		/// the model must be inserted.
		/// </summary>
		private IDictionary<IFilterViewModel, XmlaDataSource.PrefilterInfo> _filterViewModelPrefilters =
				new Dictionary<IFilterViewModel, XmlaDataSource.PrefilterInfo>();
		#endregion

		#region Initializers
		public XmlaDataSource():base() {}

		public XmlaDataSource(IDataProvider provider) : base(provider) {}
		#endregion

		#region Public events
		/// <summary>
		/// Raised through OnInitXmlaMethod whenever the provider or a build command raises its own
		/// InitXmlaMethod, with this data source as the sender.
		/// </summary>
		public event EventHandler<InitXmlaMethodEventArgs> InitXmlaMethod;
		#endregion

		#region Public properties
		/// <summary>
		/// Copied onto every XmlaCommand created in BuildDataInternal.
		/// </summary>
		public System.Boolean UseNativeNonNumericValues
		{
			get;
			set;
		}
		
		/// <summary>
		/// Reads from the connection settings when they are XMLA settings and falls back to the
		/// locally held value otherwise. Setting it stores the value and pushes it into any current
		/// settings.
		/// </summary>
		public XmlaNetworkCredential Credentials
		{
			get
			{
				if (XmlaConnectionSettings != null)
					return XmlaConnectionSettings.Credentials; 
				else
					return _credentials; 
			}
			set 
			{
				_credentials = value; 
				SetProviderConnectionCredentials();
			}
		}

		[TypeConverter(typeof(System.UriTypeConverter))]
		public Uri ServerUri
		{
			get
			{
				XmlaConnectionSettings settings = this.ConnectionSettings as XmlaConnectionSettings;
				if (settings == null)
					return null;
				else
					return settings.ServerUri; 
			}
			// Replaces the whole ConnectionSettings object with a new one that carries only this
			// URI. This setter does not copy earlier settings across.
			set
			{
				this.ConnectionSettings = new XmlaConnectionSettings
				{
					ServerUri = value
				};
			}
		}

		public OlapElementCollection<global::Infragistics.Olap.Data.Xmla.IDatabase> Databases
		{
			get
			{ 
				return _databases;
			}
			// Raises the Databases change notification only when the reference actually changes.
			private set
			{
				if (_databases != value)
				{
					_databases = value;
					OnPropertyChanged("Databases");
				}
			}
		}
		
		[TypeConverter(typeof(Infragistics.Olap.Xmla.StringToDatabaseConverter))]
		public global::Infragistics.Olap.Data.Xmla.IDatabase Database
		{
			get 
			{ 
				return _database; 
			}
			// During initialization the value is only stored for EndInitialization. A name-only
			// StringDatabase is stored and resolved by name once databases exist. Any other value
			// takes effect only after databases have loaded and only if it differs, and a non-null
			// value then starts loading that database's cubes.
			set
			{
				if (IsInitializing)
				{
					_initialDatabaseValue = value;
					return;
				}
				if (value is StringDatabase) 
				{
					_initialDatabaseValue = value;
					if (_databasesLoaded) 
						Database = Databases[_initialDatabaseValue.Name];
					return;
				}
				if (_database != value && _databasesLoaded)
				{
					_database = value;
					OnPropertyChanged("Database");
					if (_database != null)
					{
						LoadCubesAsync(_database.Name);
					}
				}
			}
		}

		/// <summary>
		/// Replaced by each InitializeQuery and by PivotGrid, and passed to the command in
		/// BuildDataInternal.
		/// </summary>
		protected IMdxQuery CurrentQuery
		{
			get;
			private set;
		}

		protected XmlaConnectionSettings XmlaConnectionSettings
		{
			get
			{
				return this.ConnectionSettings as XmlaConnectionSettings;
			}
		}
		#endregion

		#region Public functions

		/// <summary>
		/// Turns a database name into the name-only IDatabase that the Database setter later
		/// resolves. It returns null when the converter cannot convert from string.
		/// </summary>
		public static IDatabase GenerateInitialDatabase(String databaseName)
		{
			StringToDatabaseConverter converter = new StringToDatabaseConverter();
			if (converter.CanConvertFrom(null, typeof(string)))
			{
				return (IDatabase)converter.ConvertFrom(null, CultureInfo.CurrentCulture, databaseName); 
			}
			return null;
		}

		/// <summary>
		/// Returns null unless the hierarchy belongs to a dimension of the current cube. The
		/// provider is cast to XmlaDataProvider to get its connection, so any other provider type
		/// throws on the cast. Member loading starts before the model is returned.
		/// </summary>
		public override IFilterViewModel CreateFilterViewModel(IHierarchy hierarchy)
		{
			if (hierarchy == null || Cube == null || hierarchy.ParentDimension == null ||
				Cube.Dimensions[hierarchy.ParentDimension.UniqueName] == null)
				return null;

			var filterViewModel = OlapContainer<IFilterViewModel>.Instance.Resolve(this.DataProvider.ConnectionSettings, this, ((XmlaDataProvider)this.DataProvider).Connection, Cube, hierarchy);
			filterViewModel.LoadFilterMembersAsync();

			return filterViewModel;
		}
		#endregion

		#region Protected functions
		/// <summary>
		/// Undoes a deferred switch whose filter member never finished loading. It unsubscribes the
		/// completion handler, drops the wait entry, clears Processing and collapses the member
		/// before the base finishes the work.
		/// </summary>
		protected override void SwitchMemberWorkFinishAction(Work work)
		{
			var args = (Object[])work.UserData;
			var switchInfo = (SwitchAxisMemberResult)args[1];

			IFilterMember member = switchInfo.SwitchAxisFilterMember;
			if (!member.IsLoaded)
			{
				var deepMember = (Member)member.Member;
				if (!deepMember.IsLoaded && _waitFilterLoadings.ContainsKey(member))
				{
					member.FilterViewModel.LoadFilterMembersCompleted -= SwitchAxisMemberLoadFilterMembersCompleted;
					_waitFilterLoadings.Remove(member);
					Processing = false;
					member.IsExpanded = false;
				}
			}

			base.SwitchMemberWorkFinishAction(work);
		}

		/// <summary>
		/// Two switch requests on the same tuple member cancel each other out. A queued one is
		/// removed, or a running one is finished, and in both cases the new work is not queued. For
		/// example, expand then collapse of one member before either runs leaves nothing queued.
		/// </summary>
		protected override Boolean CanAddWorkToQueue(Work work)
		{
			Boolean canAdd = base.CanAddWorkToQueue(work);
			if (work.Identity == "SwitchMember")
			{
				var args = (Object[])work.UserData;
				var switchInfo = (SwitchAxisMemberResult)args[1];
				var workMember = switchInfo.TupleMember;

				var filteredQueue = GetWorksQueue().Where(w => w.Identity == "SwitchMember");
				// The filtered sequence is copied first, so RemoveWork can change the queue while
				// this loop walks the copy.
				foreach (var rw in filteredQueue.ToList())
				{
					var argsQueued = (Object[])rw.UserData;
					var switchInfoQueued = (SwitchAxisMemberResult)argsQueued[1];					
					var queuedMember = switchInfoQueued.TupleMember;

					// IMember is an interface, so == compares references here. Only the same
					// member instance matches.
					if (workMember == queuedMember)
					{
						RemoveWork(rw);
						canAdd = false;
					}
				}

				var currentWork = GetCurrentWork();
				if (currentWork != null && currentWork.Identity == "SwitchMember")
				{
					var argsCurrent = (Object[])currentWork.UserData;
					var switchInfoCurrent = (SwitchAxisMemberResult)argsCurrent[1];
					var currentMember = switchInfoCurrent.TupleMember;

					if (workMember == currentMember)
					{
						FinishWork(currentWork);
						canAdd = false;
					}
				}
			}
			return canAdd;
		}

		/// <summary>
		/// When ad-hoc filter expressions exist, the base start is skipped and the work is marked
		/// as waiting, so the switch goes through the filter view model instead of a partial axis
		/// query.
		/// </summary>
		protected override bool SwitchMemberWorkStartAction(Work work)
		{
			var filtersSupport = (Infragistics.Olap.Data.ISupportFilters)this;
			bool hasFilterExpressions = filtersSupport.FilterExpressions != null && filtersSupport.FilterExpressions.Count() > 0;
			bool stopWorkProcessing = false;
			if (!hasFilterExpressions)
			{
				stopWorkProcessing = base.SwitchMemberWorkStartAction(work);
			}
			else
			{
				work.IsStartWaiting = true;
			}

			// A true result from the base ends this method with true before the waiting branch is
			// considered.
			if (stopWorkProcessing)
				return true;

			// The base may also have marked the work as waiting. Either way, the filter member's
			// loading state decides whether to defer or to finish now.
			if (work.IsStartWaiting)
			{
				var args = (Object[])work.UserData;

				var tupleMember = (IMember)args[0];
				var switchInfo = (SwitchAxisMemberResult)args[1];
				IFilterMember member = switchInfo.SwitchAxisFilterMember;

				if (!member.IsLoaded)
				{
					var deepMember = (Member)member.Member;
					if (!deepMember.IsLoaded)
					{
						//Start switch member.
						member.FilterViewModel.LoadFilterMembersCompleted += SwitchAxisMemberLoadFilterMembersCompleted;
						// The context and tuple member are kept so that
						// SwitchAxisMemberLoadFilterMembersCompleted can find the pending switch
						// and continue the current work once members arrive.
						_waitFilterLoadings.Add(member, new Object[] { switchInfo.ExecutionContext, tupleMember });
						this.Processing = true;
						member.IsExpanded = true;
						return false;
					}
				}

				//Finish switch.
				Boolean isLoaded = false;
				// Expand and ExpandReverse both mean expanded; any other action collapses the
				// filter member before the grid is refreshed.
				if (switchInfo.SwitchAction == SwitchAxisMemberAction.Expand || switchInfo.SwitchAction == SwitchAxisMemberAction.ExpandReverse)
					isLoaded = true;

				member.IsExpanded = isLoaded;
				OnRefreshGrid();
				return true;
			}
			return false;
		}

		/// <summary>
		/// After the base swaps the layout, the stored axes are exchanged and renumbered, columns 0
		/// and rows 1, so later expand or collapse work uses the right axis. The query is then
		/// rebuilt from the existing query's parts, with ColumnAxis passed in the first position.
		/// </summary>
		public override void PivotGrid()
		{
			base.PivotGrid();
			if (CurrentQuery != null)
			{
				IMdxAxis tmpAxis = _columnsMdxAxis;
				_columnsMdxAxis = _rowsMdxAxis;
				_rowsMdxAxis = tmpAxis;
				if (_columnsMdxAxis != null)
					_columnsMdxAxis.AxisIndex = 0;
				if (_rowsMdxAxis != null)
					_rowsMdxAxis.AxisIndex = 1;
				//Switch mdxAxes.
				CurrentQuery = new Data.Xmla.SqlAnalysisServices2008.Query(CurrentQuery.ColumnAxis, CurrentQuery.RowAxis,
					CurrentQuery.SlicerAxis, CurrentQuery.MdxSettings, CurrentQuery.CalculatedMembersCache, this.Cube);
			}
		}

		/// <summary>
		/// A reload runs only when the schema is dirty. It clears _databasesLoaded, so Database
		/// assignments wait until OnSchemaLoaded has the new list.
		/// </summary>
		public override void LoadSchemaAsync()
		{
			if (IsSchemaDirty)
			{
				_databasesLoaded = false;
				base.LoadSchemaAsync();
			}
		}

		/// <summary>
		/// Removing a hierarchy from rows also drops its ad-hoc filter expressions. A move between
		/// areas, signalled by IsSwitchingAreaItemLocation, keeps them.
		/// </summary>
		protected override void OnRowsChanged(NotifyCollectionChangedEventArgs args)
		{
			base.OnRowsChanged(args);
			if (args.OldItems != null && !IsSwitchingAreaItemLocation)
			{
				var removedAreaItems = args.OldItems.Cast<IAreaItemViewModel>();
				UpdateAdvancedFilters(removedAreaItems);
			}
		}

		protected override void OnColumnsChanged(NotifyCollectionChangedEventArgs args)
		{
			base.OnColumnsChanged(args);

			if (args.OldItems != null && !IsSwitchingAreaItemLocation)
			{
				var removedAreaItems = args.OldItems.Cast<IAreaItemViewModel>();
				UpdateAdvancedFilters(removedAreaItems);
			}
		}

		/// <summary>
		/// The test here is reversed: only items added to the filter area during an area switch
		/// lose their expressions, because a hierarchy moved into filters can no longer carry label
		/// or value conditions.
		/// </summary>
		protected override void OnFiltersChanged(NotifyCollectionChangedEventArgs args)
		{
			base.OnFiltersChanged(args);
			if (args.NewItems != null && this.IsSwitchingAreaItemLocation)
			{
				var newAreaItems = args.NewItems.Cast<IAreaItemViewModel>();
				UpdateAdvancedFilters(newAreaItems);
			}
		}

		/// <summary>
		/// Every removed measure drops the value conditions that reference it, whether or not an
		/// area switch is in progress.
		/// </summary>
		protected override void OnMeasuresChanged(NotifyCollectionChangedEventArgs args)
		{
			base.OnMeasuresChanged(args);

			if (args.OldItems != null)
			{
				var removedAreaItems = args.OldItems.Cast<IAreaItemViewModel>();
				UpdateAdvancedFilters(removedAreaItems);
			}
		}

		/// <summary>
		/// Collects the expressions tied to removed items. Value conditions match by measure unique
		/// name for measures; for filter view models, label and value conditions match on the
		/// hierarchy of their level. FilterExpressions is reassigned only when at least one
		/// expression is removed.
		/// </summary>
		private void UpdateAdvancedFilters(IEnumerable<IAreaItemViewModel> removedAreaItems)
		{
			var adhocI = (Infragistics.Olap.Data.ISupportFilters)this;
			if (adhocI.FilterExpressions != null && adhocI.FilterExpressions.Count() > 0)
			{
				var valueExpressions = adhocI.FilterExpressions.OfType<ValueConditionExpressionBase>();
				var labelExpressions = adhocI.FilterExpressions.OfType<LabelConditionExpression>();

				var toBeRemovedExpressions = new List<IFilterExpression>();
				foreach (var areaItem in removedAreaItems)
				{
					var measureViewModel = areaItem as IMeasureViewModel;
					if (measureViewModel != null)
					{
						var expressionsToRemove = valueExpressions.Where(e => e.Measure.UniqueName == measureViewModel.Measure.UniqueName);

						foreach (var expressionToRemove in expressionsToRemove)
						{
							toBeRemovedExpressions.Add(expressionToRemove);
						}
					}

					var filterViewModel = areaItem as IFilterViewModel;
					if (filterViewModel != null)
					{
						var expressionsToRemove = labelExpressions.Where(e => e.Level.ParentHierarchy.UniqueName == filterViewModel.Hierarchy.UniqueName);

						foreach (var expressionToRemove in expressionsToRemove)
						{
							toBeRemovedExpressions.Add(expressionToRemove);
						}

						var valueExpressionsToRemove = valueExpressions.Where(e => e.Level.ParentHierarchy.UniqueName == filterViewModel.Hierarchy.UniqueName);

						foreach (var expressionToRemove in valueExpressionsToRemove)
						{
							toBeRemovedExpressions.Add(expressionToRemove);
						}
					}
				}

				if (toBeRemovedExpressions.Count > 0)
				{
					// Except uses set semantics, so duplicate expressions that remain are also
					// collapsed into one.
					var filteredExpressions = adhocI.FilterExpressions.Except(toBeRemovedExpressions);
					adhocI.FilterExpressions = filteredExpressions;
				}
			}
		}

		/// <summary>
		/// IsInitializing is cleared first; otherwise the Database setter would only store the
		/// pending value again instead of applying it.
		/// </summary>
		protected override void EndInitialization()
		{
			this.IsInitializing = false;
			this.Database = _initialDatabaseValue;
			base.EndInitialization();
		}

		protected void OnInitXmlaMethod(InitXmlaMethodEventArgs args)
		{
			if (this.InitXmlaMethod != null)
				this.InitXmlaMethod(this, args);
		}

		/// <summary>
		/// Unhooks the outgoing provider so its InitXmlaMethod no longer reaches this source.
		/// OnDataProviderChanged hooks the incoming one.
		/// </summary>
		protected override void OnDataProviderChanging()
		{
			base.OnDataProviderChanging();
			XmlaDataProvider provider = this.DataProvider as XmlaDataProvider;
			if (provider != null)
			{
				provider.InitXmlaMethod -= this.InitXmlaSoapMethod;
			}
		}

		/// <summary>
		/// Pushes locally held credentials into the new provider's settings before wiring the relay
		/// for InitXmlaMethod.
		/// </summary>
		protected override void OnDataProviderChanged()
		{
			SetProviderConnectionCredentials();
			XmlaDataProvider provider = this.DataProvider as XmlaDataProvider;
			if (provider != null)
			{
				provider.InitXmlaMethod += this.InitXmlaSoapMethod;
			}
		}

		/// <summary>
		/// Each build gets a fresh command from the container, bound to the provider's connection.
		/// The cast requires an XmlaDataProvider.
		/// </summary>
		protected virtual XmlaCommand GetXmlaCommand()
		{
			return OlapContainer<XmlaCommand>.Instance.Resolve(((XmlaDataProvider)this.DataProvider).Connection);
		}
		#endregion

		#region Private methods
		/// <summary>
		/// The flag skips one slicer reference refresh when QueryUpdateSlicersState has just sent
		/// those queries. It is then set again, so the next build refreshes as usual.
		/// </summary>
		protected override void BuildDataAsync()
		{
			//Update slicers reference state
			if (_updateSlicersReferenceState)
				UpdateSlicersReferenceState(null);
			_updateSlicersReferenceState = true;

			base.BuildDataAsync();			
		}

		/// <summary>
		/// Runs on the background worker. The layout state arrives as e.Argument, the query is
		/// built, and the command runs asynchronously while this thread waits for the completion
		/// handler to clear _buildDataWorking.
		/// </summary>
		protected override void BuildDataInternal(DataSourceBase.BackgroundWorker backgroundWorker, DataSourceBase.DoWorkEventArgs e)
		{
			lock (_buildDataLocker)
			{
				_dataSourceState = (DataSourceState)e.Argument;
				InitializeQuery();
				_buildDataException = null;
				
				_buildDataEventArgs = e;
				_buildDataWorking = true;
				XmlaCommand command = GetXmlaCommand();
				command.UseNativeNonNumericValues = this.UseNativeNonNumericValues;
				command.InitXmlaMethod += InitXmlaSoapMethod;
				command.ExecuteCommandCompleted += XmlaCommandExecuteCommandCompleted;
				command.ExecuteCommandAsync(CurrentQuery);
				// The thread checks for cancellation every 300 ms, so a cancel takes effect within
				// roughly that delay. The command is then cancelled and both handlers are removed.
				while (_buildDataWorking)
				{
					if (backgroundWorker.CancellationPending)
					{
						_buildDataWorking = false;
						// A cancelled build is reported as cancelled, with no result and no
						// error.
						e.Cancel = true;
						command.ExecuteCommandCancelAsync();
						command.InitXmlaMethod -= InitXmlaSoapMethod;
						command.ExecuteCommandCompleted -= XmlaCommandExecuteCommandCompleted;
						return;
					}
					Thread.Sleep(300);
				}
				// Cancellation may arrive after the command has finished; the build is still
				// reported as cancelled and any stored error is discarded.
				if (backgroundWorker.CancellationPending)
				{
					_buildDataWorking = false;
					e.Cancel = true;
					command.ExecuteCommandCancelAsync();
					command.InitXmlaMethod -= InitXmlaSoapMethod;
					command.ExecuteCommandCompleted -= XmlaCommandExecuteCommandCompleted;
				}
				else
				{
					// A command error is rethrown here so that it leaves the worker as the build's
					// failure instead of being lost on the callback thread.
					if (_buildDataException != null)
						throw _buildDataException;
				}
            }
		}

		/// <summary>
		/// Columns use the column axis settings and every other context uses the row settings; both
		/// providers read the current layout snapshot and expansion mode.
		/// </summary>
		protected virtual IMdxDimensionAxisProvider GetDimensionAxisProvider(ExecutionContext context)
		{
			if (context == ExecutionContext.Columns)
				return new MdxDimensionAxisProvider(_dataSourceState, this.HierarchyExpansionMode, _mdxSettings.ColumnsAxisSettings);
			else
				return new MdxDimensionAxisProvider(_dataSourceState, this.HierarchyExpansionMode, _mdxSettings.RowsAxisSettings);
		}

		/// <summary>
		/// The provider receives a list copy of the current slicers, so slicers added later do not
		/// affect this build's slicer axis.
		/// </summary>
		protected virtual IMdxAxisProvider GetSlicerAxisProvider()
		{
			return new MdxSlicerAxisProvider(this, _dataSourceState, _mdxSettings.SlicerAxisSettings, this.GetSlicers().ToList());
		}

		/// <summary>
		/// Calculated members are derived from all four areas of the snapshot, not only from the
		/// visible axes.
		/// </summary>
		protected virtual IMdxCalculatedMembersCacheProvider GetCalculatedMembersCacheProvider()
		{
			return new MdxCalculatedMembersCacheProvider(
					_dataSourceState.Columns,
					_dataSourceState.Rows,
					_dataSourceState.Filters,
					_dataSourceState.Measures);
		}

		/// <summary>
		/// Collapses a member by copying every set of the axis except those whose element at the
		/// member's tuple position is a children element for the member or any of its resolved
		/// descendants. All other sets are kept as they are.
		/// </summary>
		private IMdxAxis ShrinkChildrenOfMember(TupleResolver tupleResolver, IMdxAxis axisToShrink, IMember member, MdxAxisSettings mdxSettings)
		{
			IPositionItem<string, Object> actionMember = (IPositionItem<string, Object>)member;
			IPosition<string, Object> memberPos = actionMember.Position;
			IList<string> memberKeys = memberPos.GetItems().Select(i => i.Key).ToList();
			IEnumerable<PositionItemInfo<string, Object>> actionMemberChildren = tupleResolver.GetChildren(memberPos, memberPos.IndexOf(actionMember));
			IList<string> actionMemberChildrenKeys = actionMemberChildren.Select(tii => tii.Key).ToList();
			// The member's own name is included, because its children element carries the member's
			// own unique name.
			actionMemberChildrenKeys.Add(member.UniqueName);

			// A new axis keeps the original index, so the stored axis is replaced rather than
			// edited.
			IMdxAxis shrinkedAxis = new MdxAxis(axisToShrink.AxisIndex, mdxSettings);
			var memberIndex = member.Tuple.Members.IndexOf(member);

			foreach (var mdxSet in axisToShrink.GetMdxSets())
			{
				var valid = true;
				var i = 0;

				foreach (var mdxElement in mdxSet.GetMdxElements())
				{
					// For example, with memberIndex 1, a set whose element 1 is the children
					// element of the collapsed member, or of one of its children, is dropped.
					if (i == memberIndex)
					{
						var childrenElement = mdxElement as MdxChildrenCollectionElement;
						if (childrenElement != null)
						{
							if (actionMemberChildrenKeys.Contains(childrenElement.ElementUniqueName))
							{
								valid = false;
								break;
							}
						}
					}

					// An earlier single element that differs from the member's position key ends
					// the scan, and the set stays valid, because it belongs to another branch.
					if (i < memberIndex)
					{
						var singleElement = mdxElement as MdxSingleElement;
						if (singleElement != null)
						{
							var memberKey = memberKeys[i];
							if (memberKey != singleElement.ElementUniqueName)
							{
								break;
							}
						}
					}
					
					i ++;

					// Elements after the member's position never affect the decision.
					if (i > memberIndex)
						break;
				}

				if (valid)
					shrinkedAxis.AddSet(mdxSet);
			}

			return shrinkedAxis;
		}

		/// <summary>
		/// Wraps the base snapshot in this class's state so that the current ad-hoc filter
		/// expressions travel with the layout into InitializeQuery and later work.
		/// </summary>
		protected override DataSourceBase.DataSourceState GetDataSourceState(Work work)
		{
			var dataSourceState = base.GetDataSourceState(work);
			var newDataSourceState = 
				new DataSourceState(
					dataSourceState.Rows, 
					dataSourceState.Columns, 
					dataSourceState.Filters, 
					dataSourceState.Measures, 
					dataSourceState.MeasureListIndex,
					dataSourceState.MeasureListLocation, 
					dataSourceState.RawResult, 
					dataSourceState.SwitchAxisMemberResult)
				{
					FilterExpressions = ((Infragistics.Olap.Data.ISupportFilters)this).FilterExpressions
				};

			return newDataSourceState;
		}

		/// <summary>
		/// A full build creates both axes anew and stores them. An expand or collapse changes only
		/// the axis it targets and reuses the other stored axis. The slicer axis always gets index
		/// 2.
		/// </summary>
		protected override void InitializeQuery()
		{
			if (_mdxSettings == null)
				_mdxSettings = new MdxSettings();

			var columnsDimAxisProvider = (MdxDimensionAxisProvider)GetDimensionAxisProvider(ExecutionContext.Columns);
			var rowsDimAxisProvider = (MdxDimensionAxisProvider)GetDimensionAxisProvider(ExecutionContext.Rows);
			IMdxAxis columnsMdxAxis = null, rowsMdxAxis = null;
			if (_dataSourceState.SwitchAxisMemberResult == null)
			{
				_columnsMdxAxis = columnsDimAxisProvider.CreateAxis(0);
				_rowsMdxAxis = rowsDimAxisProvider.CreateAxis(1);
				columnsMdxAxis = _columnsMdxAxis;
				rowsMdxAxis = _rowsMdxAxis;
			}
			else
			{
				if (_dataSourceState.SwitchAxisMemberResult.ExecutionContext == ExecutionContext.Columns)
				{
					if (_dataSourceState.SwitchAxisMemberResult.SwitchAction == SwitchAxisMemberAction.Expand
						|| _dataSourceState.SwitchAxisMemberResult.SwitchAction == SwitchAxisMemberAction.ExpandReverse)
					{
						// Expand builds the extended axis into a local that goes into the query;
						// this code does not reassign the stored _columnsMdxAxis field here.
						columnsMdxAxis = columnsDimAxisProvider.ExtendAxis(_columnsMdxAxis, 0);
					}
					else
					{
						// Collapse needs the tuple resolver of the last raw result to find the
						// member's descendants; the shrunk axis replaces the stored one.
						var member = _dataSourceState.SwitchAxisMemberResult.TupleMember;
						_columnsMdxAxis = ShrinkChildrenOfMember(
							_dataSourceState.RawResult.ColumnAxis.TupleResolver, _columnsMdxAxis, member, _mdxSettings.ColumnsAxisSettings);
						columnsMdxAxis = _columnsMdxAxis;
					}

					rowsMdxAxis = _rowsMdxAxis;
				}
				else
				{
					if (_dataSourceState.SwitchAxisMemberResult.SwitchAction == SwitchAxisMemberAction.Expand
						|| _dataSourceState.SwitchAxisMemberResult.SwitchAction == SwitchAxisMemberAction.ExpandReverse)
					{
						rowsMdxAxis = rowsDimAxisProvider.ExtendAxis(_rowsMdxAxis, 1);
					}
					else
					{
						var member = _dataSourceState.SwitchAxisMemberResult.TupleMember;
						_rowsMdxAxis = ShrinkChildrenOfMember(
							_dataSourceState.RawResult.RowAxis.TupleResolver, _rowsMdxAxis, member, _mdxSettings.RowsAxisSettings);
						rowsMdxAxis = _rowsMdxAxis;
					}

					columnsMdxAxis = _columnsMdxAxis;
				}

				// With ad-hoc filters present, the switch result is cleared and the query falls
				// back to the stored axes, matching the deferred switch path in
				// SwitchMemberWorkStartAction.
				var filtersSupport = (Infragistics.Olap.Data.ISupportFilters)this;
				bool hasFilterExpressions = filtersSupport.FilterExpressions != null && filtersSupport.FilterExpressions.Count() > 0;
				if (hasFilterExpressions)
				{
					_dataSourceState.SwitchAxisMemberResult = null;
					columnsMdxAxis = _columnsMdxAxis;
					rowsMdxAxis = _rowsMdxAxis;
				}
			}

			var slicerDimAxisProvider = GetSlicerAxisProvider();
			var slicerMdxAxis = slicerDimAxisProvider.CreateAxis(2);
			var calculatedMembersCacheProvider = GetCalculatedMembersCacheProvider();
			var calculatedMembersCache = calculatedMembersCacheProvider.GetCalculatedMembersCache();

			// The query constructor receives rows first and columns second, then the slicer axis,
			// settings, calculated-members cache and cube.
			CurrentQuery = new Infragistics.Olap.Data.Xmla.SqlAnalysisServices2008.Query(rowsMdxAxis, columnsMdxAxis,
			   slicerMdxAxis, _mdxSettings, calculatedMembersCache, this.Cube);
		}

		/// <summary>
		/// Both handlers are removed before the result is stored. _buildDataWorking is cleared
		/// last, so the polling loop never exits before the result or error is in place.
		/// </summary>
		protected void XmlaCommandExecuteCommandCompleted(Object sender, ExecuteCommandCompletedEventArgs e)
		{
			var command = (XmlaCommand)sender;
			command.InitXmlaMethod -= InitXmlaSoapMethod;
			command.ExecuteCommandCompleted -= XmlaCommandExecuteCommandCompleted;
			if (e.Error != null)
			{
				_buildDataException = e.Error;
			}
			else
			{
				_buildDataEventArgs.Result = e.Result;
			}
			_buildDataWorking = false;
		}

		/// <summary>
		/// Sort descriptors are cleared on every cube change, after the base has handled it.
		/// </summary>
		protected override void OnCubeChanged()
		{
			base.OnCubeChanged();
			this.SortDescriptors.Clear();
		}

		/// <summary>
		/// Databases and the loaded flag change only when a successful, non-cancelled result holds
		/// at least one database; an empty list leaves the previous state in place.
		/// </summary>
		protected override void OnSchemaLoaded(LoadSchemaCompletedEventArgs e)
		{
			base.OnSchemaLoaded(e);
			if (e.Error == null && !e.Cancelled && e.Result != null)
			{
				var databases = new ObservableCollection<IDatabase>();
				var result = (Data.Xmla.SqlAnalysisServices2008.OlapSchema)e.Result;
				foreach (IDatabase dataBase in result.Database)
				{
					databases.Add(dataBase);
				}
				if (databases.Count > 0)
				{
					_databasesLoaded = true;
					var previousDatabase = Database;
					// Replacing the list can affect what Database reports, so a change
					// notification is raised if it differs from the value read before.
					Databases = new OlapElementCollection<IDatabase>(databases);
					if (previousDatabase != this.Database)
						OnPropertyChanged("Database");
					// A pending name from initialization is applied only when no database is
					// selected yet.
					if (_initialDatabaseValue != null && this.Database == null)
						Database = Databases[_initialDatabaseValue.Name];
				}
			}
		}

		/// <summary>
		/// Reads the initial string of the area collection, matches hierarchies of the current
		/// cube, and queues each one in order. Hierarchies without preselected members are added at
		/// once; hierarchies with them are inserted later, at their original position, by
		/// DataProvider_LoadHierarchyMembersCompleted.
		/// </summary>
		protected override void UpdateHierarchiesCollection(AreaItemsCollection hierarchiesCollection)
		{
			var stringComponent = hierarchiesCollection.InitialValue;
			//Dictionary for holding initial FilterViewModel and prefilter members.
			IDictionary<IFilterViewModel, MatchCollection> hierarchyMatchesDict = new Dictionary<IFilterViewModel, MatchCollection>();
			if (stringComponent != null)
			{
				// Each match is one hierarchy with its optional brace group. For example,
				// [Date].[Calendar]{[Date].[Calendar].[2005]} yields a single match covering the
				// whole text.
				var matches = Regex.Matches(stringComponent, PreLoadedMembersPattern + PreFilteredMemberGroupsPattern);
				foreach (Match match in matches)
				{
					var memberPart = match.Value;
					// Matching again without the brace pattern leaves only the hierarchy name,
					// [Date].[Calendar] in the example, which is compared with hierarchy unique
					// names.
					Match memberMatch = Regex.Match(memberPart, PreLoadedMembersPattern);
					var hierarchy =
					(from d in Cube.Dimensions
					from h in d.Hierarchies
					where h.UniqueName == memberMatch.Value
					select h).FirstOrDefault();
					//Check if such hierarchy exist in cube
					if (hierarchy != null)
					{
						var prefilteredMemberGroup = Regex.Match(memberPart, PreFilteredMemberGroupPattern);
						var filterViewModel = GetFilterViewModelFromHierarchy(hierarchy);
						if (filterViewModel == null)
							filterViewModel = OlapContainer<IFilterViewModel>.Instance.Resolve(this.DataProvider.ConnectionSettings, this, ((XmlaDataProvider)this.DataProvider).Connection, Cube, hierarchy);

						this.HasInitializationData = true;
						MatchCollection membersPreFilterStrings = null;
						if (!string.IsNullOrEmpty(prefilteredMemberGroup.Value))
						{
							// The optional & after a dot also accepts key references such as
							// [Date].[Calendar].&[2005]. Each bracketed run in the group becomes
							// one match, so a group with two comma-separated members yields two
							// matches.
							const string PreFilteredMembersPattern = @"(\[.+?\][\.]?[&]?)+";
							membersPreFilterStrings = Regex.Matches(prefilteredMemberGroup.Value, PreFilteredMembersPattern);
						}
						// The grid refresh is held back while any prefilter is pending. The last
						// completion handler recalculates this flag.
						if (membersPreFilterStrings != null && membersPreFilterStrings.Count > 0)
							this.SkipRefreshGrid = true;
						hierarchyMatchesDict.Add(filterViewModel, membersPreFilterStrings);
					}
				}
				// The index counts every matched hierarchy, so a delayed insertion lands where it
				// appeared in the initial string.
				int areaItemIndex = 0;
				foreach (var filterViewModel in hierarchyMatchesDict.Keys.ToList())
				{
					var matchCollection = hierarchyMatchesDict[filterViewModel];
					// A prefiltered model is registered and loaded, but not yet added to the
					// collection. The completion handler applies the selection and inserts it.
					if (matchCollection != null && matchCollection.Count > 0)
					{
						filterViewModel.LoadFilterMembersCompleted += DataProvider_LoadHierarchyMembersCompleted;
						
						var prefilterInfo = new XmlaDataSource.PrefilterInfo
						{
							AreaItemIndex = areaItemIndex,
							AreaItemsCollection = hierarchiesCollection,
							PrefilterMatchCollection = matchCollection
						};
						_filterViewModelPrefilters.Add(filterViewModel, prefilterInfo);

						RegisterFilterViewModel(filterViewModel, filterViewModel.Hierarchy);
						filterViewModel.AttachToProvider();
						filterViewModel.DataProvider.LoadMembersAsync(Cube, filterViewModel.Hierarchy);		
					}
					else
					{
						filterViewModel.LoadFilterMembersAsync();
						hierarchiesCollection.Add(filterViewModel);
					}
					areaItemIndex++;
				}
			}
		}

		/// <summary>
		/// Applies the stored prefilter once a model's members are loaded. It then inserts the
		/// model at its recorded position, keeps the measure list at its desired index, and
		/// continues the pending work when no other prefilter remains.
		/// </summary>
		private void DataProvider_LoadHierarchyMembersCompleted(Object sender, AsyncCompletedEventArgs e)
		{
			var viewModel = sender as IFilterViewModel;
			if (viewModel == null) return;
			
			viewModel.LoadFilterMembersCompleted -= DataProvider_LoadHierarchyMembersCompleted;

			XmlaDataSource.PrefilterInfo prefilterInfo;
			if (_filterViewModelPrefilters.TryGetValue(viewModel, out prefilterInfo))
			{
				var matchCollection = prefilterInfo.PrefilterMatchCollection;
				// Each root member is first cleared. Matches are then looked up among its
				// descendants, not the root itself, and the ancestors of each selected member are
				// expanded so the selection is visible.
				foreach (var fm in viewModel.FilterMembers)
				{
					fm.IsSelected = false;
					foreach (Match setMatch in matchCollection)
					{
						var member1 = FindFilterMember(fm, setMatch.Value);
						if (member1 != null)
						{
							member1.IsSelected = true;
							var parentMember = member1.ParentMember;
							while (parentMember != null)
							{
								parentMember.IsExpanded = true;
								parentMember = parentMember.ParentMember;
							}
						}
					}
					// A lone root that stays unselected with pending changes is rolled back rather
					// than committed, so the hierarchy is not left with nothing selected.
					if (fm.HasPendingChanges && fm.IsSelected == false && viewModel.FilterMembers.Count == 1)
					{
						fm.RollbackChanges();
					}
				}
				if (viewModel.HasPendingChanges)
				{
					viewModel.CommitChanges();
				}
				_filterViewModelPrefilters.Remove(viewModel);

				var hierarchiesCollection = prefilterInfo.AreaItemsCollection;
				int areaItemIndex = prefilterInfo.AreaItemIndex;

				// The measure list occupies a slot in this collection only when there are at least
				// two measures and the list lives on the same area.
				bool isOriginallyMeasureList = this.Measures.Count > 1 &&
					((this.MeasureListLocation == Infragistics.Olap.Core.MeasureListLocation.Rows &&
					hierarchiesCollection == this.Rows) ||
					(this.MeasureListLocation == Infragistics.Olap.Core.MeasureListLocation.Columns &&
					hierarchiesCollection == this.Columns));

				if (isOriginallyMeasureList)
				{
					// When the measure list is already at its desired index, positions at or after
					// it shift by one. For example, MeasureListIndex 1 and a recorded index 1
					// insert at 2.
					if (this.MeasureListIndex == this.DesiredMeasureListIndex)
					{
						if (areaItemIndex >= this.MeasureListIndex)
							areaItemIndex++;
					}
				}

				// An index past the end appends instead of throwing.
				if (areaItemIndex > hierarchiesCollection.Count)
				{
					hierarchiesCollection.Add(viewModel);
				}
				else
				{
					hierarchiesCollection.Insert(areaItemIndex, viewModel);
				}

				// If the measure list is not at its desired place, it is removed and reinserted
				// there. An out-of-range desired index appends it. The switching flag stops the
				// area change handlers from dropping filter expressions during the move.
				if (isOriginallyMeasureList)
				{
					if (this.DesiredMeasureListIndex != this.MeasureListIndex)
					{
						IsSwitchingAreaItemLocation = true;
						hierarchiesCollection.RemoveAt(this.MeasureListIndex);
						if (this.DesiredMeasureListIndex < 0 || this.DesiredMeasureListIndex > hierarchiesCollection.Count)
						{
							hierarchiesCollection.Add(this.MeasureListViewModel);
						}
						else
						{
							hierarchiesCollection.Insert(this.DesiredMeasureListIndex, this.MeasureListViewModel);
						}
						IsSwitchingAreaItemLocation = false;
					}
				}

				// The grid stays suppressed until the last pending prefilter completes; only then
				// does the current work continue, and only if layout updates are not deferred.
				this.SkipRefreshGrid = _filterViewModelPrefilters.Count > 0;
				if (!this.DeferredLayoutUpdate && !this.SkipRefreshGrid)
				{
					QueryContinueCurrentWork();
				}
			}
		}

		/// <summary>
		/// Searches depth first below the given member, checking one level of direct children
		/// before descending into each child in turn. It returns null when nothing matches or the
		/// member has no children.
		/// </summary>
		private IFilterMember FindFilterMember(IFilterMember parentFilterMember, string lookupMemberName)
		{
			if (parentFilterMember.FilterMembers == null || parentFilterMember.FilterMembers.Count == 0)
				return null;

			var foundFilterMember = parentFilterMember.FilterMembers.FirstOrDefault(fm => fm.Member.UniqueName == lookupMemberName);
			if (foundFilterMember != null) return foundFilterMember;
			foreach (var fm in parentFilterMember.FilterMembers)
			{
				foundFilterMember = FindFilterMember(fm, lookupMemberName);
				if (foundFilterMember != null) return foundFilterMember;
			}

			return null;
		}

		/// <summary>
		/// Ends a deferred switch. The pending entry is removed, and the current work continues so
		/// the switch can finish now that the filter member has loaded.
		/// </summary>
		private void SwitchAxisMemberLoadFilterMembersCompleted(Object sender,
			AsyncCompletedEventArgs e)
		{
			var viewModel = sender as IFilterViewModel;
			var filterMember = (IFilterMember)e.UserState;
			if (viewModel != null)
			{
				viewModel.LoadFilterMembersCompleted -= SwitchAxisMemberLoadFilterMembersCompleted;
				var args = _waitFilterLoadings[filterMember];
				_waitFilterLoadings.Remove(filterMember);
				QueryContinueCurrentWork();
			}
		}

		private void InitXmlaSoapMethod(Object sender, InitXmlaMethodEventArgs e)
		{
			this.OnInitXmlaMethod(e);
		}

		/// <summary>
		/// Credentials are copied only when both XMLA settings and a locally held value exist; null
		/// never overwrites the settings.
		/// </summary>
		private void SetProviderConnectionCredentials()
		{
			if (XmlaConnectionSettings != null && _credentials != null)
				XmlaConnectionSettings.Credentials = _credentials;
		}
		#endregion

        public static void RegisterResources(string name, System.Reflection.Assembly assembly)
        {
            SR.AddResource(name, assembly);
        }

        public static void UnregisterResources(string name)
        {
            SR.RemoveResource(name);
        }

		#region IPivotDataSlicerProvider Members
		/// <summary>
		/// The slicer provider counts as initialized only after the base initialization has run,
		/// and slicers are notified through SlicerProviderInitialized.
		/// </summary>
		protected override void OnInitialized()
		{
			base.OnInitialized();

			IsSlicerProviderInitialized = true;
			if (SlicerProviderInitialized != null)
				SlicerProviderInitialized(this, EventArgs.Empty);
		}
		public event EventHandler<EventArgs> SlicerProviderInitialized;

		public IOlapViewModel OlapViewModel
		{
			get
			{
				return this;
			}
		}

		public bool IsSlicerProviderInitialized { get; private set; }

		/// <summary>
		/// The same slicer added twice is kept once.
		/// </summary>
		public void AddSlicer(IPivotDataSlicer slicer)
		{
			if (!_slicersCache.Contains(slicer))
				_slicersCache.Add(slicer);
		}

		/// <summary>
		/// SlicerProvider is cleared only for a slicer that was actually in the cache.
		/// </summary>
		public void RemoveSlicer(IPivotDataSlicer slicer)
		{
			if (_slicersCache.Remove(slicer))
				slicer.SlicerProvider = null;
		}

		/// <summary>
		/// Looks only in rows, then columns; a hierarchy placed only in the filter area returns
		/// null here.
		/// </summary>
		private FilterViewModelBase GetFilterViewModel(IHierarchy hierarchy)
		{
			if (hierarchy == null)
				return null;

			var filterViewModel =
				Rows.OfType<FilterViewModelBase>().FirstOrDefault(fvm => fvm.Hierarchy == hierarchy) ??
				Columns.OfType<FilterViewModelBase>().FirstOrDefault(fvm => fvm.Hierarchy == hierarchy);

			return filterViewModel;
		}

		/// <summary>
		/// Marks the changed hierarchy's model dirty and recomputes reference exclusion for the
		/// other slicers. If any query was sent, the next BuildDataAsync skips its own refresh.
		/// </summary>
		public void QueryUpdateSlicersState(IPivotDataSlicer changeSource, IEnumerable<IPivotDataSlicerItem> changedSlicerItems)
		{
			if (changeSource != null)
			{
				var slicerFilterViewModel = GetFilterViewModel(changeSource.GetTargetHierarchy());
				if (slicerFilterViewModel != null)
				{
					slicerFilterViewModel.IsDirty = true;
				}
			}
			if (UpdateSlicersReferenceState(changeSource))
				_updateSlicersReferenceState = false;
		}

		public IEnumerable<IPivotDataSlicer> GetSlicers()
		{
			return _slicersCache.GetItems<IPivotDataSlicer>();
		}

		/// <summary>
		/// Returns null, not an empty sequence, when no cube is set.
		/// </summary>
		public IEnumerable<IHierarchy> GetHierarchies()
		{
			if (this.Cube != null)
				return
					from d in this.Cube.Dimensions
					from h in d.Hierarchies
					select h;
			return null;
		}

		public IEnumerable<ILevel> GetLevels(IHierarchy hierarchy)
		{
			if (hierarchy != null)
				return hierarchy.Levels;

			return null;
		}

		/// <summary>
		/// Produces filter sources for one level, ordered by caption, through
		/// GetFilterSourcesCompleted. Depending on what has loaded, it answers at once, waits for
		/// the model's members, or first loads the hierarchy's members from the provider.
		/// </summary>
		public void GetFilterSourcesAsync(ILevel level)
		{
			var deepLevel = (Level)level;

			if (deepLevel.IsLoaded)
			{
				var levelHierarchy = level.ParentHierarchy;
				var filterViewModel = GetFilterViewModelFromHierarchy(levelHierarchy);

				if (filterViewModel == null)
				{
					filterViewModel = this.CreateFilterViewModel(levelHierarchy);
					RegisterFilterViewModel(filterViewModel, levelHierarchy);
				}

				// Levels requested while the model is still loading accumulate under their
				// hierarchy. Removing the handler before adding it keeps a single subscription
				// however many levels wait.
				if (filterViewModel.FilterMembers == null)
				{
					if (!_waitSlicerFilterViewModelToLoad.ContainsKey(levelHierarchy))
					{
						_waitSlicerFilterViewModelToLoad.Add(
							new KeyValuePair<IHierarchy, IList<ILevel>>(levelHierarchy, new List<ILevel> { level }));
					}
					else
					{
						_waitSlicerFilterViewModelToLoad[levelHierarchy].Add(level);
					}
					filterViewModel.LoadFilterMembersCompleted -= Slicer_LoadFilterMembersCompleted;
					filterViewModel.LoadFilterMembersCompleted += Slicer_LoadFilterMembersCompleted;
				}
				else
				{
					// Members down to the requested level depth are walked first, so
					// GetFilterMember can find each level member.
					foreach (var fm in filterViewModel.FilterMembers)
					{
						EnsureFilterViewModelMembers(fm, level.Depth);
					}

					IList<IFilterSource> filterSources = new List<IFilterSource>();
					foreach (IMember m in level.Members.OrderBy(m => m.Caption))
					{
						var fm = filterViewModel.GetFilterMember(m);
						filterSources.Add(fm.FilterSource);
					}
					if (GetFilterSourcesCompleted != null)
						GetFilterSourcesCompleted(
							this, new GetFilterSourcesCompletedEventArgs(filterSources, null, false, level));
				}
			}
			else
			{
				// The first wait subscribes to the provider, and only one member load runs per
				// hierarchy; later requests for the same hierarchy are queued on that load.
				if (!_waitSlicerHierarchiesToLoad.ContainsKey(level.ParentHierarchy))
				{
					if (_waitSlicerHierarchiesToLoad.Count == 0)
						DataProvider.LoadMembersCompleted +=
							SlicerProvider_LoadHierarchyMembersCompleted;
					_waitSlicerHierarchiesToLoad.Add(
						level.ParentHierarchy, new List<ILevel> { level });

					DataProvider.LoadMembersAsync(Cube, level.ParentHierarchy);
				}
				else
				{
					_waitSlicerHierarchiesToLoad[level.ParentHierarchy].Add(level);
				}
			}
		}

		/// <summary>
		/// Walks down while the member is shallower than levelDepth, setting IsExpanded to true
		/// while its children are visited and restoring the earlier value afterwards. For
		/// levelDepth 2, a depth-0 root and its depth-1 children are expanded in turn, and depth-2
		/// members stop the walk.
		/// </summary>
		private void EnsureFilterViewModelMembers(IFilterMember parentFilterMember, int levelDepth)
		{
			if (levelDepth > parentFilterMember.Member.LevelDepth)
			{
				var orig = parentFilterMember.IsExpanded;
				parentFilterMember.IsExpanded = true;
				foreach (var fm in parentFilterMember.FilterMembers)
				{
					EnsureFilterViewModelMembers(fm, levelDepth);
				}
				parentFilterMember.IsExpanded = orig;
			}
		}

		/// <summary>
		/// Ignores loads for hierarchies that were not requested. The provider handler is removed
		/// once no hierarchy waits. The requested levels are then served, or handed on to wait for
		/// the model's members.
		/// </summary>
		private void SlicerProvider_LoadHierarchyMembersCompleted(Object sender,
			AsyncCompletedEventArgs e)
		{
			var hierarchy = e.UserState as Hierarchy;
			if (hierarchy == null || !_waitSlicerHierarchiesToLoad.ContainsKey(hierarchy))
				return;

			var slicers = _waitSlicerHierarchiesToLoad[hierarchy];
			_waitSlicerHierarchiesToLoad.Remove(hierarchy);
			if (_waitSlicerHierarchiesToLoad.Count == 0)
				DataProvider.LoadMembersCompleted -=
					SlicerProvider_LoadHierarchyMembersCompleted;

			var filterViewModel = GetFilterViewModelFromHierarchy(hierarchy);
			if (filterViewModel == null)
			{
				filterViewModel = this.CreateFilterViewModel(hierarchy);
				RegisterFilterViewModel(filterViewModel, hierarchy);
			}

			// If the hierarchy is already waiting for its model, the existing level list is kept
			// and the levels from this load are not added.
			if (filterViewModel.FilterMembers == null)
			{
				if (!_waitSlicerFilterViewModelToLoad.ContainsKey(hierarchy))
				{
					_waitSlicerFilterViewModelToLoad.Add(
						new KeyValuePair<IHierarchy, IList<ILevel>>(hierarchy, slicers));
				}
				filterViewModel.LoadFilterMembersCompleted -= Slicer_LoadFilterMembersCompleted;
				filterViewModel.LoadFilterMembersCompleted += Slicer_LoadFilterMembersCompleted;
			}
			else
			{
				if (GetFilterSourcesCompleted != null)
				{
					foreach (var level in slicers)
					{
						foreach (var fm in filterViewModel.FilterMembers)
						{
							EnsureFilterViewModelMembers(fm, level.Depth);
						}

						IList<IFilterSource> filterSources = new List<IFilterSource>();
						foreach (IMember m in level.Members.OrderBy(m => m.Caption))
						{
							var fm = filterViewModel.GetFilterMember(m);
							filterSources.Add(fm.FilterSource);
						}
						GetFilterSourcesCompleted(
							this, new GetFilterSourcesCompletedEventArgs(filterSources, null, false, level));
					}
				}
			}
		}

		/// <summary>
		/// The waiting levels for this hierarchy are taken and removed, then each is served the
		/// same way as in GetFilterSourcesAsync.
		/// </summary>
		private void Slicer_LoadFilterMembersCompleted(Object sender,
			AsyncCompletedEventArgs e)
		{
			var filterViewModel = (IFilterViewModel)sender;
			filterViewModel.LoadFilterMembersCompleted -= Slicer_LoadFilterMembersCompleted;
			var slicers = _waitSlicerFilterViewModelToLoad[filterViewModel.Hierarchy];
			_waitSlicerFilterViewModelToLoad.Remove(filterViewModel.Hierarchy);

			if (GetFilterSourcesCompleted != null)
			{
				foreach (var level in slicers)
				{
					foreach (var fm in filterViewModel.FilterMembers)
					{
						EnsureFilterViewModelMembers(fm, level.Depth);
					}

					IList<IFilterSource> filterSources = new List<IFilterSource>();
					foreach (IMember m in level.Members.OrderBy(m => m.Caption))
					{
						var fm = filterViewModel.GetFilterMember(m);
						filterSources.Add(fm.FilterSource);
					}
					if (GetFilterSourcesCompleted != null)
						GetFilterSourcesCompleted(
							this, new GetFilterSourcesCompletedEventArgs(filterSources, null, false, level));
				}
			}
		}

		public void ReleaseFilterSourceItems(ILevel level)
		{
			base.ReleaseFilterSourceItems(level, true);
		}

		/// <summary>
		/// Returns the unique names of selected members. A fully selected member stands for its
		/// whole subtree, and a partly selected one, with IsSelected null, is searched further.
		/// </summary>
		private IList<string> GetSelectedMembers(IFilterViewModel filterViewModel)
		{
			IList<string> selectedMembers = new List<string>();
			if (filterViewModel.FilterMembers != null)
			{
				GetSelectedMembers(filterViewModel.FilterMembers, selectedMembers);
			}
			return selectedMembers;
		}

		/// <summary>
		/// For example, a root with IsSelected null whose children are [A] true and [B] false
		/// yields only [A]; a root that is true yields just the root and is not searched further.
		/// </summary>
		private void GetSelectedMembers(IList<IFilterMember> filterMembers, IList<string> selectedMembers)
		{
			foreach (var filterMember in filterMembers)
			{
				var isSelected = filterMember.FilterSource.IsSelected;
				if (isSelected == true)
				{
					selectedMembers.Add(filterMember.Member.UniqueName);
				}
				else
				if (filterMember.FilterSource.IsSelected == null)
				{
					GetSelectedMembers(filterMember.FilterMembers, selectedMembers);
				}
			}
		}

		/// <summary>
		/// Only slicer items selected as true are listed; slicer items are flat, so there is no
		/// descent.
		/// </summary>
		private IList<string> GetSelectedMembers(IPivotDataSlicer slicer)
		{
			IList<string> selectedMembers = new List<string>();
			foreach (var si in slicer.Items)
			{
				var isSelected = si.FilterSource.IsSelected;
				if (isSelected == true)
				{
					selectedMembers.Add(si.FilterSource.Member.UniqueName);
				}
			}
			return selectedMembers;
		}

		/// <summary>
		/// Fills the selection map per hierarchy from columns, rows and filters, then merges each
		/// targeted slicer's selection into its hierarchy's entry. CleanSlicersChangeInfo must run
		/// first, because Add throws when a hierarchy is already present.
		/// </summary>
		protected virtual void CollectSlicersChangeInfo()
		{
			foreach (var areaItem in Columns)
			{
				var filterViewModel = areaItem as IFilterViewModel;
				if (filterViewModel != null)
				{
					var selectedMembers = GetSelectedMembers(filterViewModel);
					_slicersSelectedMembers.Add(filterViewModel.Hierarchy, selectedMembers);
				}
			}

			foreach (var areaItem in Rows)
			{
				var filterViewModel = areaItem as IFilterViewModel;
				if (filterViewModel != null)
				{
					var selectedMembers = GetSelectedMembers(filterViewModel);
					_slicersSelectedMembers.Add(filterViewModel.Hierarchy, selectedMembers);
				}
			}

			foreach (var areaItem in Filters)
			{
				var filterViewModel = areaItem as IFilterViewModel;
				if (filterViewModel != null)
				{
					var selectedMembers = GetSelectedMembers(filterViewModel);
					_slicersSelectedMembers.Add(filterViewModel.Hierarchy, selectedMembers);
				}
			}
			//Add slicers to _slicerSelectedMembers dictionary

			foreach (var slicer in GetSlicers())
			{
				if (slicer.TargetLevel != null)
				{
					var selectedMembers = GetSelectedMembers(slicer);
					//Add slicers to _slicerSelectedMembers dictionary
					IList<string> hierarchySelection;
					// A slicer on a hierarchy that is also in the layout contributes the union of
					// both selections; otherwise its own selection becomes the entry.
					if (_slicersSelectedMembers.TryGetValue(slicer.TargetHierarchy, out hierarchySelection))
					{
						hierarchySelection = hierarchySelection.Union(selectedMembers).ToList();
					}
					else
					{
						hierarchySelection = selectedMembers;
					}
					_slicersSelectedMembers[slicer.TargetHierarchy] = hierarchySelection;
				}
			}
		}

		protected virtual void CleanSlicersChangeInfo()
		{
			_slicersSelectedMembers.Clear();
		}

		private bool _updateSlicersReferenceState = true;
		/// <summary>
		/// Levels waiting for their hierarchy's members from the provider, keyed by hierarchy;
		/// while it is non-empty, the provider handler stays subscribed.
		/// </summary>
		private IDictionary<IHierarchy, IList<ILevel>> _waitSlicerHierarchiesToLoad =
			new Dictionary<IHierarchy, IList<ILevel>>();
		/// <summary>
		/// Levels waiting for a filter view model to finish loading its members.
		/// </summary>
		private IDictionary<IHierarchy, IList<ILevel>> _waitSlicerFilterViewModelToLoad =
			new Dictionary<IHierarchy, IList<ILevel>>();
		/// <summary>
		/// Selected member names per hierarchy, rebuilt by each UpdateSlicersReferenceState and
		/// read by GetSlicerStateQuery.
		/// </summary>
		private IDictionary<IHierarchy, IList<String>> _slicersSelectedMembers =
			new Dictionary<IHierarchy, IList<String>>();

		/// <summary>
		/// Rebuilds the selection map, then queries every targeted slicer, or, when a change source
		/// is given, only slicers on other hierarchies. A single slicer is always queried. It
		/// returns true if any query was sent.
		/// </summary>
		private bool UpdateSlicersReferenceState(IPivotDataSlicer changeSource)
		{
			var updateReferenceNeeded = false;
			CleanSlicersChangeInfo();
			CollectSlicersChangeInfo();
			var slicers = GetSlicers().ToList();
			foreach (var slicer in slicers)
			{
				if (slicer.TargetLevel != null && slicer.TargetHierarchy != null)
				{
					if (changeSource == null || slicers.Count <= 1 ||
						(slicer != changeSource && slicer.TargetHierarchy != changeSource.TargetHierarchy))
					{
						var result = UpdateSlicerReferenceState(slicer);
						updateReferenceNeeded = result ? true : updateReferenceNeeded;
					}
				}
			}

			return updateReferenceNeeded;
		}

		/// <summary>
		/// Builds an MDX query that lists each member of the slicer's level and whether it has data
		/// under the other selections and the measures. With several slicers, the target's own
		/// hierarchy is left out; with one slicer, only its own selection is used.
		/// </summary>
		protected virtual String GetSlicerStateQuery(IPivotDataSlicer target)
		{
			var filtersNumber = GetSlicers().Count();
			IList<IList<string>> membersSets;
			if (filtersNumber > 1)
			{
				membersSets = (from kvp in _slicersSelectedMembers
							   where kvp.Key != target.TargetHierarchy
							   select kvp.Value).ToList();
			}
			else
			{
				membersSets = (from kvp in _slicersSelectedMembers
							   where kvp.Key == target.TargetHierarchy
							   select kvp.Value).ToList();
			}

			// Nothing to intersect and no measures gives an empty string, which
			// UpdateSlicerReferenceState treats as nothing excluded.
			if (membersSets.Count == 0 && this.Measures.Count == 0)
				return String.Empty;

			var query = new StringBuilder();
			query.Append("WITH" + Environment.NewLine);
			//Calculated members
			var provider = new MdxCalculatedMembersCacheProvider(this.Columns, this.Rows, this.Filters, this.Measures);
			var cache = provider.GetCalculatedMembersCache();
			var calculatedMembers = MdxCalculatedMembersCache.GetCalculatedMembers(cache);
			if (!string.IsNullOrEmpty(calculatedMembers))
			{
				query.Append(calculatedMembers + Environment.NewLine);
			}
			//Create members sets
			var elementsSets = new List<String>();
			// Sets are named _Slicer0, _Slicer1 and so on; when there are measures, the measure
			// set takes the next number after the member sets.
			var setName = "_Slicer";
			for (int i = 0; i < membersSets.Count; i++)
			{
				var fullSetName = String.Format("{0}{1}", setName, i);
				elementsSets.Add(fullSetName);
				query.Append("SET " + fullSetName + " AS {");
				var names = membersSets[i];
				var hasFilter = false;
				foreach (string name in names)
				{
					if (hasFilter)
					{
						query.Append(", ");
					}
					query.Append(name);
					hasFilter = true;
				}
				query.Append("}" + Environment.NewLine);
			}
			//Create measures elements set
			if (this.Measures.Count > 0)
			{
				var measureFullSetName = String.Format("{0}{1}", setName, membersSets.Count);
				elementsSets.Add(measureFullSetName);
				query.Append("SET " + measureFullSetName + " AS {");
				var hasFilter = false;
				foreach (IAreaItemViewModel areaItem in this.Measures)
				{
					var measureViewModel = (IMeasureViewModel)areaItem;
					if (hasFilter)
					{
						query.Append(", ");
					}
					query.Append(measureViewModel.Measure.UniqueName);
					hasFilter = true;
				}
				query.Append("}" + Environment.NewLine);
			}
			//Create nonempty set
			query.Append("SET ExistingMembers AS NonEmpty(" + target.TargetLevel.UniqueName + ".Members, " + Environment.NewLine);

			// Sets are nested left to right. _Slicer0, _Slicer1 and _Slicer2 give
			// CrossJoin(CrossJoin(_Slicer0, _Slicer1), _Slicer2), and a single set is used as it
			// is.
			var intersectMeasure = false;
			var generateIntersect = new StringBuilder();
			foreach (string set in elementsSets)
			{
				if (intersectMeasure)
				{
					generateIntersect.Insert(0, "CrossJoin(");
					generateIntersect.Append(", ");
				}
				generateIntersect.Append(set);
				if (intersectMeasure)
				{
					generateIntersect.Append(")");
				}
				intersectMeasure = true;
			}
			query.Append(generateIntersect + ")" + Environment.NewLine);
			//Create selection state member
			query.Append("MEMBER [Measures].[SelectionState] AS Intersect(" + target.TargetHierarchy.UniqueName + ".CurrentMember, ExistingMembers).Count" + Environment.NewLine);
			// The intersect count is 1 when the current member survives NonEmpty and 0 otherwise;
			// the unique name column lets the reply be matched back to slicer items.
			query.Append("MEMBER [Measures].[UniqueNames] AS " + target.TargetHierarchy.UniqueName + ".CurrentMember.Unique_Name" + Environment.NewLine);
			//Select
			query.Append("SELECT" + Environment.NewLine);
			// Column 0 is the unique name and column 1 the selection state, which is the order
			// QueryUpdateSlicersState_RequestCompleted reads.
			query.Append("{[Measures].[UniqueNames], [Measures].[SelectionState]} ON 0," + Environment.NewLine);
			query.Append(target.TargetLevel.UniqueName + ".Members ON 1" + Environment.NewLine);
			query.Append("FROM [" + this.Cube.UniqueName + "]");
			var res = query.ToString();
			return res;
		}

		/// <summary>
		/// Sends the slicer's state query asynchronously and returns true; with no query, every
		/// item is marked not excluded and it returns false. A newer request for the same slicer
		/// replaces the stored client, so replies from older clients are ignored.
		/// </summary>
		protected virtual bool UpdateSlicerReferenceState(IPivotDataSlicer target)
		{
			string query = GetSlicerStateQuery(target);

			if (string.IsNullOrEmpty(query))
			{
				//Exclutive selection on all slicers. Or no other members selected.
				foreach (IPivotDataSlicerItem si in target.Items)
				{
					si.FilterSource.IsReferenceExcluded = false;
				}
				return false;
			}

			var connection = (XmlaDataProvider)this.DataProvider;

			XmlaSoapWebClient<ExecuteResponseResult> client;

			if (_slicerQueryUpdateClients.TryGetValue(target, out client))
			{
				_slicerQueryUpdateClients.Remove(target);
				//No need to cancel request because it will be tossed anyway.
			}

			client = connection.Connection.GetXmlaSoapWebClient<ExecuteResponseResult>();

			_slicerQueryUpdateClients[target] = client;

			client.RequestCompleted +=
				QueryUpdateSlicersState_RequestCompleted;

			var method = new XmlaSoapMethodExecute(query);
			method.MergeProperties(connection.Connection.XmlaConnectionSettings.ExecuteProperties);
			// Catalog and Cube are added from the current cube only when the connection's execute
			// properties do not already set them.
			if (!method.Properties.Contains("Catalog"))
				method.Properties.Add(new XmlaQueryProperty(

					"Catalog", this.Cube.CatalogName));
			if (!method.Properties.Contains("Cube"))
				method.Properties.Add(new XmlaQueryProperty(

					"Cube", this.Cube.UniqueName));

			var changeInfo =
				new XmlaDataSource.SlicerChangeInfo
				{
					Client = client,
					Method = method,
					Slicer = target,
				};

			// The pending-request count lets the completion handler drop the task factory once
			// every reply has been handled.
			_waitSlicersReferenceUpdate++;
			

			try
			{
				// The factory is created lazily on the UI scheduler, so replies update slicer
				// items on that scheduler.
				if (_taskFactory == null)
				{
					_taskFactory = new TaskFactory(UITaskScheduler.Instance);
				}

				changeInfo.Client.RequestAsync(changeInfo.Method, changeInfo);
			}
			catch (Exception)
			{
				//Exceptions caused by wrong queries on default cube ex:[Entities].[Entities] which one is hard to catch manually.
			}

			return true;
		}

		/// <summary>
		/// Passed as the request's user state so that the reply can be tied back to its slicer.
		/// </summary>
		private class SlicerChangeInfo
		{
			public IPivotDataSlicer Slicer { get; set; }

			public XmlaSoapMethodExecute Method { get; set; }

			public XmlaSoapWebClient<ExecuteResponseResult> Client { get; set; }
		}

		/// <summary>
		/// Records where a prefiltered filter view model must be inserted once its members load.
		/// </summary>
		private class PrefilterInfo
		{
			public AreaItemsCollection AreaItemsCollection { get; set; }

			public int AreaItemIndex { get; set; }

			public MatchCollection PrefilterMatchCollection { get; set; }
		}

		/// <summary>
		/// Replies run on the UI scheduler. Cancelled or empty replies and replies from replaced
		/// clients only decrement the pending count. Otherwise the returned grid is parsed, and
		/// each row sets the exclusion of the slicer item with that unique name.
		/// </summary>
		private void QueryUpdateSlicersState_RequestCompleted(object sender, RequestCompletedEventArgs<ExecuteResponseResult> e)
		{
			_taskFactory.StartNew(() => {
				_waitSlicersReferenceUpdate--;
				if (!e.Cancelled && e.Result != null)
				{
					var changeInfo = (XmlaDataSource.SlicerChangeInfo)e.UserState;

					XmlaSoapWebClient<ExecuteResponseResult> c;
					// A missing entry or a different client means the slicer has a newer request
					// outstanding, or this one was already handled.
					if (!_slicerQueryUpdateClients.TryGetValue(changeInfo.Slicer, out c))
						return;

					var client = (XmlaSoapWebClient<ExecuteResponseResult>)sender;
					if (client != c)
						return;

					_slicerQueryUpdateClients.Remove(changeInfo.Slicer);
					var xml = e.Result.Return;
					try
					{
						var axes = Deserializer.GetAxes(xml);
						var cellData = Deserializer.GetCellData(xml);
						var columnAxis = axes.AxesCollection.ElementAt(0);
						var rowAxis = axes.AxesCollection.ElementAt(1);
						var tupleNumbers = GetTuples(columnAxis);
						var setNumbers = GetTuples(rowAxis);
						// Cells are indexed as row, column; rows are level members and the two
						// columns are unique name and selection state.
						var cells = new Infragistics.Olap.Data.ICell[setNumbers, tupleNumbers];
						FillCellData(cells, cellData);

						for (int i = 0; i < setNumbers; i ++)
						{
							var levelMemberUniqueName = cells[i, 0].FormattedValue;
							// A selection state of 0 means the member has no data under the other
							// selections, so the item is excluded by reference.
							bool isExcludedByReference = (double)cells[i, 1].Value == 0 ? true : false;
							var slicerItem =
								changeInfo.Slicer.Items.Where(si => si.FilterSource.Member.UniqueName == levelMemberUniqueName).FirstOrDefault();

							UpdateSlicerItemReferenceState(slicerItem, isExcludedByReference);
						}
					}
					catch (DeserializeException)
					{
						//This inbuilt exceptions inside DataView caused by wrong deseirialization and have to be unwrapped.
					}
				}
				// The factory is released only when no requests remain pending; the next request
				// creates a new one.
				if (_waitSlicersReferenceUpdate == 0)
					_taskFactory = null;
			});
		}

		/// <summary>
		/// With a single slicer in the cache, unselected items are never shown as excluded;
		/// otherwise the query result is applied as it is. A null item, meaning no matching unique
		/// name, is ignored.
		/// </summary>
		protected virtual void UpdateSlicerItemReferenceState(IPivotDataSlicerItem slicerItem, bool isExcludedByReference)
		{
			if (slicerItem != null)
			{
				var singleSlicerDimension = _slicersCache.Count == 1;
				if (singleSlicerDimension)
				{
					if (!slicerItem.IsSelected)
						isExcludedByReference = false;
				}
				slicerItem.FilterSource.IsReferenceExcluded = isExcludedByReference;
			}
		}

		/// <summary>
		/// Places each returned cell by its ordinal across a row-major grid. A value that parses as
		/// an invariant-culture number is stored as a double, and any other value as its raw
		/// string, each with its formatted value.
		/// </summary>
		private void FillCellData(global::Infragistics.Olap.Data.ICell[,] cells, CellData cellData)
		{
			var maxRowCount = cells.GetLength(1);

			foreach (global::Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008.Cell c in cellData.Cells)
			{
				var value = (from property in c.Properties
							 where property.Name == "Value"
							 select property.Value).FirstOrDefault();

				var fmtValue = (from property in c.Properties
								where property.Name == "FmtValue"
								select property.Value).FirstOrDefault();

				// The column count is the divisor. For example, with 2 columns, ordinal 5 goes to
				// row 2, column 1.
				var columnIndex = c.CellOrdinal % maxRowCount;
				var rowIndex = c.CellOrdinal / maxRowCount;

				double numValue;
				if (Double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out numValue))
				{
					cells[rowIndex, columnIndex] = new Data.Base.Cell(numValue, fmtValue);
				}
				else
				{
					cells[rowIndex, columnIndex] = new Data.Base.Cell(value, fmtValue);
				}
			}
		}

		/// <summary>
		/// Counts the tuples in the first Tuples set of the axis; a null axis counts as 0.
		/// </summary>
		int GetTuples(global::Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008.Axis axis)
		{
			if (axis == null)
				return 0;

			var tuples = from tuple in axis.SetTypes
						 where tuple is global::Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008.Tuples
						 select (global::Infragistics.Olap.Data.Xmla.Provider.SqlAnalysisServices2008.Tuples)tuple;
			var count = tuples.First().Children.Count();

			return count;
		}

		/// <summary>
		/// Requests sent minus replies handled.
		/// </summary>
		private int _waitSlicersReferenceUpdate = 0;
		private TaskFactory _taskFactory;
		/// <summary>
		/// Holds the registered slicers. GetSlicers reads them back, and its count decides the
		/// single-slicer case in UpdateSlicerItemReferenceState.
		/// </summary>
		private IList<WeakReference> _slicersCache = new List<WeakReference>();
		/// <summary>
		/// Latest outstanding request client per slicer; only replies from the client stored here
		/// are applied.
		/// </summary>
		private IDictionary<IPivotDataSlicer, XmlaSoapWebClient<ExecuteResponseResult>> _slicerQueryUpdateClients =
			new Dictionary<IPivotDataSlicer, XmlaSoapWebClient<ExecuteResponseResult>>();
		#endregion

		#region ISupportFilters Members
		public event EventHandler<GetFilterSourcesCompletedEventArgs> GetFilterSourcesCompleted;

		IEnumerable<LabelFilterCondition> Infragistics.Olap.Data.ISupportFilters.SupportedLabelConditions
		{
			get
			{
				return new List<LabelFilterCondition>
				{
					 LabelFilterCondition.EndsWith,
					 LabelFilterCondition.DoesNotEndWith,
					 LabelFilterCondition.StartsWith,
					 LabelFilterCondition.DoesNotStartWith,
					 LabelFilterCondition.IsNot,
					 LabelFilterCondition.Is,
					 LabelFilterCondition.Contains,
					 LabelFilterCondition.DoesNotContain,
					 LabelFilterCondition.BeginsWith,
					 LabelFilterCondition.DoesNotBeginWith,
					 LabelFilterCondition.IsNull,
					 LabelFilterCondition.IsNotNull
				};
			}
		}

		/// <summary>
		/// An empty list: no date conditions are offered by this source.
		/// </summary>
		IEnumerable<DateFilterConditions> Infragistics.Olap.Data.ISupportFilters.SupportedDateConditions
		{
			get { return new List<DateFilterConditions>(); }
		}

		IEnumerable<ValueFilterCondition> Infragistics.Olap.Data.ISupportFilters.SupportedValueConditions
		{
			get
			{
				return new List<ValueFilterCondition>
				{
					ValueFilterCondition.Equals,
					ValueFilterCondition.NotEquals,
					ValueFilterCondition.GreaterThan,
					ValueFilterCondition.LessThan,
					ValueFilterCondition.GreaterThanOrEquals,
					ValueFilterCondition.LessThanOrEquals
				};
			}
		}

		IEnumerable<TopValueFilterCondition> Infragistics.Olap.Data.ISupportFilters.SupportedTopValueConditions
		{
			get
			{
				return new List<TopValueFilterCondition>
				{
					TopValueFilterCondition.Bottom,
					TopValueFilterCondition.Percent,
					TopValueFilterCondition.Top
				};
			}
		}

		/// <summary>
		/// Ad-hoc filter expressions; a null or empty value switches off the deferred switch path
		/// and the expression cleanup.
		/// </summary>
		IEnumerable<IFilterExpression> Infragistics.Olap.Data.ISupportFilters.FilterExpressions { get; set; }

		/// <summary>
		/// Finds the deepest level of the hierarchy that the last built axis shows. It throws
		/// ArgumentOutOfRangeException when the hierarchy is not on rows or columns, or when the
		/// axis has not been built.
		/// </summary>
		ILevel Infragistics.Olap.Data.ISupportFilters.GetMostBottomVisibleLevelForHierarchy(IHierarchy hierarchy)
		{
			int hierarchyIndex;
			ExecutionContext? context;
			var filterViewModel = GetFilterViewModelFromHierarchy(hierarchy, out hierarchyIndex, out context);
			if (filterViewModel == null || context == null)
				throw new ArgumentOutOfRangeException("hierarchy", "The specified hierarchy is out of range.");

			IMdxAxis mdxAxis;
			if (context == Data.Xmla.ExecutionContext.Columns)
				mdxAxis = _columnsMdxAxis;
			else
				mdxAxis = _rowsMdxAxis;

			if (mdxAxis == null)
				throw new ArgumentOutOfRangeException("hierarchy", "The specified hierarchy is out of range.");

			// Takes the element at the hierarchy's tuple position from every set of the axis.
			var singleElements = from set in mdxAxis.GetMdxSets()
								 from e in set.GetMdxElements().Where((e, i) => i == hierarchyIndex)
								 select e;
			var maximalDepth = 0;
			foreach (var element in singleElements)
			{
				IMdxElement e = element;
				var mdxElement = e as MdxSingleElement;
				if (mdxElement != null)
				{
					var elementDepth = mdxElement.MemberDepth;
					// A children element shows the level below its member, so one is added. A
					// depth-1 children element and a depth-1 single element give maximal depth 2,
					// which returns Levels[2].
					if (mdxElement is MdxChildrenCollectionElement)
						elementDepth++;
					maximalDepth = Math.Max(maximalDepth, elementDepth);
				}
			}

			return hierarchy.Levels[maximalDepth];
		}

		#endregion

		/// <summary>
		/// Layout snapshot for one build, extended with the ad-hoc filter expressions that were
		/// active when it was taken.
		/// </summary>
		public class DataSourceState : DataSourceBase.DataSourceState
		{
			public DataSourceState(IList<IAreaItemViewModel> rows, IList<IAreaItemViewModel> columns, IList<IAreaItemViewModel> filters,
				IList<IAreaItemViewModel> measures, int measureListIndex, Infragistics.Olap.Core.MeasureListLocation measureListLocation,
				Infragistics.Olap.Data.IResult rawResult, SwitchAxisMemberResult switchAxisMemberResult)
				: base(rows, columns, filters, measures, measureListIndex, measureListLocation, rawResult, switchAxisMemberResult)
			{
				// ToList copies each area list, so later edits to the live collections do not
				// reach a build that is already running.
				Rows = rows.ToList();
				Columns = columns.ToList();
				Filters = filters.ToList();
				Measures = measures.ToList();
				MeasureListIndex = measureListIndex;
				MeasureListLocation = measureListLocation;
				RawResult = rawResult;
				SwitchAxisMemberResult = switchAxisMemberResult;
			}

			public IEnumerable<IFilterExpression> FilterExpressions
			{
				get;
				protected internal set;
			}
		}
	}
}
