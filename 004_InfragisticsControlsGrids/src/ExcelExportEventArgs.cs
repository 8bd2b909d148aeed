namespace Infragistics.Controls.Grids
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Contains arguments for ExcelExporter events
    /// </summary>
    public class ExcelExporterEventArgs : EventArgs
    {
        /// <summary>
        /// Internal constructor, so handlers receive these arguments but cannot create their own.
        /// </summary>
        internal ExcelExporterEventArgs()
        {
        }

        /// <summary>
        /// Gets the instance of the XamGrid being exported.
        /// </summary>
        public XamGrid XamGrid
        {
            get;
            // Protected internal, so the exporter and derived argument classes assign the grid and
            // handlers only read it.
            protected internal set;
        }
    }

    /// <summary>
    /// Contains arguments for ExcelExporter.CellExporting event.
    /// </summary>
    public class ExcelExporterCellExportingEventArgs : ExcelExporterEventArgs
    {
        internal ExcelExporterCellExportingEventArgs()
        {
        }

        /// <summary>
        /// Gets  the cell format of the cell being exported.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property may be used to explicitly set the appearance of the cell being exported in Excel. At runtime this property should be set by accessing the object's format property. This property can be used within the XamGridExcelExporterRequested event to set the appearance of the cell being exported. Please refer to Implementing a Basic ExcelExporterRequested EventHandler for more information.
        /// </para>
        /// </remarks>
        public Documents.Excel.IWorksheetCellFormat CellFormat
        {
            get;
            // The exporter assigns this before raising the event. A handler changes the cell's
            // appearance by modifying the returned format object, because it cannot replace the
            // object.
            protected internal set;
        }
    }

    /// <summary>
    /// Contains arguments for ExcelExporter.XamGridExcelExporterRequested event.
    /// </summary>
    public class XamGridExcelExporterRequestedEventArgs : EventArgs
    {
        internal XamGridExcelExporterRequestedEventArgs()
        {
        }

        /// <summary>
        /// Gets/sets the XamGrid that is having its contents exported.
        /// </summary>
        public XamGrid XamGrid
        {
            get;
            // Unlike the other argument classes, this setter is public, so a handler may supply or
            // swap the grid to be exported.
            set;
        }
    }

    /// <summary>
    /// Contains arguments for ExcelExporter.ExportStarted event.
    /// </summary>
    public class ExcelExportStartedEventArgs : ExcelExporterEventArgs
    {
        internal ExcelExportStartedEventArgs(XamGrid grid)
        {
            this.XamGrid = grid;
        }
    }

    /// <summary>
    /// Contains arguments for ExcelExporter.ExportEnding event.
    /// </summary>
    public class ExcelExportEndingEventArgs : ExcelExporterEventArgs
    {
        /// <summary>
        /// The outcome is fixed at construction, and the protected setter stops handlers from
        /// changing the reported result.
        /// </summary>
        internal ExcelExportEndingEventArgs(XamGrid grid, bool canceled)
        {
            this.Canceled = canceled;
            this.XamGrid = grid;
        }

        /// <summary>
        /// Gets whether the export operation was canceled.
        /// </summary>
        public bool Canceled
        {
            get;
            protected set;
        }
    }

    /// <summary>
    /// Contains arguments for ExcelExporter.XamGridExcelExporterRowExporting event.
    /// </summary>
    public class XamGridExcelExporterRowExportingEventArgs : EventArgs
    {
        /// <summary>
        /// Row may be null; RowType then reports DataRow.
        /// </summary>
        internal XamGridExcelExporterRowExportingEventArgs(ColumnLayout columnLayout, RowBase row)
        {
            this.Row = row;
            this.ColumnLayout = columnLayout;
        }

        /// <summary>
        /// Gets/sets whether or not this row will be skipped in the exporter.
        /// </summary>
        public bool SkipRow
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/sets whether or not descendent rows will be skipped.
        /// </summary>
        public bool SkipDescendents
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/sets whether or not the export will be cancelled.
        /// </summary>
        public bool CancelExport
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the row object.
        /// </summary>
        public RowBase Row
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the type of the grid row.
        /// </summary>
        public RowType RowType
        {
            // Falls back to DataRow when no row was supplied, so handlers can switch on RowType
            // without a null check.
            get
            {
                RowType value = RowType.DataRow;
                if (this.Row != null)
                {
                    value = this.Row.RowType;
                }
                return value;
            }
        }

        /// <summary>
        /// Gets the column layout object reference.
        /// </summary>
        public ColumnLayout ColumnLayout
        {
            get;
            protected set;
        }

        /// <summary>
        /// Gets the CellFormat reference.
        /// </summary>
        public Documents.Excel.IWorksheetCellFormat CellFormat
        {
            get;
            // No constructor here sets this, so it stays null until the exporter assigns it
            // afterwards.
            protected internal set;
        }
    }

    /// <summary>
    /// Contains arguments for ExcelExporter.CellExporting event.
    /// </summary>
    public class XamGridExcelExporterCellExportingEventArgs : ExcelExporterCellExportingEventArgs
    {
        /// <summary>
        /// Every value is captured at construction. ExportObject and Handled are the only members a
        /// handler can change.
        /// </summary>
        internal XamGridExcelExporterCellExportingEventArgs(RowBase row, Column column, object objectToOutput, Documents.Excel.IWorksheetCellFormat cellFormat, Documents.Excel.WorksheetCell worksheetCell)
        {
            this.Column = column;
            this.Row = row;
            this.ExportObject = objectToOutput;
            this.CellFormat = cellFormat;
            this.WorksheetCell = worksheetCell;
        }

        /// <summary>
        /// Gets the column that the cell reference is associated with.
        /// </summary>
        public Column Column
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the row that the cell reference is associated with.
        /// </summary>
        public RowBase Row
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets/sets the object that will be exported for the cell. This value can be resolved from the columns based on Binding or specified by the user for controlling the output.
        /// </summary>
        public object ExportObject
        {
            get;
            // A handler may replace this value to control what is written for the cell instead of
            // the value resolved from the column.
            set;
        }

        /// <summary>
        /// Gets the WorksheetCell.
        /// </summary>
        public Documents.Excel.WorksheetCell WorksheetCell
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets/sets whether the callback manipulated the cell adequately for the current cell value.
        /// </summary>
        public bool Handled
        {
            get; 
            // Starts as false; a handler sets it when it has already written the cell itself.
            set;
        }
    }

    /// <summary>
    /// Contains arguments for ExcelExporter.ExportCanceled event.
    /// </summary>
    public class ExcelExportCancelEventArgs : CancelEventArgs
    {
        /// <summary>
        /// Cancel comes from CancelEventArgs and starts as false.
        /// </summary>
        internal ExcelExportCancelEventArgs()
        {
        }

        /// <summary>
        /// Gets the instance of the XamGrid being exported.
        /// </summary>
        public XamGrid XamGrid
        {
            get;
            protected internal set;
        }

        /// <summary>
        /// Gets the cell format of the cell being exported.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property may be used to explicitly set the appearance of the cell being exported in Excel. At runtime this property should be set by accessing the object's format property. This property can be used within the XamGridExcelExporterRequested event to set the appearance of the cell being exported. Please refer to Implementing a Basic ExcelExporterRequested EventHandler for more information.
        /// </para>
        /// </remarks>
        public Documents.Excel.IWorksheetCellFormat CellFormat
        {
            get;
            protected internal set;
        }
    }

    /// <summary>
    /// Contains arguments for ExcelExporter.SummaryCellExporting event.
    /// </summary>
    public class XamGridExcelExporterSummaryCellExportingEventArgs : EventArgs
    {
        private SummaryResult summary;
        private int summaryLevel;

        /// <summary>
        /// With a null summary, the label and value stay null rather than becoming empty strings.
        /// </summary>
        internal XamGridExcelExporterSummaryCellExportingEventArgs(SummaryResult summary, int summaryLevel)
        {
            this.summary = summary;
            this.summaryLevel = summaryLevel;
            if (summary != null)
            {
                // A non-null summary must have a SummaryDefinition with a SummaryOperand, or this
                // line throws a NullReferenceException.
                this.SummaryLabel = summary.SummaryDefinition.SummaryOperand.RowDisplayLabelResolved;
                // A summary whose Value is null is exported as an empty string instead of null.
                this.SummaryValue = summary.Value == null ? "" : summary.Value.ToString();
            }
        }

        /// <summary>
        /// Gets the summary for the cell.
        /// </summary>
        public SummaryResult Summary
        {
            get { return this.summary; }
        }

        /// <summary>
        /// Gets the summary level for the cell.
        /// </summary>
        public int SummaryLevel
        {
            get { return this.summaryLevel; }
        }

        /// <summary>
        /// Gets/sets the label that will be displayed for the specific summary.
        /// </summary>
        public string SummaryLabel { get;  set; }

        /// <summary>
        /// Gets/sets the value that will be displayed for the specific summary.
        /// </summary>
        public string SummaryValue { get;  set; }

        /// <summary>
        /// Gets  the cell format of the cell being exported.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property may be used to explicitly set the appearance of the cell being exported in Excel. At runtime this property should be set by accessing the object's format property. This property can be used within the XamGridExcelExporterRequested event to set the appearance of the cell being exported. Please refer to Implementing a Basic ExcelExporterRequested EventHandler for more information.
        /// </para>
        /// </remarks>
        public Documents.Excel.IWorksheetCellFormat CellFormat
        {
            get;
            protected internal set;
        }
    }

    /// <summary>
    /// Contains arguments for ExcelExporter.SummaryRowExporting event.
    /// </summary>
    public class XamGridExcelExporterSummaryRowExportingEventArgs : XamGridExcelExporterRowExportingEventArgs
    {
        private IEnumerable<SummaryResult> summaries;

        /// <summary>
        /// The summary row is passed to the base class as the row, so RowType is taken from that
        /// summary row.
        /// </summary>
        internal XamGridExcelExporterSummaryRowExportingEventArgs(IEnumerable<SummaryResult> summaries, ColumnLayout columnLayout, Grids.Primitives.SummaryRow row)
            : base(columnLayout, row)
        {
            this.summaries = summaries;
        }

        /// <summary>
        /// Gets the summary for the row.
        /// </summary>
        public IEnumerable<SummaryResult> Summaries
        {
            get { return this.summaries; }
        }
    }

    /// <summary>
    /// Contains arguments for ExcelExporter.ColumnLayoutHeaderRowExportingCell event.
    /// </summary>
    public class XamGridExcelExporterColumnLayoutHeaderRowCellExportingEventArgs : ExcelExporterCellExportingEventArgs
    {
        /// <summary>
        /// Value starts as what the exporter passes in. Handlers may overwrite it, for example with
        /// the column layout key.
        /// </summary>
        internal XamGridExcelExporterColumnLayoutHeaderRowCellExportingEventArgs(ColumnLayout columnLayout, object value, Documents.Excel.IWorksheetCellFormat cellFormat)
        {
            this.ColumnLayout = columnLayout;
            this.Value = value;
            this.CellFormat = cellFormat;
        }

        /// <summary>
        /// Gets the column layout that the row belongs to for the cell.
        /// </summary>
        public ColumnLayout ColumnLayout
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets/sets the value of the header for the exported cell.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property may be used to explicitly set the value of the Worksheet cell exported. This should be a valid string or an object that the excel host may parse, for example date/time objects.
        /// </para>
        /// </remarks>
        /// <example>
        /// <code>
        /// ColumnLayout columnLayout = args.ColumnLayout 
        /// args.Value = columnLayout.Key;
        /// </code>
        /// </example>
        public object Value
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Contains arguments for ExcelExporter.GroupByRowExportingCell event.
    /// </summary>
    public class XamGridExcelExporterGroupByRowCellExportingEventArgs : ExcelExporterCellExportingEventArgs
    {
        private Grids.Primitives.GroupByRow record;
        /// <summary>
        /// record must not be null, because its GroupByData value is read at once to seed Value.
        /// </summary>
        internal XamGridExcelExporterGroupByRowCellExportingEventArgs(Grids.Primitives.GroupByRow record, Documents.Excel.IWorksheetCellFormat cellFormat)
        {
            this.record = record;
            this.Value = this.record.GroupByData.Value;
            this.CellFormat = cellFormat;
        }

        /// <summary>
        /// Gets the objects in the row.
        /// </summary>
        public Grids.Primitives.GroupByRow Record
        {
            get { return this.record; }
        }

        /// <summary>
        /// Gets/sets the value of the grouped row for the exported cell.
        /// </summary>
        /// <remarks>
        /// <para class="body">
        /// This property may be used to explicitly set the value of the Worksheet cell exported. This should be a valid string or an object that the excel host may parse, for example date/time objects.
        /// </para>
        /// </remarks>
        public object Value
        {
            get;
            set;
        }
    }
}
