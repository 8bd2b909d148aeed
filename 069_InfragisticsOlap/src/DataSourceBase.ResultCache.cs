/*
 * Keeps a full cache of the row and column tuples of a pivot result, plus a visible subset of each
 * axis, and rebuilds cell grids from them. CreateResultCache seeds all four lists from a fresh
 * result. ExtendResultCache first prunes cached tuples that are no longer visible on the switched
 * axis. It then splices a partial result's tuples and cells in after the switched tuple and
 * returns a new full result built by CreateFullResult. CreateVisibleResult cuts a result down to
 * the visible tuples. SortTuples reorders the rows of HierarchizedResult by cell values, hierarchy
 * level by hierarchy level, through the recursive GetTuplesListSortedByValues.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Infragistics.Olap.Data;
using Infragistics.Olap.Data.Base;
using Tuple = Infragistics.Olap.Data.Base.Tuple;

namespace Infragistics.Olap
{
    public abstract partial class DataSourceBase : IOlapViewModel, INotifyPropertyChanged, ISortableOlapDatasource,
        ISupportInitialize
    {
        #region Methods

        /// <summary>
        /// Creates cache with tuples.
        /// </summary>
        /// <param name="result">Source result.</param>
        private void CreateResultCache(IResult result)
        {
            // The caches and visible lists are reset together, so after this call each visible
            // list starts as an exact copy of its cache.
            _columnsTuplesCache.Clear();
            _rowsTuplesCache.Clear();

            _visibleColumnsTuples.Clear();
            _visibleRowsTuples.Clear();

            // An axis that is empty, or whose first tuple is the Tuple.Empty placeholder, leaves
            // both of its lists empty rather than storing the placeholder.
            if (result.ColumnAxis.Tuples.Count > 0 && result.ColumnAxis.Tuples[0] != Tuple.Empty)
            {
                foreach (ITuple item in result.ColumnAxis.Tuples)
                {
                    _columnsTuplesCache.Add(item);
                    _visibleColumnsTuples.Add(item);
                }
            }
            
            if (result.RowAxis.Tuples.Count > 0 && result.RowAxis.Tuples[0] != Tuple.Empty)
            {
                foreach (ITuple item in result.RowAxis.Tuples)
                {
                    _rowsTuplesCache.Add(item);
                    _visibleRowsTuples.Add(item);
                }
            }
        }

        /// <summary>
        /// Creates full result based on cache record.
        /// </summary>
        /// <param name="cells">Cells.</param>
        /// <returns>Created result.</returns>
        private IResult CreateFullResult(ICell[,] cells)
        {
            // The cached lists are copied, so adding placeholders below does not put Tuple.Empty
            // into the caches themselves.
            IList<ITuple> rowTuples = _rowsTuplesCache.ToList();
            IList<ITuple> columnTuples = _columnsTuplesCache.ToList();
            
            // An empty axis gets a single Tuple.Empty entry, giving the result one row or column
            // to match a one-wide cell dimension.
            if (rowTuples.Count == 0)
            {
                rowTuples.Add(Tuple.Empty);
            }
            if (columnTuples.Count == 0)
            {
                columnTuples.Add(Tuple.Empty);
            }

            return new Result(new ResultAxis(rowTuples), new ResultAxis(columnTuples), cells);
        }

        /// <summary>
        /// Creates result that contains only visible tuples.
        /// <para>NOTE:
        /// Filtering is performed in two cases: sort generation (filtered/sorted axis content is needed) or preparing results for webClient   
        /// </para>
        /// </summary>
        /// <param name="sourceResult">Source result.</param>
        /// <returns>Created result.</returns>
        private IResult CreateVisibleResult(IResult sourceResult)
        {
            // A missing visible axis becomes ResultAxis.Empty plus a Tuple.Empty placeholder, so
            // the cell grid is at least 1x1.
            IList<ITuple> visibleColumnTuples = _visibleColumnsTuples.ToList();
            IList<ITuple> visibleRowtuples = _visibleRowsTuples.ToList();
            IResultAxis rowsResultAxis = null;
            if (visibleRowtuples.Count == 0)
            {
                rowsResultAxis = ResultAxis.Empty;
                visibleRowtuples.Add(Tuple.Empty);
            }
            IResultAxis columnsResultAxis = null;
            if (visibleColumnTuples.Count == 0)
            {
                columnsResultAxis = ResultAxis.Empty;
                visibleColumnTuples.Add(Tuple.Empty);
            }

            int rowsCount = visibleRowtuples.Count;
            int columnsCount = visibleColumnTuples.Count;

            // Cells whose row or column tuple cannot be found in sourceResult stay null in this
            // grid.
            ICell[,] cells = new ICell[rowsCount, columnsCount];

            // When both axes are empty only the single grand-total cell [0,0] is carried over, and
            // a null total yields Result.Empty instead of a one-cell result.
            if (rowsResultAxis == ResultAxis.Empty && columnsResultAxis == ResultAxis.Empty)
            {
                if (sourceResult.Cells[0, 0] == null)
                {
                    return Result.Empty;
                }
                cells[0, 0] = sourceResult.Cells[0, 0];
                return new Result(ResultAxis.Empty, ResultAxis.Empty, cells);
            }

            for (int i = 0; i < rowsCount; i++)
            {
                ITuple tuple = visibleRowtuples[i];
                // The placeholder has no index on the source axis, so it maps to position 0; any
                // other tuple is looked up, and -1 means it is absent from the source and its
                // whole row is skipped.
                int resultIndexI = tuple == Tuple.Empty ? 0 : sourceResult.RowAxis.GetTupleIndex(tuple);

                if (resultIndexI != -1)
                {
                    for (int j = 0; j < columnsCount; j++)
                    {
                        ITuple column = visibleColumnTuples[j];
                        int resultIndexJ = column == Tuple.Empty ? 0 : sourceResult.ColumnAxis.GetTupleIndex(column);

                        if (resultIndexJ != -1)
                        {
                            cells[i, j] = sourceResult.Cells[resultIndexI, resultIndexJ];
                        }                       
                    }
                }
            }

            // A null axis here means the visible list was non-empty, so the axis is built from the
            // visible tuples in their visible order.
            if (rowsResultAxis == null)
            {
                rowsResultAxis = new ResultAxis(visibleRowtuples);
            }

            if (columnsResultAxis == null)
            {
                columnsResultAxis = new ResultAxis(visibleColumnTuples);
            }

            return new Result(rowsResultAxis, columnsResultAxis, cells);
        }

        /// <summary>
        /// Removes records that are absent on last axis.
        /// </summary>
        /// <param name="executionContext">Execution context (information on axis tuple originates from).</param>
        private void RemoveInvalidFullResultRecords(ExecutionContext executionContext)
        {
            // These aliases start as the full caches and are switched to the visible list only for
            // the pruned axis, which then sets that dimension of the rebuilt grid.
            IList<ITuple> rowsTuples = _rowsTuplesCache;
            IList<ITuple> columnTuples = _columnsTuplesCache; 
            
            if (executionContext == ExecutionContext.Columns)
            {
                // Equal counts are taken to mean nothing was hidden on this axis, so the cache and
                // FullResult are left untouched.
                if (_visibleColumnsTuples.Count == _columnsTuplesCache.Count)
                {
                    return;
                }

                // The loop walks backwards so that RemoveAt does not shift the indexes of entries
                // that are still to be checked.
                for (int i = _columnsTuplesCache.Count - 1; i >= 0; i--)
                {
                    ITuple tuple = _columnsTuplesCache[i];
                    if (!_visibleColumnsTuples.Contains(tuple))
                    {
                        _columnsTuplesCache.RemoveAt(i);
                    }
                }
                // The pruned axis is read in visible order when the cells are rebuilt, while the
                // other axis keeps the cached order.
                columnTuples = _visibleColumnsTuples;
            }
            else
            {
                if (_visibleRowsTuples.Count == _rowsTuplesCache.Count)
                {
                    return;
                }

                for (int i = _rowsTuplesCache.Count - 1; i >= 0; i--)
                {
                    ITuple tuple = _rowsTuplesCache[i];
                    if (!_visibleRowsTuples.Contains(tuple))
                    {
                        _rowsTuplesCache.RemoveAt(i);
                    }
                }
                rowsTuples = _visibleRowsTuples;
            }

            // Each new cell is copied from FullResult by looking up its row and column tuple
            // there. For example, with cached columns [A,B,C] and visible [A,C], the new grid
            // takes FullResult columns 0 and 2.
            ICell[,] resultCells = new ICell[rowsTuples.Count, columnTuples.Count];

            int indexI = 0;
            int indexJ = 0;

            // indexI and indexJ are the target positions in the new grid, while i and j are the
            // source positions in the old FullResult.
            foreach (ITuple rowTuple in rowsTuples)
            {
                int i = FullResult.RowAxis.GetTupleIndex(rowTuple);
                foreach (ITuple columnTuple in columnTuples)
                {
                    int j = FullResult.ColumnAxis.GetTupleIndex(columnTuple);
                    resultCells[indexI, indexJ] = FullResult.Cells[i, j];
                    indexJ++;
                }
                indexJ = 0;
                indexI++;
            }

            // FullResult is replaced here, so the counts and indexes that ExtendResultCache reads
            // afterwards refer to the pruned grid.
            FullResult = CreateFullResult(resultCells);
        }

        /// <summary>
        /// Merges a partial result for one axis into the cached full result. The new tuples are
        /// inserted directly after the switched tuple, and the merged grid is returned without
        /// being assigned to FullResult.
        /// </summary>
        private IResult ExtendResultCache(IResult result, SwitchAxisMemberResult switchAxisMemberResult)
        {
            // Pruning must happen first, because the boundaries and copy offsets below are
            // computed against the pruned FullResult.
            RemoveInvalidFullResultRecords(switchAxisMemberResult.ExecutionContext);

            int rowTupleCount = result.RowAxis.Tuples.Count;
            int columnTupleCount = result.ColumnAxis.Tuples.Count;

            int newRowsCount = rowTupleCount;
            int newColumnsCount = columnTupleCount;

            // These counts come from the old FullResult, whose axes do not yet contain the tuples
            // inserted below.
            int currentRowsCount = FullResult.RowAxis.Tuples.Count;
            int currentColumnsCount = FullResult.ColumnAxis.Tuples.Count;

            // after switching axis member cache will contain extended tuples
            int rowsCount = currentRowsCount;
            int columnsCount = currentColumnsCount;
            
            // Only the axis named by ExecutionContext gets a boundary. The other boundary stays
            // -1, and its switched flag is false.
            bool isRowAxisSwitched = switchAxisMemberResult.ExecutionContext == ExecutionContext.Rows;
            int rowBoundaryLow = -1;

            // switch member on rows axis
            if (isRowAxisSwitched)
            { 
                // The switched tuple's position in FullResult is the low boundary; new rows go
                // into positions rowBoundaryLow+1 through rowBoundaryHigh.
                rowBoundaryLow = FullResult.RowAxis.GetTupleIndex(switchAxisMemberResult.TupleMember.Tuple); 
            }

            bool isColumnAxisSwitched = switchAxisMemberResult.ExecutionContext == ExecutionContext.Columns;
            int columnBoundaryLow = -1;
            if (isColumnAxisSwitched)
            { 
                columnBoundaryLow = FullResult.ColumnAxis.GetTupleIndex(switchAxisMemberResult.TupleMember.Tuple); 
            }

            int columnBoundaryHigh = 0;
            int rowBoundaryHigh = 0;

            if (switchAxisMemberResult.ExecutionContext == ExecutionContext.Columns)
            {
                // The cache is only extended when the partial result carries real tuples.
                // columnsCount below still grows by the raw tuple count.
                if (result.ColumnAxis.Tuples.Count > 0 && result.ColumnAxis.Tuples[0] != Tuple.Empty)
                {
                    columnBoundaryHigh = columnBoundaryLow;

                    // Visible-list insertion positions are based on the switched tuple's index in
                    // RawResult, not its index in FullResult.
                    var currIndexOfSwitchedMemberOrigin = RawResult.ColumnAxis.GetTupleIndex(switchAxisMemberResult.TupleMember.Tuple);

                    foreach (ITuple tuple in result.ColumnAxis.Tuples)
                    {
                        columnBoundaryHigh++;
                        currIndexOfSwitchedMemberOrigin++;
                        // Each new tuple is inserted one slot further on, so their order is kept.
                        // For example, with low=1 and two tuples, they land at 2 and 3 and
                        // columnBoundaryHigh ends at 3.
                        _columnsTuplesCache.Insert(columnBoundaryHigh, tuple);
                        _visibleColumnsTuples.Insert(currIndexOfSwitchedMemberOrigin, tuple);
                    }
                }

                // The grid widens by the number of tuples in the partial result's column axis.
                columnsCount = currentColumnsCount + newColumnsCount;
            }
            else
            {
                if (result.RowAxis.Tuples.Count > 0 && result.RowAxis.Tuples[0] != Tuple.Empty)
                {
                    rowBoundaryHigh = rowBoundaryLow;

                    var currIndexOfSwitchedMemberOrigin = RawResult.RowAxis.GetTupleIndex(switchAxisMemberResult.TupleMember.Tuple);

                    foreach (ITuple tuple in result.RowAxis.Tuples)
                    {
                        rowBoundaryHigh++;
                        currIndexOfSwitchedMemberOrigin++;
                        _rowsTuplesCache.Insert(rowBoundaryHigh, tuple);
                        _visibleRowsTuples.Insert(currIndexOfSwitchedMemberOrigin, tuple);
                    }
                }

                rowsCount = currentRowsCount + newRowsCount;
            }

            // result to cache
            ICell[,] resultCells = new ICell[rowsCount, columnsCount];

            // q counts the inserted rows already passed, so that later rows map back to old
            // FullResult row i - q.
            int q = 0;

            for (int i = 0; i < rowsCount; i++)
            {
                // Rows inside the inserted range take their cells from the partial result. For
                // example, with rows [A,B,C], B switched at 1 and new rows [B1,B2]: i=2 and i=3
                // read result rows 0 and 1, and i=4 reads old row 2 (C).
                if (isRowAxisSwitched && i > rowBoundaryLow && i <= rowBoundaryHigh)
                {
                    for (int j = 0; j < columnsCount; j++)
                    {
                        ITuple column = FullResult.ColumnAxis.Tuples[j];
                        int m = result.ColumnAxis.GetTupleIndex(column);
                        if (m != -1)
                        {
                            // k is the row offset within the partial result, counted from the
                            // first slot after the switched tuple.
                            int k = i - rowBoundaryLow - 1;
                            resultCells[i, j] = result.Cells[k, m];
                        }
                    }
                    q++;
                }
                else
                {
                    // q1 does the same for columns as q does for rows: it counts inserted columns
                    // passed within this row, so j - q1 is the column in the old FullResult.
                    int i1 = i - q;
                    int q1 = 0;
                    for (int j = 0; j < columnsCount; j++)
                    {
                        // Inserted columns are filled by finding the old FullResult row tuple in
                        // the partial result's row axis; rows it lacks leave the cell null.
                        if (isColumnAxisSwitched && j > columnBoundaryLow && j <= columnBoundaryHigh)
                        {
                            ITuple row = FullResult.RowAxis.Tuples[i];
                            int m = result.RowAxis.GetTupleIndex(row);
                            if (m != -1)
                            {
                                int k = j - columnBoundaryLow - 1;
                                resultCells[i, j] = result.Cells[m, k];
                            }
                            q1++;
                        }
                        else
                        {
                            // Cells outside the inserted range are copied from the old grid at the
                            // shifted position (i1, j1).
                            int j1 = j - q1;
                            resultCells[i, j] = FullResult.Cells[i1, j1];
                        }
                    }
                }
            }
            // The merged grid is paired with the axis tuples from the updated caches.
            return CreateFullResult(resultCells);
        }

        #endregion

        #region Sort methods
        /// <summary>
        /// Gets items list that translates tuple position within <see cref="HierarchizedResult"/> to sort direction.
        /// </summary>
        /// <returns>
        /// List grid column indexes with the sort direction of each field in descending dependency order.
        /// </returns>
        private IList<KeyValuePair<int, SortDirection>> GetTupleSortDirections()
        {
            // Each sort descriptor tuple is mapped to its column index in HierarchizedResult.
            // Descriptors whose tuple is not on the column axis (-1) are dropped, and the others
            // keep the order in which _sortDescriptors yields them.
            IList<KeyValuePair<Int32, SortDirection>> mapped = new List<KeyValuePair<Int32, SortDirection>>();

            foreach (KeyValuePair<ITuple, SortDirection> item in _sortDescriptors)
            {
                int tupleInResultIndex = HierarchizedResult.ColumnAxis.GetTupleIndex(item.Key);
                if (tupleInResultIndex >= 0)
                {
                    mapped.Add(new KeyValuePair<Int32, SortDirection>(tupleInResultIndex, item.Value));
                }
            }

            return mapped;
        }

        /// <summary>
        /// Gets items list that translates rows position within <see cref="HierarchizedResult"/> to cells.
        /// </summary>
        /// <value>
        /// Result query rows as new list of objects (every source list element contains keys-position info;
        /// values-array of grid fields values for the same row).
        /// </value>
        private IList<KeyValuePair<int, ICell[]>> GetResultRows()
        {
            // Each row array gets its position as the key, so resultRows[n].Value is row n and can
            // be reached directly through a PositionIndex.
            IList<KeyValuePair<Int32, ICell[]>> mapped = new List<KeyValuePair<Int32, ICell[]>>();

            IList<ICell[]> list = HierarchizedResult.Cells.ToList();

            for (int i = 0; i < list.Count; i++)
            {
                ICell[] cells = list[i];
                mapped.Add(new KeyValuePair<Int32, ICell[]>(i, cells));
            }

            return mapped;
        }

        /// <summary>
        /// Sorts tuples within <see cref="HierarchizedResult"/> using provided settings.
        /// </summary>
        /// <returns>Sorted tuples.</returns>
        private IResult SortTuples()
        {
            // No sorting is done without a result, with only one row, or with no sort descriptors;
            // the same HierarchizedResult instance is returned.
            if (HierarchizedResult == null || HierarchizedResult.Cells.GetLength(0) == 1 || SortDescriptors.Count == 0)
            {
                return HierarchizedResult;
            }

            IList<KeyValuePair<int, SortDirection>> sortDirections = GetTupleSortDirections();
            IList<KeyValuePair<int, ICell[]>> resultRows = GetResultRows();

            IList<KeyValuePair<int, ICell[]>> orderedResultRows = new List<KeyValuePair<int, ICell[]>>();

            // Pending positions are completed before RootTupleIndexInfo is read, because the
            // recursion walks that index tree.
            if (HierarchizedResult.RowAxis.TupleResolver.HasUnregisterdPositions)
            {
                HierarchizedResult.RowAxis.TupleResolver.CompleteRegisterPositions();
            }

            // Sorting starts at level 0 of the root index info, where top-level entries have an
            // empty string as their ParentKey.
            GetTuplesListSortedByValues(
                0, 
                string.Empty,
                HierarchizedResult.RowAxis.TupleResolver.RootTupleIndexInfo, 
                ParentInFrontForRows,
                orderedResultRows, 
                resultRows, 
                sortDirections);

            int i = 0;
            // The clone gives a grid with the same dimensions; each row i is then overwritten with
            // source row item.Key in sorted order.
            ICell[,] cells = (ICell[,])HierarchizedResult.Cells.Clone();

            IList<ITuple> rowTuples = new List<ITuple>();
            // Row tuples are rebuilt in the same sorted order, so the tuples and the cell rows
            // stay aligned.
            foreach (KeyValuePair<int, ICell[]> item in orderedResultRows)
            {
                rowTuples.Add(HierarchizedResult.RowAxis.Tuples[item.Key]);

                for (int j = 0; j < HierarchizedResult.ColumnAxis.Tuples.Count; j++)
                {
                    cells[i, j] = HierarchizedResult.Cells[item.Key, j];
                }
                i++;
            }

            // Member meta properties are recomputed from the new row order and the row axis's
            // maximum depth.
            SetResultMembersMetaProperties(
                rowTuples, 
                HierarchizedResult.RowAxis.MaxDepthAxis.Length, 
                ParentInFrontForRows);

            IResultAxis resultRowAxis = new ResultAxis(rowTuples);
            // Only rows are reordered; the column axis of HierarchizedResult is reused as it is.
            IResult result = new Result(resultRowAxis, HierarchizedResult.ColumnAxis, cells);

            return result;
        }

        /// <summary>
        /// Gets items list of objects with sorted row cells by row specified values (multi-dependent).
        /// </summary>
        /// <param name="levelIndex">Index of level.</param>
        /// <param name="parentUniqueName">Name of parent.</param>
        /// <param name="tupleIndexInfo">Index of tuple item.</param>
        /// <param name="parentInFront">if set to <c>true</c> parent in front.</param>
        /// <param name="orderedResultRows">Result ordered rows holder (where sorted results are inserted).</param>
        /// <param name="resultRows">Result cells sets (result of query).</param>
        /// <param name="sortDirections">Filed name with sorting order mapping.</param>
        private void GetTuplesListSortedByValues(
            int levelIndex,
            string parentUniqueName,
            TupleIndexInfo tupleIndexInfo,
            bool parentInFront,
            IList<KeyValuePair<int, ICell[]>> orderedResultRows,
            IList<KeyValuePair<int, ICell[]>> resultRows,
            IList<KeyValuePair<int, SortDirection>> sortDirections)
        {
            // The children are the entries at this level whose ParentKey equals the given parent;
            // the filter is lazy and runs again each time it is enumerated.
            IEnumerable<TupleIndexInfo> childInformations =
                tupleIndexInfo.Values.Where(
                    tii => tii.PositionItemDepth == levelIndex && tii.ParentKey == parentUniqueName).OfType
                    <TupleIndexInfo>();

            // This branch handles the innermost hierarchy, whose members are sorted directly by
            // their own row cells. Other hierarchies take the else branch and are ranked by their
            // nested rows.
            if (tupleIndexInfo.HierarchyDepth + 1 == tupleIndexInfo.MembersCount - 1)
            {
                IList<KeyValuePair<TupleIndexInfo, ICell[]>> mapping =
                    new List<KeyValuePair<TupleIndexInfo, ICell[]>>();

                // set order
                foreach (TupleIndexInfo childInformation in childInformations)
                {
                    // Each child is paired with its row cells through PositionIndex, which matches
                    // the keys set by GetResultRows.
                    mapping.Add(
                        new KeyValuePair<TupleIndexInfo, ICell[]>(
                            childInformation, 
                            resultRows[childInformation.PositionIndex].Value));
                }

                IList<KeyValuePair<TupleIndexInfo, ICell[]>> orderedRows = new List<KeyValuePair<TupleIndexInfo, ICell[]>>();

                // sort
                SetOrderedRows(mapping, sortDirections, orderedRows);

                // Children are visited in sorted order, and each child's descendants at the next
                // level are emitted right after it or right before it, depending on parentInFront.
                foreach (KeyValuePair<TupleIndexInfo, ICell[]> mapped in orderedRows)   
                {
                    TupleIndexInfo row = mapped.Key;
                    // The recursive calls pass ParentInFrontForRows rather than the parentInFront
                    // argument.
                    if (!parentInFront)
                    {
                        GetTuplesListSortedByValues(
                            levelIndex + 1, row.Key, tupleIndexInfo, ParentInFrontForRows, orderedResultRows, resultRows, sortDirections);
                    }

                    orderedResultRows.Add(new KeyValuePair<int, ICell[]>(row.PositionIndex, mapped.Value));

                    if (parentInFront)
                    {
                        GetTuplesListSortedByValues(
                            levelIndex + 1, row.Key, tupleIndexInfo, ParentInFrontForRows, orderedResultRows, resultRows, sortDirections);
                    }
                }
            }
            else
            {
                // Each child of an outer hierarchy collects its own fully ordered rows in a
                // separate list, keyed by that child.
                IDictionary<TupleIndexInfo, IList<KeyValuePair<int, ICell[]>>> newOrderedResultRows =
                    new Dictionary<TupleIndexInfo, IList<KeyValuePair<int, ICell[]>>>();

                IList<KeyValuePair<TupleIndexInfo, ICell[]>> mapped =
                    new List<KeyValuePair<TupleIndexInfo, ICell[]>>();

                // set order
                foreach (TupleIndexInfo childInformation in childInformations)
                {
                    IList<KeyValuePair<Int32, ICell[]>> newOrderedResultRow =
                        new List<KeyValuePair<Int32, ICell[]>>();

                    newOrderedResultRows.Add(childInformation, newOrderedResultRow);

                    // The recursion restarts at level 0 with the child as the index root, so the
                    // nested hierarchies under this child are ordered first.
                    GetTuplesListSortedByValues(
                        0, 
                        string.Empty, 
                        childInformation, 
                        parentInFront, 
                        newOrderedResultRow, 
                        resultRows, 
                        sortDirections);

                    foreach (KeyValuePair<Int32, ICell[]> row in newOrderedResultRow)
                    {
                        mapped.Add(new KeyValuePair<TupleIndexInfo, ICell[]>(childInformation, row.Value));
                    }
                }

                // All the nested rows of all children are sorted together, with each row still
                // tagged by the child it came from.
                IList<KeyValuePair<TupleIndexInfo, ICell[]>> mappedSorted =
                    new List<KeyValuePair<TupleIndexInfo, ICell[]>>();

                // sort
                SetOrderedRows(mapped, sortDirections, mappedSorted);

                // GroupBy keeps the order in which keys first appear, so each child is ranked by
                // its best-placed nested row in the combined sort.
                IEnumerable<IGrouping<TupleIndexInfo, KeyValuePair<TupleIndexInfo, ICell[]>>> groupItems =
                    mappedSorted.GroupBy(kvp => kvp.Key);

                foreach (IGrouping<TupleIndexInfo, KeyValuePair<TupleIndexInfo, ICell[]>> grouping in groupItems)   
                {
                    TupleIndexInfo key = grouping.Key;
                    // The child's rows are emitted in their own nested order from
                    // newOrderedResultRows, not in the combined sorted order.
                    IList<KeyValuePair<int, ICell[]>> orderedRow = newOrderedResultRows[key];

                    // Descending a level stops once levelIndex reaches PositionItemDepthMax;
                    // otherwise the next level's rows are placed before or after this child's
                    // rows.
                    if (!parentInFront && levelIndex < tupleIndexInfo.PositionItemDepthMax)
                    {
                        GetTuplesListSortedByValues(
                            levelIndex + 1, key.Key, tupleIndexInfo, ParentInFrontForRows, orderedResultRows, resultRows, sortDirections);
                    }

                    foreach (KeyValuePair<int, ICell[]> kvp in orderedRow)   
                    {
                        orderedResultRows.Add(kvp);
                    }

                    if (parentInFront && levelIndex < tupleIndexInfo.PositionItemDepthMax)
                    {
                        GetTuplesListSortedByValues(
                            levelIndex + 1, key.Key, tupleIndexInfo, ParentInFrontForRows, orderedResultRows, resultRows, sortDirections);
                    }
                }
            }
        }
        #endregion Sort methods
    }
}
