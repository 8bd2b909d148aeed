/*
 * Lays out a report table one processing step at a time. ProcessItem builds a new instance table
 * inside the given boundaries, then keeps picking the next row definition and adding a record with
 * one field per cell, until rows run out or the next row has no vertical room left. Row order
 * comes from a GroupTraversal over the data cursor, rooted in the PendingMember tree of headers,
 * details and footers, or, when there is no cursor, from the row definitions in order. Row index,
 * parity, pending row spans and status carry across calls, so a later call continues a table that
 * an earlier call split.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Reports.Instance;
using static Infragistics.Reports.Utilities;

namespace Infragistics.Reports.Engine.Controls
{
    internal class TableProcessor
        : IReportItemProcessor
    {
        #region Constants and Fields

        /// <summary>
        /// Tolerance in pixels: remaining row room below this counts as none, and it is the margin
        /// in the row-span overflow check.
        /// </summary>
        private const double Epsilon = 0.01;
        private readonly IControlModelManager _controlModel;
        private readonly IReportItemProcessorHost _processorHost;
        private readonly Infragistics.Reports.Table _tableDefinition;

        /// <summary>
        /// Root of the pending-member tree, handed to GroupTraversal, which yields row definitions
        /// from it.
        /// </summary>
        private readonly IPendingMember<TabularRow> _rootMember;
        /// <summary>
        /// Null when the host has no cursor for this table; then _groupTraversal stays null and
        /// rows come from _rowDefinitionsToProcess by index.
        /// </summary>
        private readonly IDataSourceCursor _dataCursor;
        private readonly GroupTraversal<TabularRow> _groupTraversal;
        private readonly TabularColumn[] _columnDefinitionsToProcess;
        private readonly TabularRow[] _rowDefinitionsToProcess;
        private readonly double _tableDefinitionWidth;
        private readonly double _tableDefinitionHeight;
        /// <summary>
        /// Border thicknesses are re-read on each step after bindings are resolved; NaN values
        /// become 0.
        /// </summary>
        private double _tableBorderLeft;
        private double _tableBorderRight;
        private double _tableBorderTop;
        private double _tableBorderBottom;
        /// <summary>
        /// Half of this is the inset on each side of rows and fields, so adjacent cells share one
        /// grid line.
        /// </summary>
        private double _gridLinesThickness;
        private double _halfGridLinesThickness;

        /// <summary>
        /// Not reset between steps, so odd/even alternation continues across split parts; it starts
        /// false, so the first styled row gets the odd style.
        /// </summary>
        private bool _isEvenRow;
        /// <summary>
        /// Status of the last step; FinalizeCurrentProcessingStep reads the old value to mark a
        /// continuation.
        /// </summary>
        private ProcessingStatus _processingStatus;
        private Rectangle _currentStepBoundaries;
        private Infragistics.Reports.Instance.Table _currentInstanceTable;
        /// <summary>
        /// Set true whenever a row is attempted and cleared only when traversal runs out, so
        /// stopping for lack of room leaves it true and the step reports ProcessedSplitted.
        /// </summary>
        private bool _moreRowsToBeProcessed;
        /// <summary>
        /// Starts at -1 so the first increment in the no-cursor path selects index 0; it also
        /// indexes RowHeights for the current row.
        /// </summary>
        private int _currentRowDefinitionIndex = -1;

        /// <summary>
        /// Number of following rows still covered by a row-spanning cell; while nonzero the
        /// overflow check does not stop the table.
        /// </summary>
        private int _pendingRowSpans;
        private TabularRow _currentRowDefinition;
        private Rectangle _currentRowBoundaries;
        private TableRecord _currentRowInstance;
        private ReportItem[] _currentRowCellsDefinitions;
        private TableRecordField _currentFieldInstance;
        private Rectangle _currentFieldBoundaries;
        private IReportItemProcessor _currentCellProcessor;
        private Infragistics.Reports.Instance.ReportItem _currentCellInstance;

        #endregion

        #region Ctor

        /// <summary>
        /// Checks host and control model for null, caches pixel sizes and definition arrays, and
        /// builds the pending-member tree; group traversal exists only when the host returns a data
        /// cursor.
        /// </summary>
        public TableProcessor(
            Reports.Table table,
            IReportItemProcessorHost processorHost,
            IControlModelManager controlModel)
        {
            DataContract.NotNull(processorHost, "reportItemProcessorHost");
            DataContract.NotNull(controlModel, "controlModel");

            _processorHost = processorHost;
            _controlModel = controlModel;
            _tableDefinition = table;

            _tableDefinitionWidth = _tableDefinition.Width.InPixels;
            _tableDefinitionHeight = _tableDefinition.Height.InPixels;
            _columnDefinitionsToProcess = _tableDefinition.ColumnsDefinition.Items.ToArray();
            _rowDefinitionsToProcess = _tableDefinition.RowsDefinition.Items.ToArray();
            _rootMember = new PendingMember(_tableDefinition);
            _dataCursor = _processorHost.GetReportDataSourceCursor(_tableDefinition);
            if (_dataCursor != null)
            {
                _groupTraversal = new GroupTraversal<TabularRow>(_dataCursor, _rootMember, true);
            }
        }

        #endregion

        #region Properties

        public IReportItemProcessorHost ProcessorHost
        {
            get { return _processorHost; }
        }

        public ReportItem ReportItemDefinition
        {
            get { return _tableDefinition; }
        }

        public ProcessingStatus ProcessingStatus
        {
            get { return _processingStatus; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Forwards cancellation to the control model; this class never reads the cancelation
        /// status itself.
        /// </summary>
        public void Cancel()
        {
            _controlModel.CancelationStatus.Cancel();
        }

        /// <summary>
        /// One step: lays out as many rows as fit in boundaries and returns the new instance table.
        /// InternalEngineException passes through unchanged; any other exception is wrapped in
        /// InternalProcessorException with the message of a ReportItemProcessorEngineError for this
        /// definition.
        /// </summary>
        public Infragistics.Reports.Instance.ReportItem ProcessItem(Rectangle boundaries)
        {
            try
            {
                InitializeCurrentProcessingStep(boundaries);
                while (MoveToNextRowToProcess())
                {
                    AddCurrentInstanceRow();

                    // Flipped after every row so the next row gets the other odd/even style.
                    _isEvenRow = !_isEvenRow;
                }

                FinalizeCurrentProcessingStep();

                return _currentInstanceTable;
            }
            catch (InternalEngineException)
            {
                throw;
            }
            catch (Exception exception)
            {
                var engineError = new ReportItemProcessorEngineError(ReportItemDefinition);
                throw new InternalProcessorException(engineError.Message, exception);
            }
        }

        #endregion

        #region Private command methods 

        /// <summary>
        /// Registered for Reports.Table; the cast throws for any other item type.
        /// </summary>
        [ControlProcessorFactory(typeof(Reports.Table))]
        internal static IReportItemProcessor TableProcessorFactory(
            ReportItem item,
            IReportItemProcessorHost host,
            IControlModelManager controlModel)
        {
            return new TableProcessor((Reports.Table)item, host, controlModel);
        }

        /// <summary>
        /// Creates a fresh instance table for this step and computes its column widths and row
        /// heights from the definition, borders and grid line thickness.
        /// </summary>
        private void InitializeCurrentProcessingStep(Rectangle boundaries)
        {
            DataContract.NotNull(boundaries, "boundaries");
            _currentStepBoundaries = boundaries;

            _currentInstanceTable = new Infragistics.Reports.Instance.Table(_tableDefinition)
            {
                PositionXInPx = boundaries.Left,
                PositionYInPx = boundaries.Top,
                WidthInPx = _tableDefinitionWidth,
                ColumnsCount = _columnDefinitionsToProcess.Length,
            };

            // Bindings are resolved before grid line and border thickness are read, so bound
            // values are the ones used below.
            _processorHost.ResolveBindings(_currentInstanceTable);

            _gridLinesThickness = double.IsNaN(_currentInstanceTable.GridLinesThickness.Value)
                ? 0
                : _currentInstanceTable.GridLinesThickness.InPixels;

            _halfGridLinesThickness = _gridLinesThickness/2;

            _tableBorderLeft = double.IsNaN(_currentInstanceTable.BorderThickness.Left.Value)
                ? 0
                : _currentInstanceTable.BorderThickness.Left.InPixels;

            _tableBorderRight = double.IsNaN(_currentInstanceTable.BorderThickness.Right.Value)
                ? 0
                : _currentInstanceTable.BorderThickness.Right.InPixels;

            _tableBorderTop = double.IsNaN(_currentInstanceTable.BorderThickness.Top.Value)
                ? 0
                : _currentInstanceTable.BorderThickness.Top.InPixels;

            _tableBorderBottom = double.IsNaN(_currentInstanceTable.BorderThickness.Bottom.Value)
                ? 0
                : _currentInstanceTable.BorderThickness.Bottom.InPixels;

            var widths = 0.0;
            // Space for columns inside both borders less one full grid line, half at each outer
            // edge; e.g. width 400, borders 1 and 1, grid 2 gives 396.
            var widthToSpread = _tableDefinitionWidth - _tableBorderLeft - _tableBorderRight - _gridLinesThickness;
            foreach (var columnDefinition in _columnDefinitionsToProcess)
            {
                // The first column loses half a grid line, the last takes whatever is left so the
                // total equals widthToSpread, and the others keep their width; with 100, 150, 150
                // and the numbers above this gives 99, 150 and 147. A single column takes the
                // first branch and is not stretched.
                var width = (columnDefinition.ColumnNumber == 0)
                    ? columnDefinition.Width.InPixels - _halfGridLinesThickness
                    : (columnDefinition.ColumnNumber == _columnDefinitionsToProcess.Length - 1)
                        ? widthToSpread - widths
                        : columnDefinition.Width.InPixels;

                _currentInstanceTable.ColumnWidths.Add(width);
                widths += width;
            }            
            
            var heights = 0.0;
            // Same split as for columns: the first row loses half a grid line and the last absorbs
            // the rest of the height.
            var heightToSpread = _tableDefinitionHeight - _tableBorderTop - _tableBorderBottom - _gridLinesThickness;
            foreach (var rowDefinition in _rowDefinitionsToProcess)
            {
                var height = (rowDefinition.RowNumber == 0)
                    ? rowDefinition.Height.InPixels - _halfGridLinesThickness
                    : (rowDefinition.RowNumber == _rowDefinitionsToProcess.Length - 1)
                        ? heightToSpread - heights
                        : rowDefinition.Height.InPixels;

                _currentInstanceTable.RowHeights.Add(height);
                heights += height;
            }

            // Height starts at the top border plus half a grid line; each record adds its height,
            // and finalizing adds the bottom border and the other half.
            _currentInstanceTable.HeightInPx = _tableBorderTop + _halfGridLinesThickness;                
        }

        /// <summary>
        /// Closes the step: completes the height, sets split and continuation flags, and releases
        /// the data source once the table is done.
        /// </summary>
        private void FinalizeCurrentProcessingStep()
        {
            // Captured before overwriting, so a step that follows a split step is marked as a
            // continuation.
            ProcessingStatus previous = _processingStatus;

            _currentInstanceTable.HeightInPx += _tableBorderBottom + _halfGridLinesThickness;
            
            _processingStatus = _moreRowsToBeProcessed
                                    ? ProcessingStatus.ProcessedSplitted
                                    : ProcessingStatus.ProcessedCompleted;

            _currentInstanceTable.SplittedItem = _processingStatus == ProcessingStatus.ProcessedSplitted;
            _currentInstanceTable.Continuation = previous == ProcessingStatus.ProcessedSplitted;

            // A step that produced no records reports zero columns.
            if (!_currentInstanceTable.Records.Any())
            {
                _currentInstanceTable.ColumnsCount = 0;
            }

            // The data source is removed only on completion, so a split table keeps its cursor for
            // the next step.
            if (_processingStatus == ProcessingStatus.ProcessedCompleted)
            {
                _processorHost.RemoveDataSource(_tableDefinition);
            }
        }

        /// <summary>
        /// Picks the next row definition, returning false when the table is hidden, the rows are
        /// used up, or the next row has no room.
        /// </summary>
        private bool MoveToNextRowToProcess()
        {
            // A table hidden by its bindings yields no rows; _moreRowsToBeProcessed keeps its
            // earlier value.
            if (!_currentInstanceTable.Visible)
            {
                return false;
            }
            
            _currentRowDefinition = null;
            _moreRowsToBeProcessed = true;

            // Check if we overflow vertically with this row.
            _currentRowBoundaries = GetNextRowBoundaries();
            // Skipped while the step has no records, so a step always tries at least one row even
            // with no room, and skipped while a spanning cell still covers rows, so a span is not
            // cut.
            if (_currentInstanceTable.Records.Any()
                && _currentRowBoundaries.Height < Epsilon
                && _pendingRowSpans == 0)
            {
                // Not anymore: break.
                return false;
            }

            if (_groupTraversal != null)
            {
                // Definition comes from the traversal; its position in the array is looked up so
                // its precomputed height can be used.
                if (_groupTraversal.DoNextTraverseStep())
                {
                    _currentRowDefinition = _groupTraversal.CurrentRowMember;
                    _currentRowDefinitionIndex = Array.IndexOf(_rowDefinitionsToProcess, _currentRowDefinition);

                    return true;
                }
                    
                // No more row traversing.
                return _moreRowsToBeProcessed = false;
            }
                
            // Without a cursor, the index kept across steps advances one row definition per call
            // until the array ends.
            if (0 <= _currentRowDefinitionIndex + 1 && _currentRowDefinitionIndex + 1 < _rowDefinitionsToProcess.Length)
            {
                _currentRowDefinition = _rowDefinitionsToProcess[++_currentRowDefinitionIndex];
                return true;
            }
                
            // No more row traversing.
            return _moreRowsToBeProcessed = false;
        }

        /// <summary>
        /// Builds one record for the current row definition: renders each cell through its own
        /// processor, places it, and updates the table height and span bookkeeping.
        /// </summary>
        private void AddCurrentInstanceRow()
        {
            // No record is added when there is no row definition.
            if (_currentRowDefinition == null)
            {
                return;
            }

            // Find and order the cells for the current row.
            _currentRowCellsDefinitions =
                _tableDefinition.Cells
                    .Where(cell => Cell.GetRow(cell) == _currentRowDefinition.RowNumber)
                    .OrderBy(Cell.GetColumn)
                    .ToArray();

            // Initialize the row instance.
            _currentRowInstance = new TableRecord(_currentRowDefinition)
                                    {
                                        PositionXInPx = _currentRowBoundaries.Left,
                                        PositionYInPx = _currentRowBoundaries.Top,
                                        WidthInPx = _currentRowBoundaries.Width,
                                        HeightInPx = _currentInstanceTable.RowHeights[_currentRowDefinitionIndex],
                                        IsTableHeader = _currentRowDefinition.Type == RowType.TableHeader,
                                        ColumnsCount = _currentInstanceTable.ColumnsCount,
                                        Row = _currentInstanceTable.Records.Count
                                    };

            // Accumulates across cells, so once one cell needs post-processing, that field and
            // every later field in the row are flagged too.
            bool postProcessingRequired = false;
            var rowHeight = _currentRowInstance.HeightInPx;
            var maxRowSpan = 1;
            foreach (var cellDefinition in _currentRowCellsDefinitions)
            {
                int cellRowSpan = Cell.GetRowSpan(cellDefinition);
                int cellColumn = Cell.GetColumn(cellDefinition);
                int cellColumnSpan = Cell.GetColumnSpan(cellDefinition);

                // Initial cell width and height.
                cellDefinition.Width = new Measure(double.NaN, cellDefinition.Width.Unit);
                cellDefinition.Height = new Measure(double.NaN, cellDefinition.Height.Unit);
                
                // Compute where to put the Field instance.
                _currentFieldBoundaries = GetFieldBoundaries(cellDefinition);

                // The child processor gets a rectangle at the origin sized to the field, so the
                // cell's own layout is relative to its field.
                _currentCellProcessor = _processorHost.GetReportItemProcessorFor(cellDefinition, true);
                _currentCellInstance = _currentCellProcessor.ProcessItem(
                        new Rectangle { Right = _currentFieldBoundaries.Width, Bottom = _currentFieldBoundaries.Height });
                // Cell height is forced to the field height whatever the child processor produced.
                _currentCellInstance.HeightInPx = _currentFieldBoundaries.Height;

                // Header and group rows keep their own styling; only other rows get odd/even
                // styles.
                if (_currentRowDefinition.Type != RowType.TableHeader && _currentRowDefinition.Type != RowType.Groups) 
                {
                    OddEvenStyle(_currentCellInstance);
                }

                postProcessingRequired |= _currentCellInstance.RequiresPostProcessing;

                // An invisible cell is replaced by an empty growable label of the same size, so
                // its grid slot is still filled.
                _currentFieldInstance = new TableRecordField
                {
                    PositionXInPx = _currentFieldBoundaries.Left,
                    PositionYInPx = _currentFieldBoundaries.Top,
                    WidthInPx = _currentFieldBoundaries.Width,
                    HeightInPx = _currentFieldBoundaries.Height,
                    Row = _currentRowInstance.Row,
                    RowSpan = cellRowSpan,
                    Column = cellColumn,
                    ColumnSpan = cellColumnSpan,
                    Item = _currentCellInstance.Visible ? _currentCellInstance : new Instance.Label(new Reports.Label { CanGrow = true }) { Text = String.Empty, WidthInPx = _currentCellInstance.WidthInPx, HeightInPx = _currentCellInstance.HeightInPx },
                    RequiresPostProcessing = postProcessingRequired
                };

                _currentRowInstance.Fields.Add(_currentFieldInstance);

                // rowHeight tracks the tallest field, which for a spanning cell includes following
                // rows; it is used only in the span check below.
                rowHeight = Math.Max(rowHeight, _currentFieldInstance.HeightInPx);
                maxRowSpan = Math.Max(maxRowSpan, _currentFieldInstance.RowSpan);
            }

            // Counts down one per row and is raised to cover this row's longest span; e.g. a cell
            // spanning 3 sets 2, the next plain row sets 1, the one after sets 0.
            _pendingRowSpans = Math.Max(_pendingRowSpans - 1, maxRowSpan - 1);

            _currentRowInstance.RequiresPostProcessing = postProcessingRequired;
            if (postProcessingRequired)
            {
                _currentInstanceTable.RequiresPostProcessing = true;
            }
            _currentInstanceTable.Records.Add(_currentRowInstance);
            // The table grows by the record's fixed height from RowHeights, not by the taller
            // rowHeight.
            _currentInstanceTable.HeightInPx += _currentRowInstance.HeightInPx;

            if (maxRowSpan > 1)
            {
                // When a spanning cell would reach past the step bottom, ResizeBy gets that excess
                // less Epsilon; e.g. top 500, rowHeight 120, bottom 580 gives 39.99.
                if (_currentRowInstance.PositionYInPx + rowHeight + Epsilon > _currentStepBoundaries.Bottom)
                {
                    _currentStepBoundaries.ResizeBy(0, _currentRowInstance.PositionYInPx + rowHeight - Epsilon - _currentStepBoundaries.Bottom);
                }
            }
        }

        /// <summary>
        /// Labels get foreground and background styling, images background only; other instance
        /// types are left unchanged.
        /// </summary>
        private void OddEvenStyle(Instance.ReportItem instance)
        {
            Instance.Label instanceLabel = instance as Instance.Label;
            if (instanceLabel != null)
            {
                OddEvenStyleLabelForeground(instanceLabel);
                OddEvenStyleLabelBackground(instanceLabel);
            }
            Instance.Image instanceImage = instance as Instance.Image;
            if (instanceImage != null)
            {
                OddEvenStyleImageBackground(instanceImage);
            }
        }

        /// <summary>
        /// Applies only when the label's definition keeps the default Background and no binding
        /// targets Background (compared case-insensitively); the table's even or odd style is used
        /// by parity, if that style is set.
        /// </summary>
        private void OddEvenStyleLabelBackground(Instance.Label label)
        {
            if (Label.BackgroundProperty.HasDefaultValue(label.RelatedLabel))
            {
                if (!label.Bindings.Any(b => b.Target.ToUpperInvariant() == Label.BackgroundProperty.Name.ToUpperInvariant()))
                {
                    if (!Reports.Table.EvenRowBackgroundStyleProperty.HasDefaultValue(_tableDefinition) && _isEvenRow)
                    {
                        label.Background = _tableDefinition.EvenRowBackgroundStyle;
                    }

                    if (!Reports.Table.OddRowBackgroundStyleProperty.HasDefaultValue(_tableDefinition) && !_isEvenRow)
                    {
                        label.Background = _tableDefinition.OddRowBackgroundStyle;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as the background, applied to Foreground with the table's even and odd
        /// foreground styles.
        /// </summary>
        private void OddEvenStyleLabelForeground(Instance.Label label)
        {
            if (Label.ForegroundProperty.HasDefaultValue(label.RelatedLabel))
            {
                if (!label.Bindings.Any(b => b.Target.ToUpperInvariant() == Label.ForegroundProperty.Name.ToUpperInvariant()))
                {
                    if (!Reports.Table.EvenRowForegroundStyleProperty.HasDefaultValue(_tableDefinition) && _isEvenRow)
                    {
                        label.Foreground = _tableDefinition.EvenRowForegroundStyle;
                    }

                    if (!Reports.Table.OddRowForegroundStyleProperty.HasDefaultValue(_tableDefinition) && !_isEvenRow)
                    {
                        label.Foreground = _tableDefinition.OddRowForegroundStyle;
                    }
                }
            }
        }

        /// <summary>
        /// Same rule as for labels, checked against the image's Background property.
        /// </summary>
        private void OddEvenStyleImageBackground(Instance.Image image)
        {
            if (Image.BackgroundProperty.HasDefaultValue(image.RelatedImage))
            {
                if (!image.Bindings.Any(b => b.Target.ToUpperInvariant() == Image.BackgroundProperty.Name.ToUpperInvariant()))
                {
                    if (!Reports.Table.EvenRowBackgroundStyleProperty.HasDefaultValue(_tableDefinition) && _isEvenRow)
                    {
                        image.Background = _tableDefinition.EvenRowBackgroundStyle;
                    }

                    if (!Reports.Table.OddRowBackgroundStyleProperty.HasDefaultValue(_tableDefinition) && !_isEvenRow)
                    {
                        image.Background = _tableDefinition.OddRowBackgroundStyle;
                    }
                }
            }
        }

        /// <summary>
        /// The row spans the inside of the side borders, inset by half a grid line; its top is the
        /// table's current height and its bottom the step's height.
        /// </summary>
        private Rectangle GetNextRowBoundaries()
        {
            return new Rectangle
                        {
                            Left = _tableBorderLeft + _halfGridLinesThickness,
                            Right = _tableDefinitionWidth - _tableBorderRight - _halfGridLinesThickness,
                            Top = _currentInstanceTable.HeightInPx,
                            Bottom = _currentStepBoundaries.Height
                        };
        }

        /// <summary>
        /// Left is the sum of earlier column widths plus half a grid line, and the width covers the
        /// spanned columns less one grid line; e.g. widths 99, 150, 147, column 1 spanning 2, grid
        /// 2 gives left 100 and right 395. Height works the same way over spanned rows.
        /// </summary>
        private Rectangle GetFieldBoundaries(ReportItem cellDefinition)
        {
            var cellRow = Cell.GetRow(cellDefinition);
            var cellRowSpan = Cell.GetRowSpan(cellDefinition);
            var cellColumn = Cell.GetColumn(cellDefinition);
            var cellColumnSpan = Cell.GetColumnSpan(cellDefinition);

            var widthsBefore = _currentInstanceTable.ColumnWidths.Where((c, i) => i < cellColumn).Sum();
            var cellWidth = _currentInstanceTable.ColumnWidths.Where((c, i) => cellColumn <= i && i < cellColumn+cellColumnSpan).Sum();
            var cellHeight = _currentInstanceTable.RowHeights.Where((r, i) => cellRow <= i && i < cellRow + cellRowSpan).Sum();
            return new Rectangle
            {
                Left = widthsBefore + _halfGridLinesThickness,
                Top = _halfGridLinesThickness,
                Right = widthsBefore + cellWidth - _halfGridLinesThickness,
                Bottom = cellHeight - _halfGridLinesThickness
            };
        }
        
        #endregion

        #region NestedType: PendingMember

        /// <summary>
        /// Node in the row-member tree: the root holds rows with no group name, a group node holds
        /// rows of that group, and each node has at most one child group.
        /// </summary>
        private class PendingMember : IPendingMember<TabularRow> 
        {
            #region Constants and Fields

            private readonly Reports.Table _table;
            private bool _childVisited;
            private IPendingMember<TabularRow> _child;

            #endregion

            #region Ctor

            internal PendingMember(Reports.Table table)
            {
                this.Headers = new List<TabularRow>();
                this.Details = new List<TabularRow>();
                this.Footers = new List<TabularRow>();

                this.Group = null;
                _table = table;

                this.Refill();

                // Only the first top-level group becomes the child; the loop breaks after one.
                foreach (var childGroup in table.RowsDefinition.Groups)
                {
                    this.Child = new PendingMember(table, childGroup);
                    break;
                }
            }

            private PendingMember(Reports.Table table, Reports.Group group)
            {
                this.Headers = new List<TabularRow>();
                this.Details = new List<TabularRow>();
                this.Footers = new List<TabularRow>();
                this.Group = group;

                _table = table;

                this.Refill();

                foreach (var childGroup in group.Children)
                {
                    this.Child = new PendingMember(_table, childGroup);
                    break;
                }
            }
            
            #endregion

            #region Properties

            /// <summary>
            /// True when all three lists are empty and Child, which hides a visited child, is null.
            /// </summary>
            public bool AreMembersEmpty
            {
                get
                {
                    return
                        this.Headers.Count() == 0
                        && this.Details.Count() == 0
                        && this.Footers.Count() == 0
                        && this.Child == null;
                }
            }

            public Reports.Group Group { get; private set; }

            public IList<TabularRow> Headers { get; private set; }

            public IList<TabularRow> Details { get; private set; }

            public IList<TabularRow> Footers { get; private set; }

            /// <summary>
            /// Returns null once MarkChildAsVisited has been called, until the next Refill.
            /// </summary>
            public IPendingMember<TabularRow> Child
            {
                get { return _childVisited ? null : _child; }
                private set { _child = value; }
            }

            #endregion

            #region Methods

            /// <summary>
            /// Adds this level's rows, matched by group name ignoring case or with no group name at
            /// the root, sorting header and group header rows into Headers, footer and group footer
            /// rows into Footers, and all others into Details; then refills the child subtree.
            /// </summary>
            public void Refill()
            {
                var members =
                    this.Group != null
                        ? _table.RowsDefinition.Items.Where(row => this.Group.Name.Equals(row.GroupName, StringComparison.OrdinalIgnoreCase))
                        : _table.RowsDefinition.Items.Where(row => string.IsNullOrEmpty(row.GroupName));

                foreach (var member in members)
                {
                    if (member is HeaderRow || member is GroupHeaderRow)
                    {
                        this.Headers.Add(member);
                    }
                    else if (member is FooterRow || member is GroupFooterRow)
                    {
                        this.Footers.Add(member);
                    }
                    else
                    {
                        this.Details.Add(member);
                    }
                }

                // The flag must be cleared before reading Child, because the getter returns null
                // while the child is marked visited.
                _childVisited = false;
                if (this.Child != null)
                {
                    this.Child.Refill();
                }
            }

            /// <summary>
            /// Hides the child from the Child getter until Refill clears the flag.
            /// </summary>
            public void MarkChildAsVisited()
            {
                _childVisited = true;
            }

            #endregion
        }

        #endregion
    }
}
