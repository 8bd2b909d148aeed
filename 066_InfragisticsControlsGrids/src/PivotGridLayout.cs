/*
 * Keeps the row and column layout state of a XamPivotGrid. It holds the data rows and columns, the
 * header columns and rows for the header panels, two axis providers that turn the current result's
 * axis tuples into header cells, and maps from visible scroll positions to real indexes. Assigning
 * Result hands the axis tuples to the providers. InitializeLayout then creates the view, clears
 * every cache and counter, builds header columns and rows from the axis depths, re-applies hidden
 * tuples, and copies sort state from the data source. Changes to the grid's layout-option
 * properties rebuild the providers through the grid's PropertyChanged event.
 */
using System;
using Infragistics.Olap.Data;

namespace Infragistics.Controls.Grids
{
    public class PivotGridLayout
    {
        /// <summary>
        /// Row-axis provider picked by CreateRowAxisProvider; replaced whenever CreateDataProvider
        /// runs, so references to the old one go stale.
        /// </summary>
        private AxisProvider _dataRowProvider;
        private AxisProvider _dataColumnProvider;
        /// <summary>
        /// Lazily filled by the RowHeaderCells getter and set back to null by InitializeLayout,
        /// which forces a refill on the next read.
        /// </summary>
        private System.Collections.ObjectModel.Collection<PivotHeaderCell> _rowHeaderCells;
        private System.Collections.ObjectModel.Collection<PivotHeaderCell> _columnHeaderCells;
        private IResult _result;
        /// <summary>
        /// Backing field of OverrideHorizontalMax; _max below backs OverrideVerticalMax.
        /// </summary>
        private double _max1;
        private double _max;
        /// <summary>
        /// Hidden columns survive a relayout: AdjustHidenTuples matches each entry to the new
        /// Columns by tuple and swaps in the new column object.
        /// </summary>
        private readonly System.Collections.ObjectModel.ObservableCollection<PivotDataColumn> _hiddenColumns = new System.Collections.ObjectModel.ObservableCollection<PivotDataColumn>();
        private readonly System.Collections.ObjectModel.ObservableCollection<PivotDataRow> _hiddenRows = new System.Collections.ObjectModel.ObservableCollection<PivotDataRow>();
        internal System.Collections.Generic.Dictionary<PivotHeaderCell, int> RowCreatedHeaderCell = new System.Collections.Generic.Dictionary<PivotHeaderCell, int>();
        /// <summary>
        /// Header column Index mapped to the x offset of its left edge, filled by
        /// EstimateRowHeaderColumnOffset.
        /// </summary>
        internal System.Collections.Generic.Dictionary<int, double> RowHeaderColumnOffset = new System.Collections.Generic.Dictionary<int, double>();
        /// <summary>
        /// Visible ordinal (scroll position) mapped to the index in Columns, so hidden columns are
        /// skipped when scrolling; RowRealScrollIndexies does the same for Rows.
        /// </summary>
        internal System.Collections.Generic.Dictionary<int, int> ColumnRealScrollIndexies = new System.Collections.Generic.Dictionary<int, int>();
        internal System.Collections.Generic.Dictionary<int, int> RowRealScrollIndexies = new System.Collections.Generic.Dictionary<int, int>();

        /// <summary>
        /// The grid must be non-null because it is used at once. The collections are created before
        /// CreateDataProvider, and Result is still null here, so both providers start with null
        /// tuples.
        /// </summary>
        public PivotGridLayout(XamPivotGrid grid)
        {
            this.Grid = grid;
            this.Grid.PropertyChanged += this.GridPropertyChanged;

            this.Rows = new PivotDataRowCollection(this);
            this.Columns = new PivotDataColumnCollection(this);
            this.PrivateColumnsForRowPanel = new PivotHeaderColumnCollection(this);
            this.PrivateRowsForColumnPanel = new PivotHeaderRowCollection(this);

            // -1 means no override of the scroll maximum; InitializeLayout resets both to this
            // value.
            this.OverrideVerticalMax = -1;
            this.OverrideHorizontalMax = -1;

            this.VisibleRowsHeaderCells = new System.Collections.ObjectModel.Collection<PivotHeaderCell>();
            this.VisibleColumnsHeaderCells = new System.Collections.ObjectModel.Collection<PivotHeaderCell>();

            this.CreateDataProvider(grid);
        }

        /// <summary>
        /// Position in this collection matches the tuple position on the result's row axis;
        /// GetRealRow, AdjustHidenTuples and SetSorting index by that position.
        /// </summary>
        public PivotDataRowCollection Rows { get; private set; }
        public PivotDataColumnCollection Columns{ get; private set;}
        public System.Collections.ObjectModel.Collection<PivotHeaderCell> VisibleRowsHeaderCells
        {
            get;
            private set;
        }

        public System.Collections.ObjectModel.Collection<PivotHeaderCell> VisibleColumnsHeaderCells
        {
            get;
            private set;
        }

        /// <summary>
        /// True only when a data source exists and has at least one measure; false for a missing
        /// source.
        /// </summary>
        public bool IsMeasureSelected
        {
            get {
                if (this.Grid.DataSource == null)
                {
                    return false;
                }
                if (this.Grid.DataSource.Measures.Count != 0)
                {
                    return true;
                }

                return false; }
        }
        
		internal bool IsMeasureSelectedInternal { get; set; }

        public bool IsRowDimensionSelected
        {
            get
            {
                if (this.Grid.DataSource == null)
                {
                    return false;
                }
                if (this.Grid.DataSource.Rows.Count != 0)
                {
                    return true;
                }

                return false;
            }
        }

        public bool IsColumnDimensionSelected
        {
            get
            {
                if (this.Grid.DataSource == null)
                {
                    return false;
                }
                if (this.Grid.DataSource.Columns.Count != 0)
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Reads through View, so it needs the view created by OnCreateView and its DataRowsPanel
        /// set.
        /// </summary>
        public PivotCell EmptyPivotCell
        {
            get 
            {
                return this.View.DataRowsPanel.EmptyPivotCell;
            }
        }

        /// <summary>
        /// Full list of visible header cells from the row provider, built on first read and reused
        /// until InitializeLayout discards it.
        /// </summary>
        public System.Collections.ObjectModel.Collection<PivotHeaderCell> RowHeaderCells
        {
            get
            {
                if (this._rowHeaderCells == null)
                {
                    this._rowHeaderCells = new System.Collections.ObjectModel.Collection<PivotHeaderCell>();
                    this._dataRowProvider.GetVisibleAxisHeaderCells(this._rowHeaderCells);
                }

                return this._rowHeaderCells;
            }
        }

        public System.Collections.ObjectModel.Collection<PivotHeaderCell> ColumnHeaderCells
        {
            get
            {
                if (this._columnHeaderCells == null)
                {
                    this._columnHeaderCells = new System.Collections.ObjectModel.Collection<PivotHeaderCell>();
                    this._dataColumnProvider.GetVisibleAxisHeaderCells(this._columnHeaderCells);
                }

                return this._columnHeaderCells;
            }
        }

        /// <summary>
        /// Returns null when the current row provider is not a RowAxisProvider.
        /// </summary>
        public RowAxisProvider RowHeaderCellsProvider
        {
            get 
            {
                return this._dataRowProvider as RowAxisProvider;
            }
        }

        public ColumnAxisProvider ColumnHeaderCellsProvider
        {
            get
            {
                return this._dataColumnProvider as ColumnAxisProvider;
            }
        }

        public PivotHeaderColumnCollection PrivateColumnsForRowPanel { get; private set; }
        public PivotHeaderRowCollection PrivateRowsForColumnPanel { get; private set; }
        internal bool IsBlockRowsMeasure { get; set; }
        internal PivotDataRowsPanel DataRowsPanel { get; set; }
        internal PivotRowsPanel RowsHeaderPanel { get; set; }
        internal PivotColumnsPanel ColumnsHeaderPanel { get; set; }
        internal HiddenAxisChooser ColumnChooser { get; set; }
        internal HiddenAxisChooser RowChooser { get; set; }
        internal bool IsExpanding { get; set; }
        internal System.Windows.Controls.Panel FieldChooserPanel { get; set; }
        internal View View { get; set; }
        internal System.Collections.ObjectModel.ObservableCollection<PivotDataColumn> HiddenColumns 
        {
            get 
            {
                return this._hiddenColumns;
            } 
        }

        internal System.Collections.ObjectModel.ObservableCollection<PivotDataRow> HiddenRows
        { 
            get 
            { 
                return this._hiddenRows;
            } 
        }

        /// <summary>
        /// Number of row dimensions in the data source, or 0 when there is none.
        /// </summary>
        internal int RowDimensionsCount
        {
            get
            {
                if (this.Grid.DataSource != null)
                {
                    return this.Grid.DataSource.Rows.Count;
                }
                
                return 0;
            }
        }

        /// <summary>
        /// Setting the result pushes each axis's tuples into the matching provider; null clears
        /// both. Header caches are not rebuilt here; InitializeLayout does that.
        /// </summary>
        internal IResult Result
        {
            get
            {
                return this._result;
            }
            set
            {
                this._result = value;
                if (value == null)
                {
                    this._dataColumnProvider.AxisTuples = null;
                    this._dataRowProvider.AxisTuples = null;
                }
                else
                {
                    this._dataColumnProvider.AxisTuples = this._result.ColumnAxis.Tuples;
                    this._dataRowProvider.AxisTuples = this._result.RowAxis.Tuples;
                }
            }
        }

        internal XamPivotGrid Grid { get; set; }
        internal double VisibleRowsHeight { get; set; }
        internal double VisibleColumnsWidth { get; set; }
        internal int VisibleRowStartIndex { get; set; }
        /// <summary>
        /// Together with VisibleRowStartIndex this forms the cache key checked by
        /// GetVisibleRowsHeaderCells; QueringColumnsCount and VisibleColumnStartIndex do the same
        /// for columns.
        /// </summary>
        internal int QueringRowsCount { get; set; }
        internal int VisibleRowsCount { get; set; }
        internal int VisibleColumnStartIndex { get; set; }
        internal int QueringColumnsCount { get; set; }
        internal int VisibleColumnsCount { get; set; }
        
        internal double OverrideHorizontalMax
        {
            get
            {
                return this._max1;
            }
            set
            {
                this._max1 = value;
            }
        }

        internal double OverrideVerticalMax
        {
            get
            {
                return this._max;
            }
            set
            {
                this._max = value;
            }
        }

        /// <summary>
        /// Exposes the grid through its IPivotScrollInfo interface.
        /// </summary>
        protected IPivotScrollInfo ScrollInfo
        {
            get
            {
                return this.Grid;
            }
        }

        /// <summary>
        /// Sum of all row-header column widths, 0 when there are none; for widths 20, 20 and 100
        /// the area is 140.
        /// </summary>
        protected internal virtual double RowsHeaderAreaWidth
        {
            get
            {
                double result = 0;
                foreach (var rowsHeader in this.PrivateColumnsForRowPanel)
                {
                    result += rowsHeader.ColumnWidthInternal;
                }

                return result;
            }
        }

        /// <summary>
        /// Makes new providers from the grid's current layout flags and gives them the current
        /// tuples, or null if there is no result. Existing header caches and visible windows are
        /// left as they are.
        /// </summary>
        internal void CreateDataProvider(XamPivotGrid grid)
        {
            this._dataRowProvider = this.CreateRowAxisProvider();
            this._dataColumnProvider = this.CreateColumnAxisProvider();
            if (this.Result != null)
            {
                this._dataRowProvider.AxisTuples = this.Result.RowAxis.Tuples;
                this._dataColumnProvider.AxisTuples = this.Result.ColumnAxis.Tuples;
            }
            else
            {
                this._dataRowProvider.AxisTuples = null;
                this._dataColumnProvider.AxisTuples = null;
            }
        }

        /// <summary>
        /// Running sum of widths keyed by column Index. For widths 20, 30 and 50 the offsets are 0,
        /// 20 and 50.
        /// </summary>
        internal void EstimateRowHeaderColumnOffset()
        {
            RowHeaderColumnOffset.Clear();
            double width = 0d;
            foreach (PivotHeaderColumn col in PrivateColumnsForRowPanel)
            {
                RowHeaderColumnOffset[col.Index] = width;
                width += col.ColumnWidthInternal;
            }
        }

        /// <summary>
        /// Both counters start at -1, so the first increment yields index 0. For columns visible,
        /// hidden, visible, the map becomes {0:0, 1:2}.
        /// </summary>
        protected internal virtual void UpdateColumnRealScollIndexies()
        {
            int visibleCount = -1;
            int actualCount = -1;
            ColumnRealScrollIndexies.Clear();
            foreach (PivotDataColumn column in this.Columns)
            {
                actualCount++;

                if (column.IsVisible)
                {
                    visibleCount++;
                    ColumnRealScrollIndexies[visibleCount] = actualCount;
                }
            }
        }

        protected internal virtual void UpdateRowRealScollIndexies()
        {
            int visibleCount = -1;
            int actualCount = -1;
            RowRealScrollIndexies.Clear();
            foreach (PivotDataRow row in this.Rows)
            {
                actualCount++;

                if (row.IsVisible)
                {
                    visibleCount++;
                    RowRealScrollIndexies[visibleCount] = actualCount;
                }
            }
        }

        /// <summary>
        /// With an empty map the scroll value is truncated and used directly, so 3.7 gives 3.
        /// Otherwise, with map {0:0, 1:2}, a value of 1.4 gives 2. A key missing from the map
        /// returns 0, because TryGetValue sets result to the default.
        /// </summary>
        protected internal virtual int GetRealColumnStartIndex(double scrollValue)
        {
            if (ColumnRealScrollIndexies.Count == 0)
            {
                return (int)scrollValue;
            }

            int result = 0;
            ColumnRealScrollIndexies.TryGetValue((int)scrollValue, out result);
            return result;
        }

        /// <summary>
        /// Same mapping as GetRealColumnStartIndex, using RowRealScrollIndexies.
        /// </summary>
        protected internal virtual int GetRealRowStartIndex(double scrollValue)
        {
            if (RowRealScrollIndexies.Count == 0)
            {
                return (int)scrollValue;
            }

            int result = 0;
            RowRealScrollIndexies.TryGetValue((int)scrollValue, out result);
            return result;
        }

        /// <summary>
        /// Acts only on data sources that support sorting. None clears the sort for the column's
        /// tuple with false as the last argument. Ascending maps to Olap Ascending and any other
        /// direction to Descending; the Enum.Parse of the name returns that same value. The last
        /// argument is the negation of addColumn.
        /// </summary>
        internal void InvalidateSort(PivotDataColumn dataColumn, PivotSortDirection sortDirection, bool addColumn)
        {
            var ds = this.Grid.DataSource as Infragistics.Olap.ISortableOlapDatasource;
            if (ds != null)
            {
                var tuple = dataColumn.Tuple;
                if (sortDirection == PivotSortDirection.None)
                {
                    ds.Sort(tuple, Olap.SortDirection.None, false);
                }
                else
                {
                    var olapSort = (Olap.SortDirection)System.Enum.Parse(typeof(Olap.SortDirection), ((sortDirection == PivotSortDirection.Ascending) ? Olap.SortDirection.Ascending : Olap.SortDirection.Descending).ToString(),true);
                    ds.Sort(tuple, olapSort, !addColumn);
                }
            }
        }

        internal void InitializeLayout()
        {
            InitializeLayout(false);
        }

        /// <summary>
        /// VisibleRowsCount is always updated. When start and count equal the previous request, the
        /// same collection comes back without asking the provider. Callers share one collection
        /// instance, which is cleared and refilled on the next different window.
        /// </summary>
        internal System.Collections.ObjectModel.Collection<PivotHeaderCell> GetVisibleRowsHeaderCells(int startIndex, int rowsCount, int visibleRows)
        {
            this.VisibleRowsCount = visibleRows;

            if (startIndex == this.VisibleRowStartIndex && rowsCount == this.QueringRowsCount)
            {
                return this.VisibleRowsHeaderCells;
            }

            this.VisibleRowsHeaderCells.Clear();

            this.QueringRowsCount = rowsCount;
            this.VisibleRowStartIndex = startIndex;
            this._dataRowProvider.GetVisibleAxisHeaderCells(this.VisibleRowStartIndex, this.QueringRowsCount, this.VisibleRowsHeaderCells);

            return this.VisibleRowsHeaderCells;
        }

        /// <summary>
        /// Column counterpart of GetVisibleRowsHeaderCells, with the same caching by start index
        /// and count.
        /// </summary>
        internal System.Collections.ObjectModel.Collection<PivotHeaderCell> GetVisibleColumnsHeaderCells(int startIndex, int coulumnsCount, int visibleColumns)
        {
            this.VisibleColumnsCount = visibleColumns;
            if (startIndex == this.VisibleColumnStartIndex && coulumnsCount == this.QueringColumnsCount)
            {
                return this.VisibleColumnsHeaderCells;
            }

            this.VisibleColumnsHeaderCells.Clear();

            this.QueringColumnsCount = coulumnsCount;
            this.VisibleColumnStartIndex = startIndex;
            this._dataColumnProvider.GetVisibleAxisHeaderCells(this.VisibleColumnStartIndex, this.QueringColumnsCount, this.VisibleColumnsHeaderCells);

            return this.VisibleColumnsHeaderCells;
        }

        /// <summary>
        /// The provider turns a member and its position into a real row index plus the number of
        /// rows it spans; the index is used directly on Rows.
        /// </summary>
        internal PivotDataRow GetRealRow(IMember member, int memberIndex, bool isFake, bool isParentInCompactLayout, out int span)
        {
            int actualIndex = this._dataRowProvider.GetRealAxisIndexAndSpan(member, memberIndex, isFake, isParentInCompactLayout, out span);
            return this.Rows[actualIndex];
        }

        internal PivotDataRow GetRealRowSelect(IMember member, int memberIndex, out int span)
        {
            int actualIndex = this._dataRowProvider.GetRealAxisIndexAndSpanForSelect(member, memberIndex, out span);
            return this.Rows[actualIndex];
        }

        /// <summary>
        /// Like GetRealRow, but always passes false for the compact-parent flag, since columns have
        /// no compact layout here.
        /// </summary>
        internal PivotDataColumn GetRealColumn(IMember member, int memberIndex, bool isFake, out int span)
        {
            int actualIndex = this._dataColumnProvider.GetRealAxisIndexAndSpan(member, memberIndex, isFake, false, out span);
            return this.Columns[actualIndex];
        }

        /// <summary>
        /// The view comes first because it is assigned to the grid panel before anything is
        /// cleared. Next, the lazy header caches, scroll maps, provider state, rows and columns are
        /// dropped. Then the window counters and overrides are reset, and the shared-size column
        /// goes back to Auto width. When the source is empty, the layout stays blank.
        /// </summary>
        protected internal virtual void InitializeLayout(bool isEmptyDataSource)
        {
            this.IsExpanding = false;
            this.OnCreateView();
            this.Grid.GridPanel.PivotView = this.View;
            if (this._rowHeaderCells != null)
            {
                this._rowHeaderCells.Clear();
                this._rowHeaderCells = null;
            }

            if (this._columnHeaderCells != null)
            {
                this._columnHeaderCells.Clear();
                this._columnHeaderCells = null;
            }

            this.ColumnRealScrollIndexies.Clear();
            this.RowRealScrollIndexies.Clear();

            this.ColumnHeaderCellsProvider.Clear();
            this.RowHeaderCellsProvider.Clear();

            this.Rows.Clear();
            this.Columns.Clear();

            this.QueringRowsCount = 0;
            this.VisibleRowsHeight = 0;
            this.VisibleRowStartIndex = 0;
            this.VisibleColumnsWidth = 0;
            this.QueringColumnsCount = 0;
            this.VisibleColumnStartIndex = 0;

            this.OverrideVerticalMax = -1;
            this.OverrideHorizontalMax = -1;

            if (this.Grid.GridPanel.SharedSizeColumn != null)
            {
                this.Grid.GridPanel.SharedSizeColumn.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Auto);
            }
            // AdjustHidenTuples and SetSorting use the tuple position as an index into Columns,
            // Rows and Grid.DataColumns, so they expect those collections to follow the result's
            // axis tuple order.
            if (!isEmptyDataSource)
            {
                this.CreateAxisesLayout();
                this.AdjustHidenTuples();
                this.SetSorting();
            }
        }

        /// <summary>
        /// Super compact takes precedence over compact; with neither flag set the plain row
        /// provider is used. All three receive the grid's parent-in-front setting for rows.
        /// </summary>
        protected virtual AxisProvider CreateRowAxisProvider()
        {
            if(this.Grid.AllowSuperCompactLayout)
            {
                return new SuperCompactLayoutProvider(this, this.Grid.ParentInFrontForRows);
            }
            else if(this.Grid.AllowCompactLayout)
            {
                return new CompactLayoutProvider(this, this.Grid.ParentInFrontForRows);
            }
            return new RowAxisProvider(this, this.Grid.ParentInFrontForRows);
        }

        protected virtual AxisProvider CreateColumnAxisProvider()
        {
            return new ColumnAxisProvider(this, this.Grid.ParentInFrontForColumns);
        }

        /// <summary>
        /// Throws NullReferenceException when no view exists; otherwise wires the grid and panel
        /// into the view and lets it initialize.
        /// </summary>
        protected internal virtual void OnInitView()
        {
            if (this.View == null)
            {
                throw new System.NullReferenceException("The view is not created.");
            }

            this.View.Grid = this.Grid;
            this.View.Panel = this.Grid.GridPanel;
            this.View.InitView();
        }

        /// <summary>
        /// Creates a RowsView only once; later calls keep the existing view.
        /// </summary>
        protected internal virtual void OnCreateView()
        {
            if (this.View == null)
            {
                var rowsView = new RowsView();
                rowsView.Grid = this.Grid;
                rowsView.Panel = this.Grid.GridPanel;
                this.View = rowsView;
                this.OnInitView();
            }
        }

        /// <summary>
        /// For each column tuple at position i, silently sets DataColumns[i] to the descriptor's
        /// direction: Ascending, otherwise Descending. Columns without a descriptor get None. This
        /// reads Result, so a result must be set.
        /// </summary>
        private void SetSorting()
        {
            var datasource = this.Grid.DataSource as Infragistics.Olap.ISortableOlapDatasource;
            if (datasource != null)
            {
                for (int i = 0; i < this.Result.ColumnAxis.Tuples.Count; i++)
                {
                    var tuple = this.Result.ColumnAxis.Tuples[i];
                    if (datasource.SortDescriptors.Contains(tuple))
                    {
                        var sortInfo = datasource.SortDescriptors[tuple];
                        this.Grid.DataColumns[i].SetIsSortedSilence((sortInfo.Value == Olap.SortDirection.Ascending) ? PivotSortDirection.Ascending : PivotSortDirection.Descending);
                    }
                    else
                    {
                        this.Grid.DataColumns[i].SetIsSortedSilence(PivotSortDirection.None);
                    }
                }
            }
        }

        /// <summary>
        /// Each hidden entry is searched for in the new axis tuples by Equals. A match marks the
        /// new column or row invisible without notification and replaces the old object. Entries
        /// with no matching tuple are dropped. The new items are gathered in lists first because
        /// changing the observable collections during their own foreach would throw.
        /// </summary>
        private void AdjustHidenTuples()
        {
            System.Collections.Generic.List<PivotDataColumn> updatedHidenColumns = new System.Collections.Generic.List<PivotDataColumn>();
            System.Collections.Generic.List<PivotDataRow> updatedHidenRows = new System.Collections.Generic.List<PivotDataRow>();
            int i = 0;

            foreach (var column in this._hiddenColumns)
            {
                i = 0;
                foreach (var tuple in this.Result.ColumnAxis.Tuples)
                {
                    if (column.Tuple.Equals(tuple))
                    {
                        this.Columns[i].SetIsVisibleSilent(false);
                        updatedHidenColumns.Add(this.Columns[i]);
                        break;
                    }
                    i++;
                }
            }

            this._hiddenColumns.Clear();
            foreach (var column in updatedHidenColumns)
            {
                this._hiddenColumns.Add(column);
            }

            foreach (var row in this._hiddenRows)
            {
                i = 0;
                foreach (var tuple in this.Result.RowAxis.Tuples)
                {
                    if (row.Tuple.Equals(tuple))
                    {
                        this.Rows[i].SetIsVisibleSilent(false);
                        updatedHidenRows.Add(this.Rows[i]);
                        break;
                    }
                    i++;
                }
            }

            this._hiddenRows.Clear();
            foreach (var row in updatedHidenRows)
            {
                this._hiddenRows.Add(row);
            }
        }

        /// <summary>
        /// Only these five property names rebuild the providers; other grid changes are ignored
        /// here, and the layout itself is not rebuilt.
        /// </summary>
        private void GridPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ParentInFrontForColumns" || e.PropertyName == "ParentInFrontForRows" || e.PropertyName == "AllowCompactLayout" || e.PropertyName == "AllowSuperCompactLayout" || e.PropertyName == "UseColumnGroupByView") 
            {
                this.CreateDataProvider(this.Grid);
            }
        }

        /// <summary>
        /// Does nothing without a result. The number of row-header columns is the last entry of the
        /// row axis MaxDepthAxis.
        /// </summary>
        private void CreateAxisesLayout()
        {
            if (this.Result == null)
            {
                return;
            }

            int[] tupleMaxDepthAxes = this.Result.RowAxis.MaxDepthAxis;
            this.PrivateColumnsForRowPanel.Clear();
            int columnCount = 0;
            int compactTupleMaxDepthAxis = 0;
            // With compact layout, the first depth minus one columns of each level become indent
            // columns. For MaxDepthAxis [2, 5] there are 5 columns. Column 0 is an indent, and
            // column 1 reads the next depth, 5. Columns 2 and 3 are indents, and column 4 is not,
            // because counter passes the array length. So columns 0, 2 and 3 get
            // CompactLayoutIndent width.
            int counter = 1;
            if (tupleMaxDepthAxes != null && tupleMaxDepthAxes.Length > 0)
            {
                columnCount = tupleMaxDepthAxes[tupleMaxDepthAxes.Length - 1];
                compactTupleMaxDepthAxis = tupleMaxDepthAxes[0];
            }

            for (int i = 0; i < columnCount; i++)
            {
                var column = new PivotHeaderColumn(this);
                // Only AllowCompactLayout is checked here; super compact layout alone adds no
                // indent columns.
                if (this.Grid.AllowCompactLayout)
                {
                    if (i < (compactTupleMaxDepthAxis - 1))
                    {
                        column.ColumnWidthInternal = this.Grid.CompactLayoutIndent;
                        column.IsColumnWidthSetFrom = true;
                        column.IsCompactLayoutTotal = true;
                    }
                    else
                    {
                        if (tupleMaxDepthAxes != null && tupleMaxDepthAxes.Length > counter)
                        {
                            compactTupleMaxDepthAxis = tupleMaxDepthAxes[counter];
                        }
                        counter++;
                    }
                }

                this.PrivateColumnsForRowPanel.Add(column);
            }

            this.PrivateRowsForColumnPanel.Clear();
            // One header row per level of the column axis, counted from the last entry of its
            // MaxDepthAxis.
            tupleMaxDepthAxes = this.Result.ColumnAxis.MaxDepthAxis;
            if (tupleMaxDepthAxes != null && tupleMaxDepthAxes.Length > 0)
            {
                columnCount = tupleMaxDepthAxes[tupleMaxDepthAxes.Length - 1];
            }

            for (int i = 0; i < columnCount; i++)
            {
                var row = new PivotHeaderRow(this);
                this.PrivateRowsForColumnPanel.Add(row);
            }
        }

        /// <summary>
        /// Empty in this class; exists as a virtual hook that derived layouts can override.
        /// </summary>
        protected internal virtual void CorrectLastRowHeaderColumnWidth()
        {
            
        }

        public PivotRowDataAreaPanel RowsDataAreaPanel
        {
            get;
            set;
        }
    }
}
