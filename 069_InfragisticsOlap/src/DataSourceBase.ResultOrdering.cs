/*
 * Reorders a query result into hierarchical display order, handles the end of background work and
 * loads metadata for the data source. When work finishes, RunWorkerCompleted builds or extends the
 * result cache and passes the visible result through HierarchizeResult. It then re-keys the column
 * sort descriptors and applies sorting. HierarchizeResult walks each axis's tuple index tree
 * recursively, using SetSortKey to pick a key and direction for each level, permutes the cell
 * matrix to match, and marks each member's total and same-parent flags. Metadata loading is
 * chained: measure groups load first, then measure group dimensions, and then CreateMetadataTree
 * builds the tree and loads the initial area items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Collections;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Core;
using Infragistics.Controls.Olap.Core;
using Infragistics.Olap.Core;
using Infragistics.Controls.Olap.Events;
using Infragistics.Olap.Events;
using Infragistics.Olap.Data.Base;
using System.Threading;
using Infragistics.Olap.Core.VirtualizedMembers;

namespace Infragistics.Olap
{
	/// <summary>
	/// Represents an OLAP data source that executes queries and provides aggregated data.
	/// </summary>
	/// <remarks>
	/// A base class used for defining new (custom) data sources.
	/// </remarks>
    public abstract partial class DataSourceBase : IOlapViewModel, INotifyPropertyChanged, ISortableOlapDatasource, ISupportInitialize
	{
        #region Methods

        #region Private

		/// <summary>
		/// Performs a stable multi-key sort of rows by cell value. The first entry of
		/// sortDirections is the primary key and each later entry only breaks ties, with its Key
		/// giving the cell column. A null cell sorts under a null key. Sorted rows are appended to
		/// orderedResultRows, and an empty sortDirections adds nothing.
		/// </summary>
		private void SetOrderedRows(IList<KeyValuePair<TupleIndexInfo, ICell[]>> rowsSet, IList<KeyValuePair<int, SortDirection>> sortDirections, IList<KeyValuePair<TupleIndexInfo, ICell[]>> orderedResultRows)
		{
			IOrderedEnumerable<KeyValuePair<TupleIndexInfo, ICell[]>> orderedEnumRows = null;
			foreach (KeyValuePair<int, SortDirection> kvp in sortDirections)
			{
				// index is declared inside the loop, so each key selector lambda captures its own
				// column. This matters because the lambdas run only when the ordering is
				// enumerated, after the loop has finished.
				int index = kvp.Key;
				SortDirection sd = kvp.Value;
				if (orderedEnumRows == null)
				{
                    if (sd == SortDirection.Ascending)
						orderedEnumRows = rowsSet.OrderBy(row => (row.Value[index] != null) ? row.Value[index].Value : null);
					else
						orderedEnumRows = rowsSet.OrderByDescending(row => (row.Value[index] != null) ? row.Value[index].Value : null);
				}
				else
				{
					if (sd == SortDirection.Ascending)
						orderedEnumRows = orderedEnumRows.ThenBy(row => (row.Value[index] != null) ? row.Value[index].Value : null);
					else
                        orderedEnumRows = orderedEnumRows.ThenByDescending(row => (row.Value[index] != null) ? row.Value[index].Value : null);
				}
			}

		    // LINQ ordering is deferred, so all of the sorting actually happens during this
		    // enumeration.
		    if (orderedEnumRows != null)
			{
				foreach (var kvp in orderedEnumRows)
				{
					orderedResultRows.Add(kvp);
				}
			}
		}


        /// <summary>
        /// Sets each measure member's OrderByKey to that measure's position in Measures, so sorting
        /// by key follows Measures order. For example, with Measures [Sales, Cost], the Cost member
        /// gets 1. A member whose unique name is not in Measures makes the lookup throw
        /// KeyNotFoundException. Two measures with the same unique name make Add throw. Every
        /// member must be a concrete Member for the cast.
        /// </summary>
        private void SetOrderByKeyOnMeasureMembers(IEnumerable<ITuple> tuples, int measureListIndex)
        {
            IDictionary<string, int> hash = new Dictionary<string, int>();
            for (int i = 0; i < this.Measures.Count; i++)
            {
                var measureViewModel = (IMeasureViewModel)this.Measures[i];
                hash.Add(measureViewModel.Measure.UniqueName, i);
            }

            // The measure member sits at measureListIndex in every tuple of the axis. The query is
            // lazy and is evaluated by the foreach below.
            var members = tuples.Select(tuple => tuple.Members[measureListIndex]);

            foreach (IMember member in members)
            {
                int index = hash[member.UniqueName];
                ((Member)member).OrderByKey = index;
            }


        }
		/// <summary>
		/// Returns the axis tuples in hierarchical order, starting the walk at the shallowest
		/// position depth of the root tuple index. Measure members get their OrderByKey first, but
		/// only when there is more than one measure and the measure list lies on the axis being
		/// sorted.
		/// </summary>
		private IList<ITuple> GetTuplesListSortedByKey(IResultAxis sordedAxis, IList<IAreaItemViewModel> areaItems, ExecutionContext executionContext, bool parentInFront)
        {
            var baseTII = sordedAxis.TupleResolver.RootTupleIndexInfo;
            // The following if has no braces and is the body of this one, so both conditions must
            // hold.
            if (this.Measures.Count > 1)
		    if ((executionContext == ExecutionContext.Rows && this.MeasureListLocation == MeasureListLocation.Rows) || (executionContext == ExecutionContext.Columns && this.MeasureListLocation == MeasureListLocation.Columns))
			{	
				var mli = MeasureListIndex;
                this.SetOrderByKeyOnMeasureMembers(sordedAxis.Tuples, mli);
			}
            TupleIndexInfo tii = baseTII;
            var resultTuples = new List<ITuple>();
            this.GetTuplesListSortedByKey(sordedAxis, tii.PositionItemDepthMin, string.Empty, areaItems, tii, parentInFront, resultTuples);
            return resultTuples;
        }
        /// <summary>
        /// Appends to orderedTuples, recursively, every tuple under tupleIndexInfo at levelIndex
        /// and below, sorting the siblings at each level before descending.
        /// </summary>
        private void GetTuplesListSortedByKey(IResultAxis sordedAxis, int levelIndex, string parentUniqueName, IList<IAreaItemViewModel> areaItems, TupleIndexInfo tupleIndexInfo, bool parentInFront, IList<ITuple> orderedTuples)
        {
			String levelName = null;
            // The area item at HierarchyDepth + 1 supplies the hierarchy for this level of the
            // tree. When it is not a filter view model, levelName stays null and SetSortKey falls
            // back to the position item sort key.
            IFilterViewModel filterVM = areaItems[tupleIndexInfo.HierarchyDepth + 1] as IFilterViewModel;
            if (filterVM != null)
            {
                levelName = filterVM.Hierarchy.Levels[levelIndex].UniqueName;
            }
            Func<PositionItemInfo<string, object>, bool> whereExpression;

            // A call with no parent key takes every item at levelIndex. Deeper calls keep only the
            // children of the given parent key.
            if (String.IsNullOrEmpty(parentUniqueName))
            {
                whereExpression = tii => tii.PositionItemDepth == levelIndex;
            }
            else
            {
                whereExpression = tii => tii.PositionItemDepth == levelIndex && tii.ParentKey == parentUniqueName;
            }
		    var filteredItems = tupleIndexInfo.Values
		                                .Where(whereExpression)
		                                .OfType<TupleIndexInfo>();
		    Func<TupleIndexInfo, object> expression;
		    var sortDirection = SetSortKey(levelName, out expression);
            if (sortDirection == ListSortDirection.Ascending)
            {
                filteredItems = filteredItems.OrderBy(expression);
            }
            else
            {
                filteredItems = filteredItems.OrderByDescending(expression);
            }

		    foreach (var item in filteredItems)
            {
                // Count == 0 marks a node with no nested hierarchy, so the item itself maps to the
                // tuple at PositionIndex. Otherwise its tuples come from recursing into the item
                // with levelIndex 0.
                if (item.Count == 0)
                {
                    // parentInFront gives pre-order and false gives post-order. For example,
                    // member A with children A1 and A2 yields A, A1, A2 when true and A1, A2, A
                    // when false.
                    if (parentInFront)
                    {
                        orderedTuples.Add(sordedAxis.Tuples[item.PositionIndex]);

                        // Child members are walked only while deeper position levels exist in this
                        // node.
                        if (levelIndex < tupleIndexInfo.PositionItemDepthMax)
                        {
                            this.GetTuplesListSortedByKey(sordedAxis, levelIndex + 1, item.Key, areaItems, tupleIndexInfo, true, orderedTuples);
                        }

                    }
                    else
                    {
                        if (levelIndex < tupleIndexInfo.PositionItemDepthMax)
                        {
                            this.GetTuplesListSortedByKey(sordedAxis, levelIndex + 1, item.Key, areaItems, tupleIndexInfo, false, orderedTuples);                            
                        }
		                orderedTuples.Add(sordedAxis.Tuples[item.PositionIndex]);
                    }
                }
                else
                {
                    // For a node with a nested hierarchy, the item's nested tuples and its child
                    // members are emitted in the same parent-first or parent-last order as for
                    // leaves.
                    if (parentInFront)
                    {
                        this.GetTuplesListSortedByKey(sordedAxis, 0, string.Empty, areaItems, item, true, orderedTuples);
                        if (levelIndex < tupleIndexInfo.PositionItemDepthMax)
                        {
                            this.GetTuplesListSortedByKey(sordedAxis, levelIndex + 1, item.Key, areaItems, tupleIndexInfo, true, orderedTuples);
                        }

                    }
                    else
                    {
                        if (levelIndex < tupleIndexInfo.PositionItemDepthMax)
                        {
                            this.GetTuplesListSortedByKey(sordedAxis, levelIndex + 1, item.Key, areaItems, tupleIndexInfo, false, orderedTuples);
                        }
                        this.GetTuplesListSortedByKey(sordedAxis, 0, string.Empty, areaItems, item, false, orderedTuples);
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the key selector and direction for one level. An explicit entry in
        /// _membersSortDirections takes precedence over the level default. Preserved ordinal order
        /// applies only when neither exists. Otherwise the level's sort behavior picks caption or
        /// sort key.
        /// </summary>
        private ListSortDirection SetSortKey(string levelName, out Func<TupleIndexInfo, object> expression)
        {
            // With no level name, items sort by their position item's SortKey in
            // LevelFirstSortDirection.
            if (levelName == null)
            {
                expression = (m => m.PositionItem.SortKey);
                return this.LevelFirstSortDirection;
            }
            var isDefinedLevelSortDirection = false;
            var isDefaultLevelSortDirection = false;
            ListSortDirection sortDirection;
            if (this._membersSortDirections.ContainsKey(levelName))
            {
                sortDirection = this._membersSortDirections[levelName];
                isDefinedLevelSortDirection = true;
            }
            else
            {
                sortDirection = this.GetLevelDefaultSortDirection(levelName, out isDefaultLevelSortDirection);
            }
            // When member order is preserved and the level has neither an explicit nor a default
            // direction, items sort by Ordinal. The direction still comes from
            // GetLevelDefaultSortDirection.
            if (this.PreserveMembersOrder && !isDefinedLevelSortDirection && !isDefaultLevelSortDirection)
            {
                expression = (existingLevel => existingLevel.PositionItem.Ordinal);
            }
            else
            {
                var sortBehavior = GetLevelSortBehavior(levelName);
                switch (sortBehavior)
                {
                    case LevelSortBehavior.Caption:
                        expression = (name => name.PositionItem.Caption);
                        break;
                    // Any behavior other than Caption sorts by the node's own SortKey, not by
                    // PositionItem.SortKey as in the no-level case.
                    default:
                        expression = (key => key.SortKey);
                        break;
                }    
            }

            return sortDirection;
        }
        /// <summary>
        /// Builds a new Result whose axes are both in hierarchical order and whose cell matrix is
        /// permuted to match, reordering columns first and then rows. Each axis must hold at least
        /// one tuple, because hierarchy counts are read from the first tuple. If both axes are
        /// Empty, the input result is returned.
        /// </summary>
        private IResult HierarchizeResult(IResult result, DataSourceState sourceState)
        {
            // The member count of the first tuple is the number of hierarchies on that axis and is
            // used to set member meta properties per hierarchy.
            var prevRowsCount = result.RowAxis.Tuples[0].Members.Count;
            var prevColumnsCount = result.ColumnAxis.Tuples[0].Members.Count;

            IList<ITuple> orderedRowTuples = new List<ITuple>();
            IList<ITuple> orderedColumnTuples = new List<ITuple>();

            ICell[,] orderedResult = new ICell[result.RowAxis.Tuples.Count, result.ColumnAxis.Tuples.Count];

	        var columnIndex = 0;

            IResultAxis newColumns;
            if (result.ColumnAxis != ResultAxis.Empty)
            {
                // Pending positions are registered before sorting so that the tuple index tree
                // covers every tuple.
                if (result.ColumnAxis.TupleResolver.HasUnregisterdPositions)
                {
                    result.ColumnAxis.TupleResolver.CompleteRegisterPositions();
                }
                IList<ITuple> sortedColumnTuples = GetTuplesListSortedByKey(result.ColumnAxis, sourceState.Columns, ExecutionContext.Columns, this.ParentInFrontForColumns);
	            foreach (var tuple in sortedColumnTuples)
	            {
	                // Maps each sorted tuple back to its original column, whose cells are copied
	                // into column columnIndex of orderedResult.
	                var tupleIndex = result.ColumnAxis.GetTupleIndex(tuple);
                    orderedColumnTuples.Add(tuple);
                    for (int i = 0; i < result.RowAxis.Tuples.Count; i++)
	                {
	                    orderedResult[i, columnIndex] = result.Cells[i, tupleIndex];
	                }
                    columnIndex++;
	            }
                SetResultMembersMetaProperties(orderedColumnTuples, prevColumnsCount, this.ParentInFrontForColumns);
                newColumns = new ResultAxis(orderedColumnTuples);
            }
            else
            {
                // With an Empty column axis, only cell column 0 is copied, unchanged.
                for (int i = 0; i < result.RowAxis.Tuples.Count; i++)
                {
                    orderedResult[i, 0] = result.Cells[i, 0];
                }
                newColumns = result.ColumnAxis;
            }
			
            IResultAxis sortedRows;
			if (result.RowAxis != ResultAxis.Empty)
			{
                // re-init the index to 0 for rows
                columnIndex = 0;
                if (result.RowAxis.TupleResolver.HasUnregisterdPositions)
                {
                    result.RowAxis.TupleResolver.CompleteRegisterPositions();
                }
                var sortedRowTuples = GetTuplesListSortedByKey(result.RowAxis, sourceState.Rows, ExecutionContext.Rows, this.ParentInFrontForRows);
                // Rows are permuted within orderedResult itself, so reads come from a copy. For
                // example, with sorted order [2, 0, 1], writing row 0 first would otherwise
                // overwrite the source that row 1 needs.
                var cloned = (ICell[,])orderedResult.Clone();
                foreach (var tuple in sortedRowTuples)
                {
                    int tupleIndex = result.RowAxis.GetTupleIndex(tuple);
                    orderedRowTuples.Add(tuple);
                    for (int i = 0; i < result.ColumnAxis.Tuples.Count; i++)
                    {
                        orderedResult[columnIndex, i] = cloned[tupleIndex, i];
                    }
                    columnIndex++;
                }
                SetResultMembersMetaProperties(orderedRowTuples, prevRowsCount, this.ParentInFrontForRows);
		        sortedRows = new ResultAxis(orderedRowTuples); 
			}
			else
			{
				sortedRows = result.RowAxis;
			}

            // This compares against the shared Empty instances by reference.
            if (newColumns == ResultAxis.Empty && sortedRows == ResultAxis.Empty)
            {
                return result;
            }
            var sortedResult = new Result(sortedRows, newColumns, orderedResult);
			return sortedResult;
		}

        /// <summary>
        /// Sets ParentSameAsPrevious and IsTotal on members, one hierarchy position at a time,
        /// walking the tuples in sequence. With parents in front, the tuples are reversed into a
        /// new local list, leaving the caller's list unchanged. This puts parents after their
        /// children in the scan, as in the parent-last layout, so IsTotal can use one rule for
        /// both.
        /// </summary>
        private void SetResultMembersMetaProperties(IList<ITuple> tuples, int hierarchiesCount, bool parentInFront)
        {
            if (parentInFront)
            {
                tuples = tuples.Reverse().ToList();
            }
            for (int hierarhchyIndex = 0; hierarhchyIndex < hierarchiesCount; hierarhchyIndex++)
            {
                int hierarhchyIndexLocal = hierarhchyIndex;
                IList<IMember> members = tuples.Select(tuple => tuple.Members[hierarhchyIndexLocal]).ToList();
                IMember prevMember = null;
                for (int i = 0; i < members.Count; i++)
                {
                    IMember nextMember = null;
                    IMember currentMember = members[i];
                    if (i + 1 < members.Count)
                    {
                        nextMember = members[i + 1];
                    }
                    SetMemberMetaProperties(prevMember, (Member)currentMember, nextMember, parentInFront, tuples, i, hierarhchyIndex);
                    prevMember = currentMember;
                }
            }
        }

        /// <summary>
        /// Flags whether the member's parent matches the neighbour shown before it. In the reversed
        /// scan used for parent-first layout, that neighbour is nextMember; otherwise it is
        /// prevMember.
        /// </summary>
        private void SetMemberMetaProperties(IMember prevMember, Member currentMember, 
                                             IMember nextMember, bool parentInFront, IList<ITuple> tuples, int currentIndex, int hierarchyIndex)
        {
            if (parentInFront)
            {
                currentMember.ParentSameAsPrevious = nextMember != null && nextMember.ParentUniqueName == currentMember.ParentUniqueName;
            }
            else
            {
                currentMember.ParentSameAsPrevious = prevMember != null && prevMember.ParentUniqueName == currentMember.ParentUniqueName;
            }
            if (prevMember != null)
            {
                var prevTuple = tuples[currentIndex - 1];
                var currentTuple = tuples[currentIndex];
                bool isSameParentHierarchy = IsSameParentHierarchy(currentTuple, prevTuple, hierarchyIndex);
                // A repeated member whose outer hierarchy members are also unchanged, as when only
                // an inner hierarchy varies, continues the same block and inherits the previous
                // IsTotal.
                if (prevMember.UniqueName == currentMember.UniqueName)
                {
                    if (isSameParentHierarchy)
                    {
                        currentMember.IsTotal = prevMember.IsTotal;
                        return;
                    }
                }
                // Otherwise the member is a total when the member just before it in the scan is
                // its direct child. For example, scanning A1 then A, where A1.ParentUniqueName is
                // A, A1.LevelDepth is 2 and A.LevelDepth is 1, sets A.IsTotal to true.
                currentMember.IsTotal = (prevMember.ParentUniqueName == currentMember.UniqueName && prevMember.LevelDepth == currentMember.LevelDepth + 1);
            }
            else
            {
                // The first member in the scan has no predecessor, so it is never a total.
                currentMember.IsTotal = false;
            }
        }
        /// <summary>
        /// Returns true when both tuples have the same members at every position before
        /// hierarchyIndex. For example, index 2 compares positions 1 and 0. Index 0 has no outer
        /// hierarchies and gives true.
        /// </summary>
        private bool IsSameParentHierarchy(ITuple currentTuple, ITuple prevTuple, int hierarchyIndex)
        {
            if (hierarchyIndex > 0)
            {
                while (hierarchyIndex > 0)
                {
                    var prevParent = prevTuple.Members[hierarchyIndex - 1].UniqueName;
                    var currentParent = currentTuple.Members[hierarchyIndex - 1].UniqueName;
                    if (prevParent != currentParent)
                    {
                        return false;
                    }
                    hierarchyIndex--;
                }
            }
            return true;
            
        }
        #endregion  //Private

        #region Event Handlers


        /// <summary>
        /// Mirrors only IsLoadingMembers into Processing and ignores other property changes. The
        /// sender must implement IFilterViewModel, or the cast throws.
        /// </summary>
        private void FilterViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            IFilterViewModel filter = (IFilterViewModel)sender;
            if (e.PropertyName == "IsLoadingMembers")
            {
                this.Processing = filter.IsLoadingMembers;
            }
        }


        /// <summary>
        /// Called when the source of the data provider has changed.
        /// </summary>
        private void OnChangeableDataProviderSourceChanged(object sender, DataProviderSourceChangedEventArgs e)
        {
            // Forwards the event arguments to the overload that takes them.
            OnChangeableDataProviderSourceChanged(e);
        }

        #endregion  //Event Handlers

        #region Private Methods

        /// <summary>
        /// Clears the <see cref="Measures"/>, <see cref="Columns"/>, <see cref="Rows"/>, 
        /// <see cref="Filters"/> collections.
        /// </summary>
        private void ClearAreaItemsCollections()
        {
            // Pending work is discarded, and any running execution is asked to cancel, before the
            // area collections are emptied.
            _workQueue.Clear();
            if (IsWorkerBusy)
            {
                CancelExecutionAsync();
            }
            // SkipRefreshGrid is set only for the duration of the four Clear calls.
            SkipRefreshGrid = true;
            Columns.Clear();
            Rows.Clear();
            Measures.Clear();
            Filters.Clear();
            SkipRefreshGrid = false;
        }


        /// <summary>
        /// Rebuilds the metadata tree under a single cube node, then raises initialization, loads
        /// the initial area items and, after a cube change, resumes queued work. It does nothing
        /// when there is no Cube.
        /// </summary>
        private void CreateMetadataTree()
        {
            //If there is no Cube just return.
            if (Cube == null)
            {
                return;
            }

            // Earlier entries are removed so that the tree is rebuilt rather than appended to.
            _metadata.Clear();
            var cubeItem = new HierarchicalItem
            {
                Caption = Cube.Caption,
                ItemType = ItemTypes.Cube,
                ExpandWhenInitialized = true
            };
            
            var measuresItem = CreateMeasuresRootItem(cubeItem);
            // The measures node is null when CanAddMetadataItem rejected it, in which case no
            // measures hierarchy is built.
            if (measuresItem != null)
            {
                CreateMeasuresHierarchyEx(measuresItem);
            }
            CreateDimensionsHierarchy(cubeItem);
			
            // The Metadata change is announced only after the whole tree is in place.
            _metadata.Add(cubeItem);
            OnPropertyChanged("Metadata");
            
            OnInitialized();
            LoadInitialAreaItems();
            // The cube-change flag is reset before queued work is resumed.
            if (this._cubeChanged)
            {
                this._cubeChanged = false;
                this.QueryContinueCurrentWork();
            }
        }


        /// <summary>
        /// Re-keys SortDescriptors to the tuple instances of the HierarchizedResult column axis.
        /// Descriptors whose tuple is not found there (index -1) are dropped. It does nothing when
        /// there is no hierarchized result.
        /// </summary>
        private void MapSortDescriptors()
        {
            if (HierarchizedResult == null)
            {
                return;
            }
            // The mapped pairs are buffered because the collection being enumerated is cleared and
            // refilled only after the loop. Two descriptors that resolve to the same tuple make
            // Add throw.
            IDictionary<ITuple, SortDirection> dic = new Dictionary<ITuple, SortDirection>();
	        foreach (var kvp in SortDescriptors)
	        {
	            var column = HierarchizedResult.ColumnAxis.GetTupleIndex(kvp.Key);
	            if (column > -1)
	            {
	                var tuple = HierarchizedResult.ColumnAxis.Tuples[column];
	                dic.Add(tuple, kvp.Value);
	            }
	        }
	        SortDescriptors.Clear();
            foreach (var kvp in dic)
            {
                this.SortDescriptors.Add(kvp);
            }
	    }

        /// <summary>
        /// Completion handler for background work. It stores and hierarchizes the new result, sorts
        /// it, raises ResultChanged, then finishes the work item, releases the worker when no work
        /// remains and starts a pending schema load.
        /// </summary>
        private void RunWorkerCompleted(object sender, DataSourceBase.DoWorkCompletedEventArgs e)
        {
            var canRaiseResultChanged = CanRaiseResultChanged();

            var currentWork = (Work)e.UserState;

            // When result changes cannot be raised, only Processing is cleared. No stored result
            // changes and no event is raised.
            if (!canRaiseResultChanged)
            {
                Processing = false;
            }
            else if (e.Cancelled || e.Error != null)
            {
                // On cancellation or error, stored results are kept and the event carries a null
                // result together with the error and the cancel flag.
                Processing = false;
                var args = new ResultChangedEventArgs(null, e.SourceState, e.Error, e.Cancelled, null);
                this.OnResultChanged(args);
            }
            else
            {
                var result = e.Result;
                if (result == null)
                {
                    result = Data.Base.Result.Empty;
                }
		        var sam = e.SourceState.SwitchAxisMemberResult;
                // An Expand switch merges the new data into the existing cache, while any other
                // non-empty result replaces the cache. Either way HierarchizedResult is built from
                // RawResult and sorting follows.
                if (result != Data.Base.Result.Empty)
                {
                    if (sam != null && sam.SwitchAction == SwitchAxisMemberAction.Expand)
                    {
                        this.FullResult = ExtendResultCache(result, sam);
                        this.RawResult = CreateVisibleResult(this.FullResult);
                        this.HierarchizedResult = HierarchizeResult(this.RawResult, e.SourceState);
                    }
                    else
                    {
                        CreateResultCache(result);
                        this.FullResult = CreateVisibleResult(result);
                        this.RawResult = this.FullResult;
                        this.HierarchizedResult = HierarchizeResult(this.RawResult, e.SourceState);
                    }
                    SortResult();
                }
                else if (sam == null)
                {
                    // Only an Empty result without a switch action replaces the stored results. An
                    // Empty result from a switch action leaves them as they were. Result itself is
                    // assigned here only in this branch.
                    this.FullResult = result;
                    this.RawResult = result;
                    this.HierarchizedResult = result;
	                Result = result;
                }

                // Set the members tuple in the result axis
                ((ResultAxis)Result.RowAxis).SetMembersTuple();
                ((ResultAxis)Result.ColumnAxis).SetMembersTuple();
                ((ResultAxis)RawResult.RowAxis).SetAxisAreaItems(e.SourceState.Rows);
                ((ResultAxis)RawResult.ColumnAxis).SetAxisAreaItems(e.SourceState.Columns);

                // Processing is cleared before the notifications, so handlers see the work as
                // finished.
                Processing = false;
                OnPropertyChanged(ResultPropertyName);
                var args = new ResultChangedEventArgs(Result, e.SourceState, e.Error, e.Cancelled, this.Result);
                this.OnResultChanged(args);
            }

            // Once no current work remains, the worker's handlers are detached and the worker is
            // released.
            this.FinishWork(currentWork);
            if (_currentWork == null)
            {
                this._currentWorker.DoWork -= this.ExecuteCommandDoWork;
                this._currentWorker.RunWorkerCompleted -= this.RunWorkerCompleted;
                this._currentWorker = null;
            }

            // A schema load flagged as pending is started only after the finished work has been
            // handled.
            if (_loadSchemaPending)
            {
                this.LoadSchemaAsync();
            }
        }
		
		/// <summary>
		/// Descriptors are re-mapped only when some exist, but ApplySorting runs every time.
		/// </summary>
		private void SortResult()
		{
			if (this.SortDescriptors.Count > 0)
            {
                this.MapSortDescriptors();
            }

            ApplySorting();
		}

        private void DataProviderLoadMeasureGroupDimensionsCompleted(object sender, AsyncCompletedEventArgs e)
        {
            CreateMetadataTree();
        }

        /// <summary>
        /// This handler is the first link in the metadata chain: it picks the measure group, raises
        /// the loaded event and then starts loading measure group dimensions.
        /// </summary>
        private void DataProviderLoadMeasureGroupsCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error == null && e.Cancelled == false)
            {
                this.MeasureGroups = this.Cube.MeasureGroups;

                // The initial measure group, looked up by name, applies only while metadata has
                // not yet been loaded. Otherwise every measure group is selected.
                if (this._initialMeasureGroupValue != null && !_isMetadaLoaded)
                {
                    this.MeasureGroup = this.MeasureGroups[this._initialMeasureGroupValue.Name];
                }
                else
                {
                    this.MeasureGroup = Data.Base.MeasureGroup.AllMeasureGroup;
                }
            }
            else
            {
                // On error or cancellation, MeasureGroup is cleared, but loading of the dimensions
                // still proceeds.
                this.MeasureGroup = null;
            }

            OnMeasureGroupsLoaded(e);
            // Removing the handler before adding it keeps a single subscription even if this runs
            // repeatedly, so each dimension load triggers CreateMetadataTree once.
            DataProvider.LoadMeasureGroupDimensionsCompleted -= DataProviderLoadMeasureGroupDimensionsCompleted;
            DataProvider.LoadMeasureGroupDimensionsCompleted += DataProviderLoadMeasureGroupDimensionsCompleted;
            DataProvider.LoadMeasureGroupDimensionsAsync(Cube);
        }
	    #endregion  //Private Methods       

        #region Private Methods for computed measures

        /// <summary>
        /// Creates the localized Measures node under parentItem. It returns null and leaves the
        /// parent unchanged when CanAddMetadataItem rejects the node.
        /// </summary>
        private HierarchicalItem CreateMeasuresRootItem(HierarchicalItem parentItem)
        {
            var measuresItem = new HierarchicalItem
                                   {
                                       Caption = SR.GetString("Measures"),
                                       ItemType = ItemTypes.Measure
                                   };
            if (!this.CanAddMetadataItem(measuresItem))
            {
                return null;
            }

            parentItem.Items.Add(measuresItem);
            return measuresItem;
        }

        #endregion

        #endregion  //Methods
    }
}
