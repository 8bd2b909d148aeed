/*
 * Writes a XamGrid into a worksheet. Export picks the sheet, takes a grid from the
 * XamGridRequested handler or makes a new one, and copies the source into it by a persistence save
 * and load that leaves out excluded features. It then copies format overrides, rendered widths and
 * filter conditions, and pre-caches layout data. A stack of tracking objects drives RunExport:
 * each step handles one row of the top rows manager, pushing child managers so output is
 * depth-first and popping managers that run out of rows. The sync path loops over these steps and
 * the async path runs one per DispatcherTimer tick. Writers share the CurrentSheetRow and
 * CurrentSheetColumn cursors, and EndExportInternal raises the ending events and releases the
 * clone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Infragistics;
using Infragistics.Collections;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Documents.Core.Packaging;
using Infragistics.Documents.Excel;
using Infragistics.Persistence;
using Infragistics.Persistence.Primitives;
using System.Windows;
using System.Windows.Data;
using System.Windows.Threading;

namespace Infragistics.Controls.Grids
{
    /// <summary>
    /// A class for exporting <see cref="XamGrid"/> to an Excel document.
    /// </summary>
    public class XamGridExcelExporter : DependencyObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field for ExportLayoutSettings. It holds the exporter-wide default formats that
        /// are used for a section whenever neither the column nor its column layout carries an
        /// attached override.
        /// </summary>
        private XamGridExcelExportLayoutSettings _layoutSettings;

        /// <summary>
        /// Backing field for ExporterCache. It is created on first access, and the getter
        /// subscribes its CacheValueMiss event at that moment. EndExportInternal reads the field
        /// directly when it resets the cache.
        /// </summary>
        private ExcelExporterExporterCache _exporterCache;
        /// <summary>
        /// Used only by the asynchronous path. ExportInternal stops and replaces any earlier timer
        /// before starting a new one, and EndExportInternal stops it when the export finishes.
        /// </summary>
        private DispatcherTimer _dispatcherTimer;

        /// <summary>
        /// The tracking object that the current RunExport step peeked from the stack.
        /// ExportDataCell reads its MergeCell map and WriteSummaryResults reads its OutlineLevel,
        /// so it must be set before any row writer runs. EndExportInternal clears it.
        /// </summary>
        private ExcelTimerTrackingObject _currentTrackingObject;

        /// <summary>
        /// Stack of rows managers still being walked. The top entry is exported one row per step,
        /// and child managers are pushed above their parent so they finish before the parent's next
        /// row. ExportInternal replaces the stack at the start of every export.
        /// </summary>
        private Stack<ExcelTimerTrackingObject> _exportingRowsManager = new Stack<ExcelTimerTrackingObject>();

        /// <summary>
        /// Set to true when a SummaryCellExporting handler supplies text for a column that has no
        /// summary results, and set back to false after each real result is written.
        /// WriteSummaryRow adds one extra sheet row when the last column to write left it true.
        /// </summary>
        private bool SummaryAddedFromSummaryCellExporting;

        /// <summary>
        /// Zero-based index of the worksheet row the next write goes to. Export resets it to 0, and
        /// each row writer advances it after writing: by one for most rows, by the header depth for
        /// headers, and by the number of needed rows for summaries.
        /// </summary>
        private int CurrentSheetRow { get; set; }

        /// <summary>
        /// Zero-based index of the worksheet column for the next cell. RunExport sets it to the
        /// tracking object's start column before each row, and each cell exporter moves it right by
        /// one.
        /// </summary>
        private int CurrentSheetColumn { get; set; }

        #region Public Api

        /// <summary>
        /// Default constructor
        /// </summary>
        public XamGridExcelExporter()
        {
        }

        /// <summary>
        /// The property that provides access to the default cell options for the various sections of the spreadsheet.
        /// </summary>
        public XamGridExcelExportLayoutSettings ExportLayoutSettings
        {
            // Creates default settings on first read, so the getter never returns null. If the
            // setter assigns null, the next read creates a fresh default instance again.
            get
            {
                if (this._layoutSettings == null)
                {
                    this._layoutSettings = new XamGridExcelExportLayoutSettings();
                }

                return this._layoutSettings;
            }
            // Stores the new settings. Formats are read from them while
            // CacheColumnLayoutInformation runs and when group-by and layout header cells resolve
            // their format, so replacing the settings mid-export affects only the lookups made
            // afterwards.
            set
            {
                if (this._layoutSettings != value)
                {
                    this._layoutSettings = value;
                }
            }
        }
        #endregion

        #region Public Properties

        #region ExcludeSummaries

        /// <summary>
        /// Identifies the <see cref="ExcludeSummaries"/> property.
        /// </summary>
        public static readonly DependencyProperty ExcludeSummariesProperty = DependencyProperty.Register("ExcludeSummaries", typeof(bool), typeof(XamGridExcelExporter), new PropertyMetadata(false, ExcludeSummariesChanged));

        /// <summary>
        /// Controls whether or not grid summaries will be exported. Default value is false.
        /// </summary>
        public bool ExcludeSummaries { get { return (bool)this.GetValue(ExcludeSummariesProperty); } set { this.SetValue(ExcludeSummariesProperty, value); } }

        /// <summary>
        /// Only raises PropertyChanged. The value itself is read by CopySourceGridToExporterGrid,
        /// which then keeps the summary definitions, summary row setting, operands and applied
        /// flags out of the persisted copy.
        /// </summary>
        private static void ExcludeSummariesChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamGridExcelExporter XamGridExcelExporter = (XamGridExcelExporter)obj;
            XamGridExcelExporter.OnPropertyChanged("ExcludeSummaries");
        }

        #endregion //ExcludeSummaries

        #region ExcludeSort

        /// <summary>
        /// Identifies the <see cref="ExcludeSort"/> property.
        /// </summary>
        public static readonly DependencyProperty ExcludeSortProperty = DependencyProperty.Register("ExcludeSort", typeof(bool), typeof(XamGridExcelExporter), new PropertyMetadata(false, ExcludeSortChanged));

        /// <summary>
        /// Controls whether or not the grids sort will be exported. Default value is false.
        /// </summary>
        public bool ExcludeSort { get { return (bool)this.GetValue(ExcludeSortProperty); } set { this.SetValue(ExcludeSortProperty, value); } }

        /// <summary>
        /// Only raises PropertyChanged. CopySourceGridToExporterGrid reads ExcludeSort to drop the
        /// sorted columns and sort flags from the persisted copy, so the clone comes out unsorted.
        /// </summary>
        private static void ExcludeSortChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamGridExcelExporter XamGridExcelExporter = (XamGridExcelExporter)obj;
            XamGridExcelExporter.OnPropertyChanged("ExcludeSort");
        }

        #endregion //ExcludeSort

        #region ExcludeFilters

        /// <summary>
        /// Identifies the <see cref="ExcludeFilters"/> property.
        /// </summary>
        public static readonly DependencyProperty ExcludeFiltersProperty = DependencyProperty.Register("ExcludeFilters", typeof(bool), typeof(XamGridExcelExporter), new PropertyMetadata(false, ExcludeFiltersChanged));

        /// <summary>
        /// Controls whether or not the grids filters will be exported. Default value is false.
        /// </summary>
        public bool ExcludeFilters { get { return (bool)this.GetValue(ExcludeFiltersProperty); } set { this.SetValue(ExcludeFiltersProperty, value); } }

        /// <summary>
        /// Only raises PropertyChanged. ExcludeFilters is read twice during the copy: once to drop
        /// filter properties from persistence, and once to decide whether the source's comparison
        /// conditions are rebuilt on the clone.
        /// </summary>
        private static void ExcludeFiltersChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamGridExcelExporter XamGridExcelExporter = (XamGridExcelExporter)obj;
            XamGridExcelExporter.OnPropertyChanged("ExcludeFilters");
        }

        #endregion //ExcludeFilters

        #region ExcludeGroupBy

        /// <summary>
        /// Identifies the <see cref="ExcludeGroupBy"/> property.
        /// </summary>
        public static readonly DependencyProperty ExcludeGroupByProperty = DependencyProperty.Register("ExcludeGroupBy", typeof(bool), typeof(XamGridExcelExporter), new PropertyMetadata(false, ExcludeGroupByChanged));

        /// <summary>
        /// Controls whether or not grid group by will be exported. Default value is false.
        /// </summary>
        public bool ExcludeGroupBy { get { return (bool)this.GetValue(ExcludeGroupByProperty); } set { this.SetValue(ExcludeGroupByProperty, value); } }

        /// <summary>
        /// Only raises PropertyChanged. When set, CopySourceGridToExporterGrid drops the group-by
        /// flags and column lists from persistence, so the clone has no group-by rows to export.
        /// </summary>
        private static void ExcludeGroupByChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamGridExcelExporter XamGridExcelExporter = (XamGridExcelExporter)obj;
            XamGridExcelExporter.OnPropertyChanged("ExcludeGroupBy");
        }

        #endregion //ExcludeGroupBy

        #region ExcludeHiddenColumns

        /// <summary>
        /// Identifies the <see cref="ExcludeHiddenColumns"/> property.
        /// </summary>
        public static readonly DependencyProperty ExcludeHiddenColumnsProperty = DependencyProperty.Register("ExcludeHiddenColumns", typeof(bool), typeof(XamGridExcelExporter), new PropertyMetadata(false, ExcludeHiddenColumnsChanged));

        /// <summary>
        /// Controls whether or not the grids hidden columns will be exported. Default value is false.
        /// </summary>
        public bool ExcludeHiddenColumns { get { return (bool)this.GetValue(ExcludeHiddenColumnsProperty); } set { this.SetValue(ExcludeHiddenColumnsProperty, value); } }

        /// <summary>
        /// Raises PropertyChanged and also pushes the new value into the exporter cache, which
        /// keeps its own copy of the flag.
        /// </summary>
        private static void ExcludeHiddenColumnsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamGridExcelExporter XamGridExcelExporter = (XamGridExcelExporter)obj;
            XamGridExcelExporter.OnPropertyChanged("ExcludeHiddenColumns");
            // The cache's copy follows every change of this property, including changes made after
            // an export has already started.
            XamGridExcelExporter.ExporterCache.ExcludeHiddenColumns = (bool)e.NewValue;
        }

        #endregion //ExcludeHiddenColumns

        #region ExcludeFixedColumns

        /// <summary>
        /// Identifies the <see cref="ExcludeFixedColumns"/> property.
        /// </summary>
        public static readonly DependencyProperty ExcludeFixedColumnsProperty = DependencyProperty.Register("ExcludeFixedColumns", typeof(bool), typeof(XamGridExcelExporter), new PropertyMetadata(false, ExcludeFixedColumnsChanged));

        /// <summary>
        /// Controls whether or not the grids fixed columns will be exported. Default value is false.
        /// </summary>
        public bool ExcludeFixedColumns { get { return (bool)this.GetValue(ExcludeFixedColumnsProperty); } set { this.SetValue(ExcludeFixedColumnsProperty, value); } }

        /// <summary>
        /// Raises PropertyChanged and mirrors the value into the cache. CreateColumnOrder also
        /// reads the property itself, both to leave out fixed columns and to decide whether panes
        /// are frozen.
        /// </summary>
        private static void ExcludeFixedColumnsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamGridExcelExporter XamGridExcelExporter = (XamGridExcelExporter)obj;
            XamGridExcelExporter.OnPropertyChanged("ExcludeFixedColumns");
            // The cache's copy follows every change, so the cache and CreateColumnOrder both see
            // the same value.
            XamGridExcelExporter.ExporterCache.ExcludeFixedColumns = (bool)e.NewValue;
        }

        #endregion //ExcludeFixedColumns

        #region ExcludeTemplateColumns
        /// <summary>
        /// Identifies the <see cref="ExcludeTemplateColumns"/> property.
        /// </summary>
        public static readonly DependencyProperty ExcludeTemplateColumnsProperty = DependencyProperty.Register("ExcludeTemplateColumns", typeof(bool), typeof(XamGridExcelExporter), new PropertyMetadata(false, ExcludeTemplateColumnsChanged));

        /// <summary>
        /// Controls whether or not the grids template columns will be exported. Default value is false.
        /// </summary>
        public bool ExcludeTemplateColumns { get { return (bool)this.GetValue(ExcludeTemplateColumnsProperty); } set { this.SetValue(ExcludeTemplateColumnsProperty, value); } }

        /// <summary>
        /// Raises PropertyChanged and mirrors the value into the cache, which keeps its own copy of
        /// the flag.
        /// </summary>
        private static void ExcludeTemplateColumnsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamGridExcelExporter XamGridExcelExporter = (XamGridExcelExporter)obj;
            XamGridExcelExporter.OnPropertyChanged("ExcludeTemplateColumns");
            // The cache's copy follows every change of the property.
            XamGridExcelExporter.ExporterCache.ExcludeTemplateColumns = (bool)e.NewValue;
        }
        #endregion //ExcludeTemplateColumns

        #region ExcludeUnboundColumns

        /// <summary>
        /// Identifies the <see cref="ExcludeUnboundColumns"/> property.
        /// </summary>
        public static readonly DependencyProperty ExcludeUnboundColumnsProperty = DependencyProperty.Register("ExcludeUnboundColumns", typeof(bool), typeof(XamGridExcelExporter), new PropertyMetadata(false, ExcludeUnboundColumnsChanged));

        /// <summary>
        /// Controls whether or not the grids unbound columns will be exported. Default value is false.
        /// </summary>
        public bool ExcludeUnboundColumns { get { return (bool)this.GetValue(ExcludeUnboundColumnsProperty); } set { this.SetValue(ExcludeUnboundColumnsProperty, value); } }

        /// <summary>
        /// Raises PropertyChanged and mirrors the value into the cache, which keeps its own copy of
        /// the flag.
        /// </summary>
        private static void ExcludeUnboundColumnsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamGridExcelExporter XamGridExcelExporter = (XamGridExcelExporter)obj;
            XamGridExcelExporter.OnPropertyChanged("ExcludeUnboundColumns");
            // The cache's copy follows every change of the property.
            XamGridExcelExporter.ExporterCache.ExcludeUnboundColumns = (bool)e.NewValue;
        }

        #endregion //ExcludeUnboundColumns

        #region ExcludeExpandedLayouts

        /// <summary>
        /// Identifies the <see cref="ExcludeExpandedLayouts"/> property.
        /// </summary>
        public static readonly DependencyProperty ExcludeExpandedLayoutsProperty = DependencyProperty.Register("ExcludeExpandedLayouts", typeof(bool), typeof(XamGridExcelExporter), new PropertyMetadata(false, ExcludeExpandedLayoutsChanged));

        /// <summary>
        /// Controls whether or not the grids expanded layouts will be exported. Default value is false.
        /// </summary>
        public bool ExcludeExpandedLayouts { get { return (bool)this.GetValue(ExcludeExpandedLayoutsProperty); } set { this.SetValue(ExcludeExpandedLayoutsProperty, value); } }

        /// <summary>
        /// Only raises PropertyChanged. RunExport reads ExcludeExpandedLayouts when a data row has
        /// children: if it is true, no child band of the row is pushed for export.
        /// </summary>
        private static void ExcludeExpandedLayoutsChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamGridExcelExporter XamGridExcelExporter = (XamGridExcelExporter)obj;
            XamGridExcelExporter.OnPropertyChanged("ExcludeExpandedLayouts");
        }

        #endregion //ExcludeExpandedLayouts

        #region ExcludeColumnValueConverter

        /// <summary>
        /// Identifies the <see cref="ExcludeColumnValueConverter"/> property.
        /// </summary>
        public static readonly DependencyProperty ExcludeColumnValueConverterProperty = DependencyProperty.Register("ExcludeColumnValueConverter", typeof(bool), typeof(XamGridExcelExporter), new PropertyMetadata(false, ExcludeColumnValueConverterChanged));

        /// <summary>
        /// Controls whether or not the grids ValueConverters will be exported. Default value is false.
        /// </summary>
        public bool ExcludeColumnValueConverter { get { return (bool)this.GetValue(ExcludeColumnValueConverterProperty); } set { this.SetValue(ExcludeColumnValueConverterProperty, value); } }

        /// <summary>
        /// Raises PropertyChanged and mirrors the value into the cache. GetCellValue reads the
        /// cache's copy to decide whether to bypass each column's converter.
        /// </summary>
        private static void ExcludeColumnValueConverterChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamGridExcelExporter XamGridExcelExporter = (XamGridExcelExporter)obj;
            XamGridExcelExporter.OnPropertyChanged("ExcludeColumnValueConverter");
            // The cache's copy follows every change of the property.
            XamGridExcelExporter.ExporterCache.ExcludeColumnValueConverter = (bool)e.NewValue;
        }

        #endregion //ExcludeColumnValueConverter

        #region ExcludeColumnFormatString

        /// <summary>
        /// Identifies the <see cref="ExcludeColumnFormatString"/> property.
        /// </summary>
        public static readonly DependencyProperty ExcludeColumnFormatStringProperty = DependencyProperty.Register("ExcludeColumnFormatString", typeof(bool), typeof(XamGridExcelExporter), new PropertyMetadata(false, ExcludeColumnFormatStringChanged));

        /// <summary>
        /// Controls whether or not the grids column format strings will be applied to exported values. Default value is false.
        /// </summary>
        public bool ExcludeColumnFormatString { get { return (bool)this.GetValue(ExcludeColumnFormatStringProperty); } set { this.SetValue(ExcludeColumnFormatStringProperty, value); } }

        /// <summary>
        /// Raises PropertyChanged and stores the value in the cache under ExcludeFormatString, the
        /// flag that ExportDataCell checks before applying a text column's format string.
        /// </summary>
        private static void ExcludeColumnFormatStringChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamGridExcelExporter XamGridExcelExporter = (XamGridExcelExporter)obj;
            XamGridExcelExporter.OnPropertyChanged("ExcludeColumnFormatString");
            // The cache's property name differs from this one, so a search for
            // ExcludeColumnFormatString alone will not find where the flag is consumed.
            XamGridExcelExporter.ExporterCache.ExcludeFormatString = (bool)e.NewValue;
        }

        #endregion //ExcludeColumnFormatString


        #region ExportRange

        /// <summary>
        /// Identifies the <see cref="ExportRange"/> property.
        /// </summary>
        public static readonly DependencyProperty ExportRangeProperty = DependencyProperty.Register("ExportRange", typeof(ExcelExportRange), typeof(XamGridExcelExporter), new PropertyMetadata(ExcelExportRange.All, ExportRangeChanged));

        /// <summary>
        /// Determines whether to export all rows or to only export the rows on the current page.
        /// </summary>
        public ExcelExportRange ExportRange { get { return (ExcelExportRange)this.GetValue(ExportRangeProperty); } set { this.SetValue(ExportRangeProperty, value); } }

        /// <summary>
        /// Only raises PropertyChanged. When ExportRange is All, CopySourceGridToExporterGrid
        /// leaves paging and the current page index out of the clone, so all rows are walked. Any
        /// other value keeps the source's paging state, so only the current page is walked.
        /// </summary>
        private static void ExportRangeChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            XamGridExcelExporter XamGridExcelExporter = (XamGridExcelExporter)obj;
            XamGridExcelExporter.OnPropertyChanged("ExportRange");
        }

        #endregion //ExportRange

        #endregion // Public Properties

        #region Private Properties
        /// <summary>
        /// The grid passed to Export. It is read but never walked: its settings are persisted, and
        /// its ItemsSource, attached properties, rendered widths, filters and flow direction are
        /// copied.
        /// </summary>
        private XamGrid SourceXamGrid { get; set; }
        /// <summary>
        /// The grid that is actually walked. It comes from the XamGridRequested handler or is
        /// created new, and EndExportInternal detaches it, unloads it and sets it to null.
        /// </summary>
        private XamGrid ClonedXamGrid { get; set; }

        /// <summary>
        /// Stores the factory passed to Export. When none is passed, Export creates a new
        /// PackageFactory.
        /// </summary>
        private PackageFactory PackageFactory { get; set; }

        /// <summary>
        /// Boolean on wether to use a synchronus exporter or an Asynchornous exporter.  If false uses Synchronus exporter
        /// </summary>
        private bool UseAsynchoronusExporter { get; set; }

        /// <summary>
        /// Determines whether or not the export has be cancelled
        /// </summary>
        private bool Cancelled { get; set; }

        #region Excel Document Properties
        /// <summary>
        /// Target workbook. Every cell format the exporter builds is created through it.
        /// </summary>
        private Workbook WorkBook { get; set; }
        /// <summary>
        /// Target sheet. It is either the one passed in or resolved from the workbook by Export.
        /// </summary>
        private Worksheet WorkSheet { get; set; }
        #endregion // #region Excel Document Properties

        /// <summary>
        /// Cache object to improve performance when resolving information
        /// </summary>
        private ExcelExporterExporterCache ExporterCache
        {
            // Creates the cache on first use and wires its miss event at that point, so the
            // handler is subscribed exactly once for the lifetime of this exporter.
            get
            {
                if (this._exporterCache == null)
                {
                    this._exporterCache = new ExcelExporterExporterCache();
                    // When the cache is asked for a layout that was not pre-cached,
                    // ExporterCache_CacheValueMiss fills in that layout's data on demand.
                    this._exporterCache.CacheValueMiss += this.ExporterCache_CacheValueMiss;
                }
                return this._exporterCache;
            }
        }

        #endregion // #region Private Properties

        #region Events

        #region XamGridRequested
        /// <summary>
        /// Event raised when the exporter is requesting a XamGrid instance to use to clone the source grid. This event is not cancellable.
        /// </summary>
        public event EventHandler<XamGridExcelExporterRequestedEventArgs> XamGridRequested;
        #endregion //XamGridRequested

        #region ExportStarted

        /// <summary>
        /// Event raised when the exporter starts the export process and after the target XamGrid instance has been acquired, cloned and synched with the source grid.
        /// </summary>
        public event EventHandler<ExcelExportStartedEventArgs> ExportStarted;
        #endregion //ExportStarted

        #region ExportEnding

        /// <summary>
        /// Event raised when the exporter finishes processing the grid and the grid instance is no longer needed.
        /// </summary>
        public event EventHandler<ExcelExportEndingEventArgs> ExportEnding;
        #endregion //ExportEnding

        #region ExportEnded

        /// <summary>
        /// This event is raised after the exporter is finished and the ExportEndingEvent has been raised.
        /// Any notifications about ending the export should be handled in the ExportEndingEvent. The ExportEnded event is to notify other controls after the export is complete.
        /// </summary>
        public event EventHandler<EventArgs> ExportEnded;
        #endregion //ExportEnded

        #region RowExporting

        /// <summary>
        /// Event raised before a row is added to the worksheet.
        /// </summary>
        public event EventHandler<XamGridExcelExporterRowExportingEventArgs> RowExporting;
        #endregion //RowExporting

        #region CellExporting

        /// <summary>
        /// Event raised before a data cell is added to the worksheet.
        /// </summary>
        public event EventHandler<XamGridExcelExporterCellExportingEventArgs> CellExporting;
        #endregion //CellExporting

        #region HeaderCellExporting

        /// <summary>
        /// Event raised before a header cell is added to the worksheet.
        /// </summary>
        public event EventHandler<XamGridExcelExporterCellExportingEventArgs> HeaderCellExporting;
        #endregion //HeaderCellExporting

        #region FooterCellExporting

        /// <summary>
        /// Event raised before a footer cell is added to the worksheet.
        /// </summary>
        public event EventHandler<XamGridExcelExporterCellExportingEventArgs> FooterCellExporting;
        #endregion //FooterCellExporting

        #region SummaryCellExporting

        /// <summary>
        /// Event raised before a summary cell is added to the worksheet.
        /// </summary>
        public event EventHandler<XamGridExcelExporterSummaryCellExportingEventArgs> SummaryCellExporting;
        #endregion //SummaryCellExporting

        #region SummaryRowExporting

        /// <summary>
        /// Event raised before a summary row is exported.
        /// </summary>
        public event EventHandler<XamGridExcelExporterSummaryRowExportingEventArgs> SummaryRowExporting;
        #endregion //SummaryRowExporting

        #region ColumnLayoutHeaderRowCellExporting

        /// <summary>
        /// Event raised before a column layout header row cell is exported.
        /// </summary>
        public event EventHandler<XamGridExcelExporterColumnLayoutHeaderRowCellExportingEventArgs> ColumnLayoutHeaderRowCellExporting;
        #endregion //ColumnLayoutHeaderRowCellExporting

        #region GroupByRowCellExporting

        /// <summary>
        /// Event raised before a group by row cell is exported.
        /// </summary>
        public event EventHandler<XamGridExcelExporterGroupByRowCellExportingEventArgs> GroupByRowCellExporting;
        #endregion //GroupByRowCellExporting

        #endregion // Events

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method helps the class implement the INotifyPropertyChanged event. It raises the event before any registered
        /// delegates.
        /// </summary>
        /// <param name="name">The name of the property.</param>
        protected virtual void OnPropertyChanged(string name)
        {
            // Raises PropertyChanged with the given name. The Exclude and ExportRange change
            // callbacks call it, passing the property's own name.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion // INotifyPropertyChanged Members

        /// <summary>
        /// Exports a Workbook Asyncronously and raises the supported events along with it.
        /// </summary>
        /// <param name="grid">XamGrid to Export</param>
        /// <param name="workBook">Workbook to Export to</param>
        /// <param name="pf">Package Factory for packaging information regarding the export</param>
        public void ExportAsync(XamGrid grid, Workbook workBook, PackageFactory pf)
        {
            // Runs the asynchronous path with no worksheet, so Export uses the workbook's first
            // sheet, or adds one when the workbook has none.
            Export(grid, workBook, null, pf, true);
        }

        /// <summary>
        /// Exports a Workbook Asyncronously and raises the supported events along with it.
        /// </summary>
        /// <param name="grid">XamGrid to Export</param>
        /// <param name="workBook">Workbook to Export to</param>
        public void ExportAsync(XamGrid grid, Workbook workBook)
        {
            // Asynchronous export with no package factory, so Export creates a default one.
            this.ExportAsync(grid, workBook, null);
        }

        /// <summary>
        /// Synchronous export with no worksheet given: the first sheet of the workbook is used, or
        /// a new one is added when there is none.
        /// </summary>
        public void Export(XamGrid grid, Workbook workBook, PackageFactory pf)
        {
            // The final false selects the synchronous path, so the call returns only after the
            // whole grid is written and the ending events have been raised.
            Export(grid, workBook, null, pf, false);
        }

        /// <summary>
        /// Synchronous export with no package factory and no worksheet.
        /// </summary>
        public void Export(XamGrid grid, Workbook workBook)
        {
            this.Export(grid, workBook, null);
        }

        /// <summary>
        /// Synchronous export into a specific sheet. Export throws when that sheet does not belong
        /// to workBook.
        /// </summary>
        public void Export(XamGrid grid, Workbook workBook, Worksheet workSheet, PackageFactory pf)
        {
            this.Export(grid, workBook, workSheet, pf, false);
        }

        /// <summary>
        /// Exports the xamGrid
        /// </summary>
        /// <param name="grid">XamGrid to Export</param>
        /// <param name="workBook">Workbook to Export to</param>
        /// <param name="pf">Package Factory for packaging information regarding the export</param>
        /// <param name="useAsync">Boolean on wether to use an Asyncronus or Synchrnous exporter</param>
        protected void Export(XamGrid grid, Workbook workBook, Worksheet workSheet, PackageFactory pf, bool useAsync)
        {
            // The cursors are reset so that a reused exporter starts again at the top-left cell,
            // row 0 and column 0. This happens before the null check, so a failed call still
            // resets them.
            this.CurrentSheetRow = 0;
            this.CurrentSheetColumn = 0;

            // A null grid throws before any other state is changed, using a resource message.
            if (grid == null)
            {
                throw new NullReferenceException(SRExporter.GetString("LE_NoXamGrid"));
            }

            this.SourceXamGrid = grid;
            this.PackageFactory = pf;
            // This flag is stored for ExportInternal, which chooses between the timer-driven path
            // and the loop based on it.
            this.UseAsynchoronusExporter = useAsync;


            #region Resolve Excel Document

            this.WorkBook = workBook;

            // Supplies a default factory when the caller passes null.
            if (pf == null)
            {
                this.PackageFactory = new global::Infragistics.Documents.Core.Packaging.PackageFactory();
            }

            // With no sheet given, an empty workbook gets a new sheet under the default name;
            // otherwise the first existing sheet is used.
            if (workSheet == null)
            {
                if (this.WorkBook.Worksheets.Count == 0)
                {
                    this.WorkSheet = this.WorkBook.Worksheets.Add(global::SR.GetString("LR_DefaultSheetName"));
                    // Only a newly added sheet is mirrored for right-to-left grids; an existing or
                    // passed sheet keeps its own direction setting.
                    this.WorkSheet.DisplayOptions.OrderColumnsRightToLeft = this.SourceXamGrid.FlowDirection == FlowDirection.RightToLeft;

                }
                else
                {
                    this.WorkSheet = this.WorkBook.Worksheets[0];
                }
            }
            else
            {
                // A passed sheet must belong to the passed workbook, because every cell format is
                // created from WorkBook and then applied to cells of WorkSheet.
                if (workSheet.Workbook != workBook)
                {
                    throw new ArgumentException(SRExporter.GetString("LE_MismatchWorksheetWorkBook"));
                }
                this.WorkSheet = workSheet;
            }

            #endregion // #region Resolve Excel Document

            XamGridExcelExporterRequestedEventArgs requestedEventsArgs = new XamGridExcelExporterRequestedEventArgs();
            OnXamGridRequested(requestedEventsArgs);
            // A handler may set XamGrid on the args to choose the grid that receives the clone; if
            // none is set, a fresh XamGrid is used.
            this.ClonedXamGrid = requestedEventsArgs.XamGrid ?? new XamGrid();

            // Clears values cached by any earlier export before this grid's layouts are cached
            // again.
            this.ExporterCache.ResetCache();

            // The cancel flag from any earlier run is cleared, otherwise RunExport would pop every
            // manager at once.
            this.Cancelled = false;
            this.ExportInternal();
        }

        private void ExportInternal()
        {
            // The clone must be populated first, because the pre-caching and the row walk below
            // both read the clone's layouts, not the source's.
            this.CopySourceGridToExporterGrid();

            #region #ExportStarted
            ExcelExportStartedEventArgs exportStartedEventArgs = new ExcelExportStartedEventArgs(this.ClonedXamGrid);

            // ExportStarted is raised after the clone is synced but before caching, so a handler
            // may still adjust the clone's layouts and columns and the cache will reflect those
            // changes.
            OnExportStarted(exportStartedEventArgs);
            #endregion // #region #ExportStarted

            #region #PreCacheLayoutInformation
            // Caches each column layout of the clone up front. A layout missed here is cached
            // later through the cache-miss handler.
            foreach (ColumnLayout columnLayout in this.ClonedXamGrid.ColumnLayouts)
            {
                this.CacheColumnLayoutInformation(columnLayout);
            }
            #endregion // #region #PreCacheLayoutInformation

            #region #RunExport
            // Asynchronous path: the work is split into RunExport steps that run on timer ticks,
            // so the call returns before the export ends.
            if (this.UseAsynchoronusExporter)
            {

                this._exportingRowsManager = new Stack<ExcelTimerTrackingObject>();

                // If the root layout is not exportable, nothing is scheduled and the export ends
                // right away; the ending events still fire.
                if (this.ExporterCache.ResolveColumnLayoutExportability(this.ClonedXamGrid.RowsManager.ColumnLayout))
                {
                    // The root tracking object wraps the clone's top-level rows manager; every
                    // other entry on the stack is pushed by RunExport.
                    ExcelTimerTrackingObject returnToken = new ExcelTimerTrackingObject(new ExportingRowsManager(this.ClonedXamGrid.RowsManager));
                    this._exportingRowsManager.Push(returnToken);

                    // A timer left from an earlier async export is stopped and unhooked so it
                    // cannot keep calling RunExport against the new stack.
                    if (this._dispatcherTimer != null)
                    {
                        this._dispatcherTimer.Stop();
                        this._dispatcherTimer.Tick -= DispatcherTimer_Tick;
                    }

                    this._dispatcherTimer = new DispatcherTimer();
                    this._dispatcherTimer.Tick += DispatcherTimer_Tick;

                    // With a one-millisecond interval, each tick runs one RunExport step. When the
                    // stack is empty, the next tick calls EndExportInternal, which stops the
                    // timer.
                    this._dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 1);
                    this._dispatcherTimer.Start();
                }
                else
                {
                    this.EndExportInternal();
                }
            }
            else
            {
                // Synchronous path: the same steps run in a tight loop on the calling thread.
                this._exportingRowsManager = new Stack<ExcelTimerTrackingObject>();
                if (this.ExporterCache.ResolveColumnLayoutExportability(this.ClonedXamGrid.RowsManager.ColumnLayout))
                {
                    ExcelTimerTrackingObject returnToken = new ExcelTimerTrackingObject(new ExportingRowsManager(this.ClonedXamGrid.RowsManager));
                    this._exportingRowsManager.Push(returnToken);

                    // Each RunExport call either writes one row, sets up a manager, or pops a
                    // manager, so the loop ends once every pushed manager has been popped. After a
                    // cancel, the remaining managers are popped one per iteration.
                    while (this._exportingRowsManager != null && this._exportingRowsManager.Count > 0)
                    {
                        this.RunExport();
                    }
                }
                // Called unconditionally, so the ending events fire and the clone is released even
                // when the root layout was not exportable.
                this.EndExportInternal();
            }
            #endregion // #region #RunExport
        }

        #region RaiseEvents

        /// <summary>
        /// Raises the <see cref="XamGridRequested"/> event.
        /// </summary>
        /// <param name="args">A <see cref="XamGridExcelExporterRequestedEventArgs"/> that contains the event data.</param>
        protected virtual void OnXamGridRequested(XamGridExcelExporterRequestedEventArgs args)
        {
            // Handlers receive the args by reference; whatever XamGrid they assign is read back by
            // Export.
            if (XamGridRequested != null)
            {
                XamGridRequested(this, args);
            }
        }

        /// <summary>
        /// Raises the <see cref="ExportStarted"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ExcelExportStartedEventArgs"/> that contains the event data.</param>
        protected virtual void OnExportStarted(ExcelExportStartedEventArgs e)
        {
            // Handlers receive the synced clone and can change it before the layouts are cached.
            if (ExportStarted != null)
            {
                ExportStarted(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ExportEnding"/> event.
        /// </summary>
        /// <param name="e">A <see cref="ExcelExportEndingEventArgs"/> that contains the event data.</param>
        protected virtual void OnEndingExport(ExcelExportEndingEventArgs e)
        {
            // Raised while the clone is still intact; EndExportInternal detaches and unloads it
            // right after this and ExportEnded.
            if (ExportEnding != null)
            {
                ExportEnding(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ExportEnded"/> event.
        /// </summary>
        protected virtual void OnEndedExport()
        {
            // Raised after ExportEnding, with empty args.
            if (ExportEnded != null)
            {
                ExportEnded(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the <see cref="RowExporting"/> event.
        /// </summary>
        /// <param name="e">A <see cref="XamGridExcelExporterRowExportingEventArgs"/> that contains the event data.</param>
        protected virtual void OnRowExporting(XamGridExcelExporterRowExportingEventArgs e)
        {
            // Shared by data, group-by, header, footer and layout header rows. Handlers may set
            // CancelExport or SkipRow and replace CellFormat.
            if (RowExporting != null)
            {
                RowExporting(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="CellExporting"/> event.
        /// </summary>
        /// <param name="e">A <see cref="XamGridExcelExporterCellExportingEventArgs"/> that contains the event data.</param>
        protected virtual void OnCellExporting(XamGridExcelExporterCellExportingEventArgs e)
        {
            // Handlers may change the export value and format, or set Handled to write the
            // supplied worksheet cell themselves.
            if (CellExporting != null)
            {
                CellExporting(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="HeaderCellExporting"/> event.
        /// </summary>
        /// <param name="e">A <see cref="HeaderCellExporting "/> that contains the event data.</param>
        protected virtual void OnHeaderCellExporting(XamGridExcelExporterCellExportingEventArgs e)
        {
            // Raised once per exportable column of a header row, with the column's cached header
            // text as the value.
            if (HeaderCellExporting != null)
            {
                HeaderCellExporting(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="FooterCellExporting"/> event.
        /// </summary>
        /// <param name="e">A <see cref="FooterCellExporting "/> that contains the event data.</param>
        protected virtual void OnFooterCellExporting(XamGridExcelExporterCellExportingEventArgs e)
        {
            // Raised once per exportable column of a footer row, with the column's cached footer
            // text as the value.
            if (FooterCellExporting != null)
            {
                FooterCellExporting(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="SummaryRowExporting"/> event.
        /// </summary>
        /// <param name="e">A <see cref="SummaryRowExporting "/> that contains the event data.</param>
        protected virtual void OnSummaryRowExporting(XamGridExcelExporterSummaryRowExportingEventArgs e)
        {
            // Raised once per summary row, before any of its cells; the args carry the results,
            // the layout and the summary row location.
            if (SummaryRowExporting != null)
            {
                SummaryRowExporting(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="SummaryCellExporting"/> event.
        /// </summary>
        /// <param name="e">A <see cref="SummaryCellExporting"/> that contains the event data.</param>
        protected virtual void OnSummaryCellExporting(XamGridExcelExporterSummaryCellExportingEventArgs e)
        {
            // Raised per summary result, and also once for each exportable column that has no
            // result, with a null result and level -1.
            if (SummaryCellExporting != null)
            {
                SummaryCellExporting(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="ColumnLayoutHeaderRowCellExporting"/> event.
        /// </summary>
        /// <param name="e">A <see cref="XamGridExcelExporterColumnLayoutHeaderRowCellExportingEventArgs"/> that contains the event data.</param>
        protected virtual void OnColumnLayoutHeaderRowCellExporting(XamGridExcelExporterColumnLayoutHeaderRowCellExportingEventArgs e)
        {
            // Raised once per layout header row, before its single cell is written.
            if (this.ColumnLayoutHeaderRowCellExporting != null)
            {
                this.ColumnLayoutHeaderRowCellExporting(this, e);
            }
        }

        /// <summary>
        /// Raises the <see cref="GroupByRowCellExporting"/> event.
        /// </summary>
        /// <param name="e">A <see cref="XamGridExcelExporterGroupByRowCellExportingEventArgs"/> that contains the event data.</param>
        protected virtual void OnGroupByRowCellExporting(XamGridExcelExporterGroupByRowCellExportingEventArgs e)
        {
            // Raised once per group-by row, before its merged cell is written.
            if (this.GroupByRowCellExporting != null)
            {
                this.GroupByRowCellExporting(this, e);
            }
        }

        #endregion

        #region Attached Properties


        /// <summary>
        /// Store reference to the WorksheetCellFormatSettings on a column
        /// </summary>
        public static readonly DependencyProperty HeaderRowWorksheetCellFormatOverrideProperty = DependencyProperty.RegisterAttached("HeaderRowWorksheetCellFormatOverride", typeof(WorksheetCellFormatSettings), typeof(XamGridExcelExporter), null);

        /// <summary>
        /// Set the header row worksheet cell format
        /// </summary>
        /// <param name="element">Column to set the value on</param>
        /// <param name="key">Key value to set</param>
        public static void SetHeaderRowWorksheetCellFormatOverride(ColumnBase element, WorksheetCellFormatSettings key)
        {
            // Attaches a header-row format to a column. It takes precedence over the layout-level
            // value and the exporter's default when the format is resolved.
            element.SetValue(HeaderRowWorksheetCellFormatOverrideProperty, key);
        }

        /// <summary>
        /// Get Column Header Row Worksheet Cell Format
        /// </summary>
        /// <param name="element">Column to get the value on</param>
        /// <returns>Key</returns>
        public static WorksheetCellFormatSettings GetHeaderRowWorksheetCellFormatOverride(ColumnBase element)
        {
            // Returns null when nothing is attached, because the property is registered without
            // metadata.
            return (WorksheetCellFormatSettings)element.GetValue(HeaderRowWorksheetCellFormatOverrideProperty);
        }

        /// <summary>
        /// Store reference to the WorksheetCellFormatSettings on a column
        /// </summary>
        public static readonly DependencyProperty DataRowCellFormatOverrideProperty = DependencyProperty.RegisterAttached("DataRowCellFormatOverride", typeof(WorksheetCellFormatSettings), typeof(XamGridExcelExporter), null);

        /// <summary>
        /// Set the Row Cell Format
        /// </summary>
        /// <param name="element">Column to set the value on</param>
        /// <param name="key">Key value to set</param>
        public static void SetDataRowCellFormatOverride(ColumnBase element, WorksheetCellFormatSettings key)
        {
            // Attaches a data-row format to a column. It is resolved column first, then column
            // layout, then ExportLayoutSettings.
            element.SetValue(DataRowCellFormatOverrideProperty, key);
        }

        /// <summary>
        /// Gets Row Cell Format
        /// </summary>
        /// <param name="element">Column to get the value on</param>
        /// <returns>Key</returns>
        public static WorksheetCellFormatSettings GetDataRowCellFormatOverride(ColumnBase element)
        {
            // Null when unset. CopyDO skips null values, so an unset source column leaves the
            // clone's value as it is.
            return (WorksheetCellFormatSettings)element.GetValue(DataRowCellFormatOverrideProperty);
        }

        /// <summary>
        /// Store reference to the WorksheetCellFormatSettings on a column
        /// </summary>
        public static readonly DependencyProperty FooterRowCellWorksheetCellFormatOverrideProperty = DependencyProperty.RegisterAttached("FooterRowCellWorksheetCellFormatOverride", typeof(WorksheetCellFormatSettings), typeof(XamGridExcelExporter), null);

        /// <summary>
        /// Set the Footer Row Cell Format
        /// </summary>
        /// <param name="element">Column to set the value on</param>
        /// <param name="key">Key value to set</param>
        public static void SetFooterRowCellWorksheetCellFormatOverride(ColumnBase element, WorksheetCellFormatSettings key)
        {
            // Attaches a footer-row format to a column, resolved with the same column, then
            // layout, then default order.
            element.SetValue(FooterRowCellWorksheetCellFormatOverrideProperty, key);
        }


        /// <summary>
        /// Get Footer Row Cell Format
        /// </summary>
        /// <param name="element">Column to get the value on</param>
        /// <returns>Key</returns>
        public static WorksheetCellFormatSettings GetFooterRowCellWorksheetCellFormatOverride(ColumnBase element)
        {
            // Null when unset.
            return (WorksheetCellFormatSettings)element.GetValue(FooterRowCellWorksheetCellFormatOverrideProperty);
        }

        /// <summary>
        /// Store reference to the WorksheetCellFormatSettings on a column
        /// </summary>
        public static readonly DependencyProperty GroupByRowCellWorksheetCellFormatOverrideProperty = DependencyProperty.RegisterAttached("GroupByRowCellWorksheetCellFormatOverride", typeof(WorksheetCellFormatSettings), typeof(XamGridExcelExporter), null);

        /// <summary>
        /// Set the Group By Row Cell Format
        /// </summary>
        /// <param name="element">Column to set the value on</param>
        /// <param name="key">Key value to set</param>
        public static void SetGroupByRowCellWorksheetCellFormatOverride(ColumnBase element, WorksheetCellFormatSettings key)
        {
            // Attaches a group-by format. ExportGroupByCell resolves it from the grouped column of
            // the group-by row.
            element.SetValue(GroupByRowCellWorksheetCellFormatOverrideProperty, key);
        }

        /// <summary>
        /// Gets Group by Row Cell Format
        /// </summary>
        /// <param name="element">Column to get the value on</param>
        /// <returns>Key</returns>
        public static WorksheetCellFormatSettings GetGroupByRowCellWorksheetCellFormatOverride(ColumnBase element)
        {
            // Null when unset.
            return (WorksheetCellFormatSettings)element.GetValue(GroupByRowCellWorksheetCellFormatOverrideProperty);
        }

        /// <summary>
        /// Store reference to the WorksheetCellFormatSettings on a column
        /// </summary>
        public static readonly DependencyProperty ColumnLayoutHeaderRowCellWorksheetCellFormatOverrideProperty = DependencyProperty.RegisterAttached("ColumnLayoutHeaderRowCellWorksheetCellFormatOverride", typeof(WorksheetCellFormatSettings), typeof(XamGridExcelExporter), null);

        /// <summary>
        /// Set the ColumnLayout Header Row Cell Format
        /// </summary>
        /// <param name="element">Column to set the value on</param>
        /// <param name="key">Key value to set</param>
        public static void SetColumnLayoutHeaderRowCellWorksheetCellFormatOverride(ColumnLayout element, WorksheetCellFormatSettings key)
        {
            // The setter accepts only a ColumnLayout. The column-level resolver still checks the
            // column first, so a value attached to a column by SetValue would also be found.
            element.SetValue(ColumnLayoutHeaderRowCellWorksheetCellFormatOverrideProperty, key);
        }

        /// <summary>
        /// Gets ColumnLayout Header Row Cell Format
        /// </summary>
        /// <param name="element">Column to get the value on</param>
        /// <returns>Key</returns>
        public static WorksheetCellFormatSettings GetColumnLayoutHeaderRowCellWorksheetCellFormatOverride(ColumnLayout element)
        {
            // Null when unset.
            return (WorksheetCellFormatSettings)element.GetValue(ColumnLayoutHeaderRowCellWorksheetCellFormatOverrideProperty);
        }

        /// <summary>
        /// Store reference to the whether to include the column or not
        /// </summary>
        public static readonly DependencyProperty IgnoreColumnProperty = DependencyProperty.RegisterAttached("IgnoreColumn", typeof(bool), typeof(XamGridExcelExporter), null);

        /// <summary>
        /// Set whether or not to include the column
        /// </summary>
        /// <param name="element">Column to set the value on</param>
        /// <param name="key">Key value to set</param>
        public static void SetIgnoreColumn(Column element, bool key)
        {
            // Per-column flag. CacheColumnLayoutInformation passes each data column to the cache's
            // ResolveIgnoreColumnProperty.
            element.SetValue(IgnoreColumnProperty, key);
        }

        /// <summary>
        /// Gets a value indicatng whether to include the column
        /// </summary>
        /// <param name="element">Column to get the value on</param>
        /// <returns>Key</returns>
        public static bool GetIgnoreColumn(Column element)
        {
            // Reads false when the flag was never set, since the registration has no metadata and
            // the type is bool.
            return (bool)element.GetValue(IgnoreColumnProperty);
        }
        #endregion //Attached Properties

        /// <summary>
        /// Handles the cache value missing event
        /// </summary>
        /// <param name="sender">Object Raising Event</param>
        /// <param name="e">Event Arguments</param>
        private void ExporterCache_CacheValueMiss(object sender, CacheMissEventArgs e)
        {
            //If Column is requested before the layout cached information
            if (e.CacheMissed == "ColumnLayoutExportability")
            {
                // Only the ColumnLayoutExportability miss is handled: it caches all data for the
                // missing layout, after which the lookup can be answered. Other misses are ignored
                // here.
                CacheColumnLayoutInformation(e.SourceObject as ColumnLayout);
            }
        }

        /// <summary>
        /// Copies the settings, data, column widths and filters of the source grid to the grid used for exporting.
        /// </summary>
        private void CopySourceGridToExporterGrid()
        {
            #region #ExcludeFilters : CopyProperties (Filters must be moved out)

            // AllButIgnored saves every persistable property except the names added to
            // IgnorePropertySettings below.
            PersistenceSettings persistenceSettings = new PersistenceSettings();
            persistenceSettings.SavePersistenceOptions = PersistenceOption.AllButIgnored;

            // The names are property names given as strings, so renaming a grid property would
            // silently stop it from being excluded.
            if (this.ExcludeSort)
            {
                this.AddItemToIgnoreList(persistenceSettings, "SortedColumns");
                this.AddItemToIgnoreList(persistenceSettings, "IsSorted");
            }

            if (this.ExcludeSummaries)
            {
                this.AddItemToIgnoreList(persistenceSettings, "SummaryDefinitionCollection");
                this.AddItemToIgnoreList(persistenceSettings, "AllowSummaryRow");
                this.AddItemToIgnoreList(persistenceSettings, "SummaryOperands");
                this.AddItemToIgnoreList(persistenceSettings, "IsApplied");
            }

            if (this.ExcludeGroupBy)
            {
                this.AddItemToIgnoreList(persistenceSettings, "IsGroupBy");
                this.AddItemToIgnoreList(persistenceSettings, "GroupByColumns");
            }

             if (this.ExcludeFilters)
            {
                this.AddItemToIgnoreList(persistenceSettings, "AllowFiltering");
                this.AddItemToIgnoreList(persistenceSettings, "RowFiltersCollection");
                this.AddItemToIgnoreList(persistenceSettings, "FilterColumnSettings");
            }

            // For ExportRange.All, paging state is not copied, so the clone shows every row.
            // Otherwise the clone inherits paging and the current page, and only that page is
            // walked.
            if (this.ExportRange == ExcelExportRange.All)
            {
                this.AddItemToIgnoreList(persistenceSettings, "AllowPaging");
                this.AddItemToIgnoreList(persistenceSettings, "CurrentPageIndex");
            }

            // Round-trips the source's settings through a memory stream into the clone, which
            // creates the clone's layouts and columns under the same keys the loops below look up.
            System.IO.MemoryStream memoryStream = PersistenceManager.Save(this.SourceXamGrid, persistenceSettings);
            PersistenceManager.Load(this.ClonedXamGrid, memoryStream);

            // Both grids share the same ItemsSource, so the clone reads the same data objects as
            // the source.
            ClonedXamGrid.ItemsSource = SourceXamGrid.ItemsSource;
            // LoadData builds the clone's rows; the row walk relies on them existing.
            this.ClonedXamGrid.LoadData();
            #endregion // #region #ExcludeFilters : CopyProperties (Filters must be moved out)

            #region #IncludeFilters : CopyProperties (Filters must be moved out)
            // Copies the exporter's attached properties from the grid itself; the same is then
            // done for each layout and column.
            CopyDO(this.SourceXamGrid, this.ClonedXamGrid);

            foreach (ColumnLayout columnLayout in this.SourceXamGrid.ColumnLayouts)
            {
                // Layouts are matched by Key. Columns missing on the clone are skipped by the null
                // check below.
                ColumnLayout exportColumnLayout = this.ClonedXamGrid.ColumnLayouts[columnLayout.Key];
                CopyDO(columnLayout, exportColumnLayout);

                foreach (ColumnBase columnBase in columnLayout.Columns)
                {
                    ColumnBase exportColumnBase = exportColumnLayout.Columns[columnBase.Key];
                    if (exportColumnBase != null)
                    {
                        CopyDO(columnBase, exportColumnBase);
                    }
                }

            }

            // Copies each source data column's rendered width onto the clone as an explicit width,
            // so the cached width lists follow what was shown on screen. Only positive widths are
            // copied.
            foreach (ColumnLayout columnLayout in this.SourceXamGrid.ColumnLayouts)
            {
                ColumnLayout exportColumnLayout = this.ClonedXamGrid.ColumnLayouts[columnLayout.Key];

                foreach (Infragistics.Controls.Grids.Column c in columnLayout.Columns.DataColumns)
                {
                    Infragistics.Controls.Grids.Column i = exportColumnLayout.Columns.DataColumns[c.Key];
                    if (i != null)
                    {
                        if (c.ActualWidth > 0 && c.ActualWidth != double.NaN)
                        {
                            i.Width = new Infragistics.Controls.Grids.ColumnWidth(c.ActualWidth, false);
                        }
                    }
                }
            }

            // When filters are kept, each ComparisonCondition of a non-empty source filter is
            // rebuilt on the clone's filter for the same column key. Only CaseSensitive,
            // FilterValue and Operator carry over, and conditions of any other type are skipped.
            if (this.ExcludeFilters == false)
            {
                foreach (ColumnLayout columnLayout in this.SourceXamGrid.ColumnLayouts)
                {
                    ColumnLayout exportColumnLayout = this.ClonedXamGrid.ColumnLayouts[columnLayout.Key];

                    foreach (Infragistics.Controls.Grids.RowsFilter rowsFilter in columnLayout.FilteringSettings.RowFiltersCollection)
                    {
                        if (rowsFilter.Conditions.Count > 0)
                        {
                            Infragistics.Controls.Grids.RowsFilter rf = exportColumnLayout.FilteringSettings.RowFiltersCollection[rowsFilter.Column.Key];

                            for (int i = 0; i < rowsFilter.Conditions.Count; i++)
                            {
                                Infragistics.ComparisonCondition cc = rowsFilter.Conditions[i] as Infragistics.ComparisonCondition;
                                if (cc != null)
                                {
                                    // A fresh condition is built rather than adding the source's
                                    // condition object to the clone's collection.
                                    Infragistics.ComparisonCondition n = new Infragistics.ComparisonCondition();
                                    n.CaseSensitive = cc.CaseSensitive;
                                    n.FilterValue = cc.FilterValue;
                                    n.Operator = cc.Operator;
                                    rf.Conditions.Add(n);
                                }
                            }
                        }
                    }
                }
            }
            #endregion // #region #IncludeFilters : CopyProperties (Filters must be moved out)
        }

        #region Attached Property Helpers
        /// <summary>
        /// Helper for copying attached behavior from source to destination
        /// </summary>
        /// <param name="source">Source Dependency Objec</param>
        /// <param name="destination">Destination Dependency Object</param>
        private static void CopyDO(DependencyObject source, DependencyObject destination)
        {
            // The exporter's attached properties copied here are the five format overrides and
            // IgnoreColumn; any other attached property is not carried over.
            CopyDO(source, destination, XamGridExcelExporter.HeaderRowWorksheetCellFormatOverrideProperty);
            CopyDO(source, destination, XamGridExcelExporter.DataRowCellFormatOverrideProperty);
            CopyDO(source, destination, XamGridExcelExporter.FooterRowCellWorksheetCellFormatOverrideProperty);
            CopyDO(source, destination, XamGridExcelExporter.GroupByRowCellWorksheetCellFormatOverrideProperty);
            CopyDO(source, destination, XamGridExcelExporter.ColumnLayoutHeaderRowCellWorksheetCellFormatOverrideProperty);
            CopyDO(source, destination, XamGridExcelExporter.IgnoreColumnProperty);
        }

        /// <summary>
        /// Helper to copy attached behavior from one source to destination
        /// </summary>
        /// <param name="source">Source dependency object</param>
        /// <param name="destination">Destination dependency object</param>
        /// <param name="dp">Dependency Property</param>
        private static void CopyDO(DependencyObject source, DependencyObject destination, DependencyProperty dp)
        {
            // Only non-null values are copied. IgnoreColumn is a bool, so its value is never null
            // and is always copied, even when it was never set.
            var v = source.GetValue(dp);
            if (v != null)
            {
                destination.SetValue(dp, v);
            }
        }
        #endregion // #region Attached Property Helpers

        /// <summary>
        /// Converts string to item that will be added to the persistence.
        /// </summary>
        /// <param name="persistenceSettings">Persistence Settings</param>
        /// <param name="propertyName">Property Name</param>
        private void AddItemToIgnoreList(PersistenceSettings persistenceSettings, string propertyName)
        {
            // Adds an ignore entry that matches by property name.
            PropertyNamePersistenceInfo persistenceInfo = new PropertyNamePersistenceInfo();
            persistenceInfo.PropertyName = propertyName;
            persistenceSettings.IgnorePropertySettings.Add(persistenceInfo);
        }

        /// <summary>
        /// Preloads Column Visibility, whether the columnlayout/columns are exportable and whether or not to use the value converters.
        /// </summary>
        /// <param name="columnLayout">ColumnLayout to Reference</param>
        private void CacheColumnLayoutInformation(ColumnLayout columnLayout)
        {
            // Runs once per layout before the walk, or on demand through the cache-miss handler.
            // It fills the cache in this order: visibility for every column, then per-data-column
            // data, then layout-wide widths, header and footer visibility, summary location, and
            // finally layout exportability.
            ExcelExporterExporterCache cache = this.ExporterCache;

            #region #CacheColumnLayoutInformation : Column Visibility
            // Visibility is cached for every ColumnBase, including group columns, not only for
            // data columns.
            foreach (ColumnBase column in columnLayout.Columns)
            {
                cache.CacheColumnVisibility(column);
            }
            #endregion // #region #CacheColumnLayoutInformation : Column Visibility

            #region #CacheColumnLayoutInformation : Is Exportable
            bool unboundColumnsPresent = false;
            foreach (Column dataColumn in columnLayout.Columns.DataColumns)
            {
                // Becomes true as soon as one data column resolves as exportable. Because of the
                // short-circuit, the cache's ResolveColumnExportability is not called for later
                // columns once this is true. Example: with columns A, B and C where A is
                // exportable, only A is resolved here.
                unboundColumnsPresent = unboundColumnsPresent || cache.ResolveColumnExportability(dataColumn);

                cache.CacheColumnIsFixed(dataColumn);

                cache.ResolveIgnoreColumnProperty(dataColumn);

                #region #CacheColumnLayoutInformation : Cache ResolveColumnText

                cache.CacheResolvedHeaderText(dataColumn);
                cache.CacheResolvedFooterText(dataColumn);

                // Each format is resolved column first, then layout, then exporter default, and
                // stored under the column and property. The cell exporters read it back with
                // GetTableCellProperty instead of resolving it again.
                cache.CacheTableCellProperty(dataColumn,
                    XamGridExcelExporter.HeaderRowWorksheetCellFormatOverrideProperty,
                    this.ResolveCellFormatSettings(dataColumn,
                    XamGridExcelExporter.HeaderRowWorksheetCellFormatOverrideProperty,
                        this.ExportLayoutSettings.HeaderRowCellFormat));

                cache.CacheTableCellProperty(dataColumn,
                    XamGridExcelExporter.DataRowCellFormatOverrideProperty,
                    this.ResolveCellFormatSettings(dataColumn,
                    XamGridExcelExporter.DataRowCellFormatOverrideProperty,
                        this.ExportLayoutSettings.DataRowCellFormat));

                cache.CacheTableCellProperty(dataColumn,
                    XamGridExcelExporter.FooterRowCellWorksheetCellFormatOverrideProperty,
                    this.ResolveCellFormatSettings(dataColumn,
                    XamGridExcelExporter.FooterRowCellWorksheetCellFormatOverrideProperty,
                        this.ExportLayoutSettings.FooterRowCellFormat));

                cache.CacheTableCellProperty(dataColumn,
                    XamGridExcelExporter.GroupByRowCellWorksheetCellFormatOverrideProperty,
                    this.ResolveCellFormatSettings(dataColumn,
                    XamGridExcelExporter.GroupByRowCellWorksheetCellFormatOverrideProperty,
                        this.ExportLayoutSettings.GroupByRowCellFormat));

                // The layout header format is also stored per data column, even though its setter
                // attaches to layouts.
                cache.CacheTableCellProperty(dataColumn,
                    XamGridExcelExporter.ColumnLayoutHeaderRowCellWorksheetCellFormatOverrideProperty,
                    this.ResolveCellFormatSettings(dataColumn,
                    XamGridExcelExporter.ColumnLayoutHeaderRowCellWorksheetCellFormatOverrideProperty,
                        this.ExportLayoutSettings.ColumnLayoutHeaderRowCellFormat));

                // The converter and its parameter are cached per data column.
                cache.CacheValueConverter(dataColumn);

                cache.CacheValueConverterParameter(dataColumn);
                #endregion // #region #CacheColumnLayoutInformation : Cache ResolveColumnText
            }
            #endregion // End #region #CacheColumnLayoutInformation : Is Exportable

            // Column widths are generated per layout once all per-column data is cached.
            cache.GenerateColumnWidthLists(columnLayout);

            cache.ResolveFooterVisibility(columnLayout);

            cache.ResolveHeaderVisibility(columnLayout);

            cache.CacheSummaryRowLocation(columnLayout);

            // Stored last, using whether any data column resolved as exportable. RunExport
            // consults this value before walking a manager of this layout.
            cache.CacheColumnLayoutExportability(columnLayout, unboundColumnsPresent);
        }

        #region RunExport

        /// <summary>
        /// Exports the next row of the rows manager on top of the stack.
        /// </summary>
        private void RunExport()
        {
            // Only reachable on the async path, since the sync loop stops at an empty stack. Here
            // the tick that finds the stack empty finishes the export.
            if (this._exportingRowsManager == null || this._exportingRowsManager.Count == 0)
            {
                this.EndExportInternal();
                return;
            }
            // Peek rather than Pop: the manager stays on top and exports its next row on the next
            // step until it runs out.
            this._currentTrackingObject = this._exportingRowsManager.Peek();
            // This cast yields null for other manager types; only the header, footer and summary
            // cases use it.
            RowsManager rowsManager = this._currentTrackingObject.RowsManager.RowsManager as RowsManager;

            // A manager whose layout is not exportable is dropped without writing anything.
            bool columnLayoutIsExportable = this.ExporterCache.ResolveColumnLayoutExportability(this._currentTrackingObject.RowsManager.RowsManager.ColumnLayout);
            if (columnLayoutIsExportable == false)
            {
                this._exportingRowsManager.Pop();
                return;
            }


            // The first visit to a manager only prepares it and writes nothing: non-template
            // layouts are marked initialized, and template layouts are popped, so their rows are
            // never walked. When cancelled, this is skipped so the manager is popped below.
            if (this._currentTrackingObject.IsInitialized == false && this.Cancelled == false)
            {
                if (!(this._currentTrackingObject.RowsManager.RowsManager.ColumnLayout is TemplateColumnLayout))
                {
                    this._currentTrackingObject.IsInitialized = true;

                    return;
                }
                else
                {
                    this._exportingRowsManager.Pop();

                    return;
                }
            }

            RowBase rowBase = null;

            // Fetches the row at the tracking index. The returned flag decides at the end whether
            // the index moves on. A null row means the manager is exhausted.
            bool rowIndexIsValid = this._currentTrackingObject.RowsManager.GetRowForIndex(this._currentTrackingObject.CurrentDataRowExportIndex, out rowBase);
            // Popping on cancel drains the stack one manager per step until the loop or timer ends
            // the export.
            if (rowBase == null || Cancelled == true)
            {
                this._exportingRowsManager.Pop();
                return;
            }

            // Each row starts at its manager's start column. Child managers start one column
            // further right, so nesting shows as indentation.
            this.CurrentSheetColumn = this._currentTrackingObject.CurrentColumnStartIndex;
            // The outline level is set on the sheet row about to be written, so nested levels can
            // be grouped and collapsed in the sheet.
            this.WorkSheet.Rows[CurrentSheetRow].OutlineLevel = this._currentTrackingObject.OutlineLevel;

            switch (rowBase.RowType)
            {
                #region GroupByRow
                case RowType.GroupByRow:
                    {
                        // A group-by row is written as one merged cell, and its children are then
                        // walked below it.
                        GroupByRow gbr = rowBase as GroupByRow;

                        // The row format comes from the cache's table row property for the layout,
                        // copied so that the handler edits its own copy.
                        IWorksheetCellFormat cellFormats = CreateEventArgsCellFormat(ExporterCache.GetTableRowProperty(gbr.ColumnLayout));

                        XamGridExcelExporterRowExportingEventArgs e = new XamGridExcelExporterRowExportingEventArgs(gbr.ColumnLayout, gbr);
                        e.CellFormat = cellFormats;

                        // A true result means a handler set CancelExport; the flag is raised and
                        // the unwinding happens in later steps.
                        if (this.ExportGroupByRow(gbr, e) == true)
                        {
                            this.CancelEndExport();
                        }
                        else
                        {
                            // The group's own rows are pushed only when it has children, the
                            // handler skipped neither the row nor its descendants, and the child
                            // layout is exportable. Because the push puts them on top, they are
                            // exported before the next sibling group.
                            if (gbr.HasChildren && e.SkipDescendents == false && e.SkipRow == false && ExporterCache.ResolveColumnLayoutExportability(gbr.Rows[0].Manager.ColumnLayout))
                            {
                                ExcelTimerTrackingObject returnToken = new ExcelTimerTrackingObject(new ExportingRowsManager(gbr.Rows[0].Manager));
                                // Example: a group at column 0 and outline 0 pushes its rows at
                                // column 1 and outline 1; the same offset applies at each nesting
                                // level.
                                returnToken.CurrentColumnStartIndex = this._currentTrackingObject.CurrentColumnStartIndex + 1;
                                returnToken.OutlineLevel = this._currentTrackingObject.OutlineLevel + 1;

                                this._exportingRowsManager.Push(returnToken);
                            }
                        }
                        break;
                    }
                #endregion #GroupByRow

                #region HeaderRow
                case RowType.HeaderRow:
                    {
                        // The header is written from the manager's own header row; the row fetched
                        // by index is used only to pick this case.
                        if (this.ExportHeaderRow(rowsManager))
                        {
                            this.CancelEndExport();
                        }
                        break;
                    }
                #endregion HeaderRow

                #region FooterRow
                case RowType.FooterRow:
                    {
                        // The footer comes from rowsManager.FooterRow, and nothing is written when
                        // that is null or collapsed.
                        if (this.ExportFooterRow(rowsManager) == true)
                        {
                            this.CancelEndExport();
                        }
                        break;
                    }
                #endregion FooterRow

                #region SummaryRow
                case RowType.SummaryRow:
                    {
                        // All summary results of the manager are written, possibly over several
                        // sheet rows.
                        if (this.ExportSummaryRow(rowsManager) == true)
                        {
                            this.CancelEndExport();
                        }
                        break;
                    }
                #endregion SummaryRow
                #region ChildBand
                case RowType.ChildBand:
                    {
                        // Template-layout bands write nothing and push nothing.
                        if (!(rowBase.ColumnLayout is TemplateColumnLayout))
                        {
                            ChildBand cb = rowBase as ChildBand;
                            // A band without columns or without rows is skipped entirely, with no
                            // header written.
                            if (cb.Columns.Count > 0 && cb.Rows.Count > 0)
                            {

                                IWorksheetCellFormat cellFormats = CreateEventArgsCellFormat(ExporterCache.GetTableRowProperty(rowBase.ColumnLayout));

                                XamGridExcelExporterRowExportingEventArgs e = new XamGridExcelExporterRowExportingEventArgs(rowBase.ColumnLayout, rowBase);
                                e.CellFormat = cellFormats;

                                // The band writes a one-cell layout header row, and then, unless
                                // the handler skips descendants, its rows are pushed one level
                                // deeper.
                                if (this.ExportColumnLayoutHeader(rowBase, e) == true)
                                {
                                    this.CancelEndExport();
                                }
                                else if (cb.HasChildren && e.SkipDescendents == false && ExporterCache.ResolveColumnLayoutExportability(cb.Rows[0].ColumnLayout))
                                {
                                    ExcelTimerTrackingObject returnToken = new ExcelTimerTrackingObject(new ExportingRowsManager(cb.Rows[0].Manager));
                                    returnToken.CurrentColumnStartIndex = this._currentTrackingObject.CurrentColumnStartIndex + 1;
                                    returnToken.OutlineLevel = this._currentTrackingObject.OutlineLevel + 1;

                                    this._exportingRowsManager.Push(returnToken);
                                }
                            }
                        }
                        break;
                    }
                #endregion //ChildBand
                #region Row
                case RowType.Row:
                    {
                        // A data row writes its cells, and may then push its child bands for
                        // export.
                        Row row = rowBase as Row;

                        IWorksheetCellFormat cellFormats = CreateEventArgsCellFormat(ExporterCache.GetTableRowProperty(row.ColumnLayout));

                        XamGridExcelExporterRowExportingEventArgs e = new XamGridExcelExporterRowExportingEventArgs(row.ColumnLayout, row);
                        e.CellFormat = cellFormats;

                        if (this.ExportDataRow(row, e) == true)
                        {
                            this.CancelEndExport();
                        }
                        else
                        {
                            // Children are explored only when neither the handler nor
                            // ExcludeExpandedLayouts blocks it. SkipRow also blocks them, so
                            // skipping a row hides its children.
                            if (row.HasChildren && e.SkipDescendents == false && this.ExcludeExpandedLayouts == false && e.SkipRow == false)
                            {
                                // True when the row has two or more bands; used by the
                                // SiblingsExist header mode below.
                                bool hasMoreThanOneChildColumn = row.ChildBands.Count > 1;

                                // Bands are visited from last to first because the stack is
                                // last-in first-out: pushing in reverse leaves band 0 on top.
                                // Example: with bands A and B both hidden, B is pushed and then A,
                                // so A's rows export first.
                                for (int i = row.ChildBands.Count - 1; i > -1; i--)
                                {
                                    ChildBand childBand = row.ChildBands[i];
                                    // Only bands with a visible layout and at least one child are
                                    // considered.
                                    if (childBand.ColumnLayout.Visibility == Visibility.Visible && childBand.HasChildren)
                                    {
                                        bool breakout = false;
                                        if (ExporterCache.ResolveColumnLayoutExportability(childBand.ColumnLayout))
                                        {
                                            RowsManagerBase RowManager = childBand.Manager;
                                            // A band that resolves as not visible has no header,
                                            // so the manager of its first child row is pushed
                                            // directly.
                                            if (!childBand.ResolveIsVisible && childBand.Rows.Count > 0)
                                            {
                                                RowManager = childBand.Rows[0].Manager;

                                                ExcelTimerTrackingObject returnToken = new ExcelTimerTrackingObject(new ExportingRowsManager(RowManager));
                                                returnToken.CurrentColumnStartIndex = this._currentTrackingObject.CurrentColumnStartIndex + 1;
                                                returnToken.OutlineLevel = this._currentTrackingObject.OutlineLevel + 1;

                                                this._exportingRowsManager.Push(returnToken);
                                            }
                                            else
                                            {
                                                // The first band, counting from the last, that
                                                // reaches this branch ends the loop, so at most one
                                                // manager is pushed here per row. It is pushed only
                                                // when layout headers are shown.
                                                breakout = true;

                                                // The band manager is pushed when headers show
                                                // Always, or when they show SiblingsExist and the
                                                // row has more than one band. Otherwise nothing is
                                                // pushed and the loop still ends.
                                                if (row.ColumnLayout.Grid.ColumnLayoutHeaderVisibility == ColumnLayoutHeaderVisibility.Always ||
                                                    (row.ColumnLayout.Grid.ColumnLayoutHeaderVisibility == ColumnLayoutHeaderVisibility.SiblingsExist &&
                                                     hasMoreThanOneChildColumn == true))
                                                {
                                                    ExcelTimerTrackingObject returnToken = new ExcelTimerTrackingObject(new ExportingRowsManager(RowManager));
                                                    returnToken.CurrentColumnStartIndex = this._currentTrackingObject.CurrentColumnStartIndex + 1;
                                                    returnToken.OutlineLevel = this._currentTrackingObject.OutlineLevel + 1;

                                                    this._exportingRowsManager.Push(returnToken);
                                                }
                                            }
                                            if (breakout)
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                            // The column cursor is put back to the row's start after the cells
                            // have moved it right.
                            this.CurrentSheetColumn = this._currentTrackingObject.CurrentColumnStartIndex;
                        }
                        break;
                    }
                    #endregion //Row
            }

            // The index advances only when GetRowForIndex reported it valid; otherwise the same
            // index is asked for again on the next step.
            if (rowIndexIsValid)
            {
                this._currentTrackingObject.CurrentDataRowExportIndex += 1;
            }
        }

        /// <summary>
        /// Sets this.Cancelled to true
        /// </summary>
        private void CancelEndExport()
        {
            // Only sets the flag. RunExport notices it on later steps and pops managers until the
            // stack is empty, and the ending args then report the cancel.
            this.Cancelled = true;
        }

        /// <summary>
        /// Stops the export, raises the ending events and releases the cloned grid.
        /// </summary>
        private void EndExportInternal()
        {
            // Stops the async timer if there is one; the sync path has none after its first use,
            // or an already stopped one.
            if (this._dispatcherTimer != null)
            {
                this._dispatcherTimer.Stop();
            }

            // ExportEnding is raised before the clone is torn down, so its handlers still see a
            // complete grid and the cancel state; ExportEnded follows.
            this.RaiseExportedEndingEvent();

            this.OnEndedExport();

            // Releases the last tracking object's manager and merge map so they do not outlive the
            // export.
            if (this._currentTrackingObject != null)
            {
                this._currentTrackingObject.RowsManager = null;
                this._currentTrackingObject.MergeCell.Clear();
                this._currentTrackingObject = null;
            }

            if (this._exportingRowsManager != null)
            {
                this._exportingRowsManager.Clear();
            }

            // Resets the cache through the field, which is always set by this point because Export
            // reads ExporterCache before ExportInternal runs.
            this._exporterCache.ResetCache();

            // The clone is flagged before its source is detached and it is unloaded, and then all
            // its columns and layouts are cleared.
            this.ClonedXamGrid.GridIsGoingToBeDestroyed = true;

            // Detaching ItemsSource stops the clone from holding the data it shares with the
            // source grid.
            this.ClonedXamGrid.ItemsSource = null;
            this.ClonedXamGrid.Unload();
            this.ClonedXamGrid.Columns.Clear();
            this.ClonedXamGrid.ColumnLayouts.Clear();
            // After this the clone is gone, so handlers must not keep the grid they received in
            // the ending event args.
            this.ClonedXamGrid = null;
        }

        private void RaiseExportedEndingEvent()
        {
            // Carries the clone and whether any handler cancelled.
            ExcelExportEndingEventArgs e = new ExcelExportEndingEventArgs(this.ClonedXamGrid, this.Cancelled);

            this.OnEndingExport(e);
        }
        #endregion // #RegionEnd RunExport

        #region WriteCellValue
        private void WriteCellValue(object objectToOutput, IWorksheetCellFormat cellFormat)
        {
            // Writes at both cursors. The caller advances the cursors afterwards.
            this.WriteCellValue(objectToOutput, cellFormat, this.CurrentSheetRow, this.CurrentSheetColumn);
        }

        private void WriteCellValue(object objectToOutput, IWorksheetCellFormat cellFormat, int rowIndex)
        {
            // Uses an explicit row with the current column. Summary writers use it to stack
            // results below the current row.
            this.WriteCellValue(objectToOutput, cellFormat, rowIndex, this.CurrentSheetColumn);
        }

        private void WriteCellValue(object objectToOutput, IWorksheetCellFormat cellFormat, int rowIndex, int columnIndex)
        {
            //Sometimes Column Values are of type Uri (example hyperlinks), sometimes of type object.  Check for Uri and set
            //to the absolute uri or if objectToOutput is null leave it as is
            if (objectToOutput is Uri)
            {
                // A Uri value is stored as its absolute URI text.
                objectToOutput = ((Uri)objectToOutput).AbsoluteUri;
            }
            else if (objectToOutput != null && !WorksheetCell.IsCellTypeSupported(objectToOutput.GetType()))
            {
                // Types the cell cannot hold are stored as their ToString text. A null value is
                // passed through unchanged.
                objectToOutput = objectToOutput.ToString();
            }

            WorksheetRow worksheetRow = this.WorkSheet.Rows[rowIndex];
            worksheetRow.SetCellValue(columnIndex, objectToOutput); ;

            if (cellFormat != null)
            {
                // The format is copied onto the cell's own format, and only when one is given; a
                // null format leaves the cell's existing formatting, such as the row format, in
                // place.
                worksheetRow.Cells[columnIndex].CellFormat.SetFormatting(cellFormat);
            }
        }

        #endregion // WriteCellValue

        #region GroupBy
        private void WriteGroupByCellValue(object value, IWorksheetCellFormat tcp)
        {
            // Writes at the current cursor. Layout header cells use this overload as well.
            this.WriteCellValue(value, tcp);
        }

        private bool ExportGroupByRows(RowsManager rm)
        {
            foreach (GroupByRow gbr in rm.Rows)
            {
                XamGridExcelExporterRowExportingEventArgs e = new XamGridExcelExporterRowExportingEventArgs(gbr.ColumnLayout, gbr);

                if (this.ExportGroupByRow(gbr, e) == true)
                {
                    return true;
                }
            }
            return false;
        }

        private bool ExportGroupByRow(GroupByRow gbr, XamGridExcelExporterRowExportingEventArgs exportingArgs)
        {
            // Same contract as the other row exporters: true means cancel, and a skipped row
            // returns false without writing anything or advancing the row cursor.
            this.OnRowExporting(exportingArgs);

            if (exportingArgs.CancelExport == true)
            {
                return true;
            }

            if (exportingArgs.SkipRow == true)
            {
                return false;
            }

            IWorksheetCellFormat cellFormat = null;
            if (!this.IsDefaultCellFormat(exportingArgs.CellFormat))
            {
                cellFormat = this.WorkBook.CreateNewWorksheetCellFormat();
                cellFormat.SetFormatting(exportingArgs.CellFormat);
            }

            if (WriteGroupByRow(gbr, cellFormat))
            {
                return true;
            }

            // A group-by row always takes exactly one sheet row.
            this.CurrentSheetRow += 1;
            return false;
        }

        private bool WriteGroupByRow(GroupByRow gbr, IWorksheetCellFormat cellFormat)
        {
            // Counts the visible data columns, which ExportGroupByCell uses as the merge span.
            int VisibleColumns = 0;
            foreach (Column c in gbr.ColumnLayout.Columns.DataColumns)
            {
                if (c.Visibility == Visibility.Visible)
                {

                    VisibleColumns++;
                }
            }

            if (this.ExportGroupByCell(gbr, VisibleColumns))
            {
                return true;
            }

            return false;
        }

        private bool ExportGroupByCell(GroupByRow row, int defaultColumnSpan)
        {
            // The format is resolved from the column the rows are grouped by: its own override
            // first, then its layout's, then the exporter's group-by default.
            IWorksheetCellFormat cellFormat = CreateEventArgsCellFormat(this.ResolveCellFormatSettings(((RowsManager)row.Manager).GroupedColumn,
                    XamGridExcelExporter.GroupByRowCellWorksheetCellFormatOverrideProperty,
                    this.ExportLayoutSettings.GroupByRowCellFormat));

            // Merges from the current column across span plus one cells, since the last column
            // index is inclusive. Example: starting at column 1 with 3 visible columns, columns 1
            // to 4 of this row are merged.
            this.WorkSheet.MergedCellsRegions.Add(this.CurrentSheetRow, this.CurrentSheetColumn, this.CurrentSheetRow, this.CurrentSheetColumn + defaultColumnSpan);


            XamGridExcelExporterGroupByRowCellExportingEventArgs eventArgs = new XamGridExcelExporterGroupByRowCellExportingEventArgs(row, cellFormat);
            // The value is formatted with a resource format string that receives the current value
            // and the number of child rows, before the handler runs, so the handler sees and may
            // replace the formatted text.
            eventArgs.Value = string.Format(SRExporter.GetString("GroupByData_Display"), eventArgs.Value, row.Rows.Count);

            this.OnGroupByRowCellExporting(eventArgs);
            // The first merged cell receives the value; the loop below fills the rest with empty
            // strings in the same format, so the whole merged range carries the format.
            this.WriteGroupByCellValue(row, eventArgs.Value, eventArgs.CellFormat);

            // Leaves the column cursor at start plus span, on the last merged cell.
            for (int i = 0; i < defaultColumnSpan; i++)
            {
                this.CurrentSheetColumn += 1;
                this.WriteGroupByCellValue(row, "", eventArgs.CellFormat);
            }
            return false;
        }

        private void WriteGroupByCellValue(GroupByRow row, object value, IWorksheetCellFormat tcp)
        {
            // Ignores the row and writes at the current cursor.
            this.WriteCellValue(value, tcp);
        }
        #endregion

        #region DataRow
        private bool ExportDataRow(Row row, XamGridExcelExporterRowExportingEventArgs exportingArgs)
        {
            // Cancel returns true; skip returns false without writing or advancing the row cursor.
            this.OnRowExporting(exportingArgs);

            if (exportingArgs.CancelExport == true)
            {
                return true;
            }

            if (exportingArgs.SkipRow == true)
            {
                return false;
            }

            // A non-default row format is copied into a new workbook format; WriteSingleRow
            // applies it to the whole sheet row.
            IWorksheetCellFormat cellFormat = null;
            if (!this.IsDefaultCellFormat(exportingArgs.CellFormat))
            {
                cellFormat = this.WorkBook.CreateNewWorksheetCellFormat();
                cellFormat.SetFormatting(exportingArgs.CellFormat);
            }

            if (this.WriteSingleRow(row, cellFormat))
            {
                return true;
            }

            // The row cursor advances even when the row has no columns, leaving a blank sheet row.
            this.CurrentSheetRow += 1;

            return false;
        }

        private bool ExportDataCell(Row row, Column column)
        {
            // Non-exportable columns return without moving the column cursor, so excluded columns
            // leave no gap in the sheet.
            if (ExporterCache.ResolveColumnExportability(column) == false)
            {
                return false;
            }

            // The cached data-row format is copied so that handler edits never change the cached
            // instance.
            IWorksheetCellFormat cellFormats = CreateEventArgsCellFormat(ExporterCache.GetTableCellProperty(column, DataRowCellFormatOverrideProperty));

            #region #ExportDataCell : Edit Merge Cell Data

            // MergeData is present when the grid merges equal cells. Regions are tracked per
            // column in the tracking object, so they never span two rows managers.
            if (row.MergeData != null)
            {
                // At the first row of a new group in this column, an open region is closed at the
                // previous sheet row and a new one-cell region is started here. Example: rows 5 to
                // 7 equal, then row 8 new: the region is closed as 5 to 7 and 8 to 8 begins.
                if ((row.MergeData.IsFirstRowInGroup.ContainsKey(column)) && row.MergeData.IsFirstRowInGroup[column])
                {
                    if (this._currentTrackingObject.MergeCell.ContainsKey(column))
                    {
                        WorksheetMergedCellsRegion cellRegion = this._currentTrackingObject.MergeCell[column];
                        this.WorkSheet.MergedCellsRegions.Remove(cellRegion);
                        this._currentTrackingObject.MergeCell.Remove(column);
                        cellRegion = WorkSheet.MergedCellsRegions.Add(cellRegion.FirstRow, cellRegion.FirstColumn, this.CurrentSheetRow - 1, cellRegion.LastColumn);
                    }
                    this._currentTrackingObject.MergeCell.Add(column, WorkSheet.MergedCellsRegions.Add(this.CurrentSheetRow, this.CurrentSheetColumn, CurrentSheetRow, this.CurrentSheetColumn));
                }
                else
                {
                    // For later rows of a grouped column, the region is rebuilt so it reaches down
                    // to the current sheet row. Regions cannot be resized, so each is removed and
                    // added again.
                    if (row.ColumnLayout.Grid.GroupBySettings.GroupByColumns[row.ColumnLayout].Contains(column))
                    {
                        WorksheetMergedCellsRegion cellRegion = this._currentTrackingObject.MergeCell[column];
                        this.WorkSheet.MergedCellsRegions.Remove(cellRegion);
                        this._currentTrackingObject.MergeCell.Remove(column);
                        cellRegion = WorkSheet.MergedCellsRegions.Add(cellRegion.FirstRow, cellRegion.FirstColumn, this.CurrentSheetRow, cellRegion.LastColumn);
                        this._currentTrackingObject.MergeCell.Add(column, cellRegion);
                    }
                }
            }

            #endregion // #region #ExportDataCell : Edit Merge Cell Data

            object cellValue = null;
            // The value comes through GetCellValue, which applies or bypasses converters as
            // configured.
            cellValue = GetCellValue(row, column);

            string cachedFormatString = null;
            TextColumn textColumn = column as TextColumn;

            #region #Set the Format String
            if (textColumn != null)
            {
                // The cached format string is looked up only for text columns.
                cachedFormatString = ExporterCache.ResolveColumnFormatString(textColumn);
            }
            #endregion // Set the Format String
            // A non-empty format string turns the value into formatted text, so the cell stores a
            // string rather than a number. Example: the format string {0:N2} and the value 1234.5
            // give 1,234.50 under an English culture.
            if (ExporterCache.ExcludeFormatString == false && textColumn != null && string.IsNullOrEmpty(cachedFormatString) == false)
            {
                cellValue = string.Format(textColumn.FormatString, cellValue);
            }

            // The args expose the target worksheet cell, so a handler can write to it directly and
            // set Handled.
            XamGridExcelExporterCellExportingEventArgs e = new XamGridExcelExporterCellExportingEventArgs(row,
                column,
                cellValue,
                cellFormats,
                this.WorkSheet.Rows[this.CurrentSheetRow].Cells[this.CurrentSheetColumn]);

            this.OnCellExporting(e);

            // When Handled is true, nothing is written here, but the cursor still moves on below.
            if (e.Handled == false)
            {
                IWorksheetCellFormat cellFormat = null;
                if (IsDefaultCellFormat(e.CellFormat) == false)
                {
                    cellFormat = this.WorkBook.CreateNewWorksheetCellFormat();
                    cellFormat.SetFormatting(e.CellFormat);
                }

                this.WriteCellValue(e.ExportObject, cellFormat);
            }
            this.CurrentSheetColumn += 1;

            return false;
        }

        #region GetCellValue

        /// <summary>
        /// Gets the value of the property with the given key from the data of the row.
        /// </summary>
        /// <param name="row">The row to export.</param>
        /// <returns></returns>
        private object GetCellValue(RowBase row, string columnKey)
        {
            // Reads the property named by the key from row.Data by reflection. If the read throws,
            // it falls back to the cell with that key, and then to the data object itself. When
            // there is no such property, the whole data object is returned.
            object outputObject = null;
            object o = row.Data;

            PropertyInfo pi = o.GetType().GetProperty(columnKey);

            if (pi != null)
            {
                try
                {
                    outputObject = pi.GetValue(row.Data, null);
                }
                catch
                {
                    try
                    {
                        outputObject = row.Cells[columnKey].Value;
                    }
                    catch
                    {
                        outputObject = row.Data;
                    }
                }
            }
            else
            {
                outputObject = row.Data;
            }

            return outputObject;
        }

        /// <summary>
        /// Gets the value of the cell of the given column in the row.
        /// </summary>
        /// <param name="row">The row to export.</param>
        /// <returns></returns>
        private object GetCellValue(RowBase row, Column column)
        {
            // Three cases. With converters excluded, the column's converter is cleared, the raw
            // cell value is read and the converter is restored. An unbound column without a
            // converter yields the whole data object. Anything else uses the row's own cell value.
            UnboundColumn unboundColumn = column as UnboundColumn;

            if (ExporterCache.ExcludeColumnValueConverter)
            {
                IValueConverter tempValueConverter = column.ValueConverter;

                // The clone's column is changed only briefly; the source grid's column is a
                // separate instance and is never touched.
                column.ValueConverter = null;
                object outputObj = row.Cells[column].Value;
                column.ValueConverter = tempValueConverter;

                return outputObj;
            }
            else
            {
                if (unboundColumn != null)
                {
                    if (unboundColumn.ValueConverter == null)
                    {
                        return row.Data;
                    }
                }
            }
            return row.GetCellValue(column);
        }

        #endregion

        private bool WriteSingleRow(Row r, IWorksheetCellFormat rowsCellFormat)
        {
            // A row with no columns writes nothing, but ExportDataRow still advances the row
            // cursor.
            if (r.Columns.Count == 0)
            {
                return false;
            }

            // The order is rebuilt for each row, and this may also freeze panes on the sheet as a
            // side effect.
            List<Column> columnsToExport = this.CreateColumnOrder(r.ColumnLayout, this.ClonedXamGrid.FlowDirection);

            if (rowsCellFormat != null)
            {
                // The row format is applied to the whole sheet row before the cells; each cell may
                // then override it.
                this.WorkSheet.Rows[this.CurrentSheetRow].CellFormat.SetFormatting(rowsCellFormat);
            }

            foreach (Column c in columnsToExport)
            {
                if (ExportDataCell(r, c))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get the list of columns to export in order for Columns and Fixed Columns
        /// </summary>
        /// <param name="columnLayout">Columns OF COLUMN LAYOUT to Order</param>
        /// <param name="flowDirection">current flow direction</param>
        /// <returns>List of Columns in Correct Order</returns>
        private List<Column> CreateColumnOrder(ColumnLayout columnLayout, FlowDirection flowDirection)
        {
            // The order is left-fixed columns, then group-by columns in sort order when cells are
            // merged, then the remaining data columns, then right-fixed columns in reverse.
            // Example: fixed left A, grouped C, all A to E, fixed right E gives A, C, B, D, E.
            List<Column> results = new List<Column>();

            #region #CreateColumnOrder : If Not Excluding Fixed : Add Fixed Column Left Cells in order
            // When fixed columns are excluded, they are omitted entirely, because the middle pass
            // skips them as well.
            if (ExcludeFixedColumns == false)
            {
                foreach (Column c in columnLayout.FixedColumnSettings.FixedColumnsLeft)
                {
                    results.Add(c);
                }
            }
            #endregion // #region #CreateColumnOrder : If Not Excluding Fixed : Add Fixed Column Left Cells in order

            #region #CreateColumnOrder : Add GroupByColumns in order
            // In merge mode, group-by columns move to the front in sort order, so that the
            // vertically merged regions sit together.
            if (columnLayout.Grid.GroupBySettings.GroupByOperation == GroupByOperation.MergeCells)
            {
                foreach (Column c in columnLayout.SortingSettings.SortedColumns)
                {
                    if (c.IsGroupBy && !results.Contains(c))
                    {
                        results.Add(c);
                    }
                }
            }
            #endregion // #region #CreateColumnOrder : Add GroupByColumns in order

            #region #CreateColumnOrder : Add Non Fixed, non grouBy Columns in Order
            foreach (ColumnBase c in columnLayout.Columns.AllColumns)
            {
                var column = c as Column;
                // The middle pass skips fixed columns, columns already added and group columns;
                // only Column instances from AllColumns are taken.
                if (column != null && !columnLayout.FixedColumnSettings.FixedColumnsLeft.Contains(column) && !columnLayout.FixedColumnSettings.FixedColumnsRight.Contains(column) && !results.Contains(column) && (c is GroupColumn == false))
                {
                    results.Add(column);
                }
            }
            #endregion // #region #CreateColumnOrder : Add Non Fixed and non grouBy Columns in Order

            #region #CreateColumnOrder : If Not Excluding Fixed : Add Fixed Column Right Cells in order
            if (!ExcludeFixedColumns)
            {
                // The right-fixed list is appended in reverse. Example: a list of E, F ends the
                // order with F, E.
                for (int i = columnLayout.FixedColumnSettings.FixedColumnsRight.Count - 1; i >= 0; i--)
                {
                    Column c = columnLayout.FixedColumnSettings.FixedColumnsRight[i];
                    results.Add(c);
                }
            #endregion // #region #CreateColumnOrder : If Not Excluding Fixed : Add Fixed Column Right Cells in order

                #region #CreateColumnOrder : If Not Excluding Fixed : Modify Excel Window to Freeze Fixed Columns Cells
                // Only top-level layouts freeze panes, and the freeze width equals the number of
                // left-fixed columns. Example: two left-fixed columns freeze the first two sheet
                // columns.
                if (ExcludeFixedColumns == false && columnLayout.FixedColumnSettings.FixedColumnsLeft.Count > 0 && columnLayout.Level == 0)
                {
                    this.WorkSheet.DisplayOptions.PanesAreFrozen = true;
                    this.WorkSheet.DisplayOptions.FrozenPaneSettings.FrozenColumns = columnLayout.FixedColumnSettings.FixedColumnsLeft.Count;
                }
                #endregion // #region #CreateColumnOrder : If Not Excluding Fixed : Modify Excel Window to Freeze Fixed Columns Cells
            }

            return results;
        }

        private bool ExportHeaderRow(RowsManager rowsManager)
        {
            ColumnLayout cl = rowsManager.ColumnLayout;

            // A collapsed header writes nothing and does not move the row cursor.
            if (ExporterCache.ResolveHeaderVisibility(cl) == Visibility.Collapsed)
            {
                return false;
            }

            IWorksheetCellFormat cellFormats = CreateEventArgsCellFormat(ExporterCache.GetTableRowProperty(cl));

            XamGridExcelExporterRowExportingEventArgs e = new XamGridExcelExporterRowExportingEventArgs(cl,
                rowsManager.HeaderRow);
            e.CellFormat = cellFormats;

            this.OnRowExporting(e);

            if (e.CancelExport == true)
            {
                return true;
            }

            if (e.SkipRow == true)
            {
                return false;
            }

            // A non-default handler format replaces the row format with a new workbook copy of it.
            if (!IsDefaultCellFormat(e.CellFormat))
            {
                cellFormats = this.WorkBook.CreateNewWorksheetCellFormat();
                cellFormats.SetFormatting(e.CellFormat);
            }

            // WriteHeaderRow advances the row cursor by the header depth; nothing advances it
            // here.
            if (this.WriteHeaderRow(rowsManager, cellFormats))
            {
                return true;
            }

            return false;
        }

        private bool ExportHeaderCell(HeaderRow row, Column column)
        {
            if (ExporterCache.ResolveColumnExportability(column) == false)
            {
                return false;
            }

            // The cached header format is copied so the handler edits its own instance.
            IWorksheetCellFormat cellFormat = this.ExporterCache.GetTableCellProperty(column, XamGridExcelExporter.HeaderRowWorksheetCellFormatOverrideProperty);
            cellFormat = CreateEventArgsCellFormat(cellFormat);

            // The header text was resolved and cached in CacheColumnLayoutInformation, not read
            // from the column here.
            string cachedResolvedText = ExporterCache.GetResolvedHeaderText(column);

            XamGridExcelExporterCellExportingEventArgs e = new XamGridExcelExporterCellExportingEventArgs(row,
                column,
                cachedResolvedText,
                cellFormat,
                this.WorkSheet.Rows[CurrentSheetRow].Cells[CurrentSheetColumn]);

            this.OnHeaderCellExporting(e);

            if (e.Handled == false)
            {
                IWorksheetCellFormat wsCellFormat = null;
                if (!this.IsDefaultCellFormat(cellFormat))
                {
                    wsCellFormat = this.WorkBook.CreateNewWorksheetCellFormat();
                    wsCellFormat.SetFormatting(e.CellFormat);
                }

                this.WriteHeaderCell(e.ExportObject, wsCellFormat);
            }

            // The cursor moves on even for a handled cell, keeping the columns aligned with the
            // data rows.
            this.CurrentSheetColumn += 1;
            return false;
        }

        private bool WriteHeaderRow(RowsManager rowsManager, IWorksheetCellFormat rowsCellFormat)
        {
            HeaderRow row = rowsManager.HeaderRow;
            if (row.Columns.Count == 0)
            {
                return false;
            }

            List<Column> columnsToExport = this.CreateColumnOrder(rowsManager.ColumnLayout, this.ClonedXamGrid.FlowDirection);

            // The depth is computed before writing, because the row cursor moves by it afterwards.
            int depth = GetHeaderRowDepth(columnsToExport);

            if (rowsCellFormat != null)
            {
                this.WorkSheet.Rows[this.CurrentSheetRow].CellFormat.SetFormatting(rowsCellFormat);
            }

            foreach (Column c in columnsToExport)
            {
                if (ExportHeaderCell(row, c))
                {
                    return true;
                }
            }
            // Cells are written only on the first header row; the cursor then skips the whole
            // depth.
            this.CurrentSheetRow += depth;
            return false;
        }

        private void WriteHeaderCell(object objectToOutput, IWorksheetCellFormat cellFormat)
        {
            this.WriteCellValue(objectToOutput, cellFormat);
        }

        private bool WriteFooterRow(FooterRow r, IWorksheetCellFormat rowsCellFormat)
        {
            // A footer with no columns writes nothing, but ExportFooterRow still advances the row
            // cursor.
            if (r.Columns.Count == 0)
            {
                return false;
            }

            List<Column> columnsToExport = this.CreateColumnOrder(r.ColumnLayout, this.ClonedXamGrid.FlowDirection);

            if (rowsCellFormat != null)
            {
                // The row format is applied to the whole sheet row before any footer cell is
                // written.
                this.WorkSheet.Rows[this.CurrentSheetRow].CellFormat.SetFormatting(rowsCellFormat);
            }

            foreach (Column c in columnsToExport)
            {
                if (ExportFooterCell(r, c))
                {
                    return true;
                }
            }
            return false;
        }

        private void WriteFooterCell(object valueToOutput, IWorksheetCellFormat cellFormat)
        {
            this.WriteCellValue(valueToOutput, cellFormat);
        }

        private bool ExportFooterRow(RowsManager rowsManager)
        {
            // A manager without a footer row writes nothing and keeps the cursor where it is.
            if (rowsManager.FooterRow == null)
            {
                return false;
            }

            ColumnLayout cl = rowsManager.ColumnLayout;

            // A collapsed footer, as cached for the layout, writes nothing and keeps the cursor in
            // place.
            if (this.ExporterCache.ResolveFooterVisibility(cl) == Visibility.Collapsed)
            {
                return false;
            }

            IWorksheetCellFormat cellFormats = CreateEventArgsCellFormat(ExporterCache.GetTableRowProperty(cl));

            XamGridExcelExporterRowExportingEventArgs e = new XamGridExcelExporterRowExportingEventArgs(cl,
                rowsManager.FooterRow);
            e.CellFormat = cellFormats;

            this.OnRowExporting(e);

            if (e.CancelExport == true)
            {
                return true;
            }

            if (e.SkipRow == true)
            {
                return false;
            }

            if (!IsDefaultCellFormat(e.CellFormat))
            {
                cellFormats = this.WorkBook.CreateNewWorksheetCellFormat();
                cellFormats.SetFormatting(e.CellFormat);
            }

            if (this.WriteFooterRow(rowsManager.FooterRow, cellFormats))
            {
                return true;
            }

            // A footer always takes exactly one sheet row.
            this.CurrentSheetRow += 1;
            return false;
        }

        private bool ExportFooterCell(FooterRow row, Column column)
        {
            if (ExporterCache.ResolveColumnExportability(column) == false)
            {
                return false;
            }

            IWorksheetCellFormat cellFormat = this.ExporterCache.GetTableCellProperty(column, XamGridExcelExporter.FooterRowCellWorksheetCellFormatOverrideProperty);
            cellFormat = CreateEventArgsCellFormat(cellFormat);

            // The footer text comes from the cache, filled when the layout was cached.
            string cachedResolvedText = ExporterCache.GetResolvedFooterText(column);

            XamGridExcelExporterCellExportingEventArgs e = new XamGridExcelExporterCellExportingEventArgs(row,
                column,
                cachedResolvedText,
                cellFormat,
                this.WorkSheet.Rows[this.CurrentSheetRow].Cells[this.CurrentSheetColumn]);

            this.OnFooterCellExporting(e);

            if (e.Handled == false)
            {
                IWorksheetCellFormat wsCellFormat = null;
                if (!this.IsDefaultCellFormat(cellFormat))
                {
                    wsCellFormat = this.WorkBook.CreateNewWorksheetCellFormat();
                    wsCellFormat.SetFormatting(e.CellFormat);
                }
                this.WriteFooterCell(e.ExportObject, wsCellFormat);
            }
            // The cursor moves on even for handled cells.
            this.CurrentSheetColumn += 1;
            return false;
        }

        private bool ExportSummaryRow(RowsManager rowsManager)
        {
            ColumnLayout cl = rowsManager.ColumnLayout;

            // The results are copied into a list for the event args; the same collection is read
            // again when writing.
            List<SummaryResult> srsList = new List<SummaryResult>();
            foreach (SummaryResult sr in rowsManager.SummaryResultCollection)
            {
                srsList.Add(sr);
            }

            IWorksheetCellFormat cellFormats = CreateEventArgsCellFormat(ExporterCache.GetTableRowProperty(cl));

            XamGridExcelExporterSummaryRowExportingEventArgs e
                    = new XamGridExcelExporterSummaryRowExportingEventArgs(srsList, rowsManager.ColumnLayout, rowsManager.SummaryRowTop);
            e.CellFormat = cellFormats;

            // There is no visibility check here; a summary row reaching this case is written
            // unless the handler skips or cancels it.
            OnSummaryRowExporting(e);

            if (e.CancelExport == true)
            {
                return true;
            }

            if (e.SkipRow == true)
            {
                return false;
            }

            if (!IsDefaultCellFormat(e.CellFormat))
            {
                cellFormats = this.WorkBook.CreateNewWorksheetCellFormat();
                cellFormats.SetFormatting(e.CellFormat);
            }

            if (this.WriteSummaryRow(rowsManager, cellFormats))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// The first pass finds how many sheet rows are needed, which is the largest result count
        /// of any exportable column. Example: A with Sum and Count and B with Max need 2 rows.
        /// </summary>
        private bool WriteSummaryRow(RowsManager rm, IWorksheetCellFormat rowsCellFormat)
        {
            List<Column> columnsToExport = this.CreateColumnOrder(rm.ColumnLayout, this.ClonedXamGrid.FlowDirection);

            int numberOfSummaryRowsNecessary = 0;
            foreach (Column c in columnsToExport)
            {
                if (ExporterCache.ResolveColumnExportability(c))
                {
                    List<SummaryResult> srs = new List<SummaryResult>();

                    foreach (SummaryResult sr in rm.SummaryResultCollection)
                    {
                        if (sr.SummaryDefinition.ColumnKey == c.Key)
                        {
                            srs.Add(sr);
                        }
                    }

                    numberOfSummaryRowsNecessary = System.Math.Max(numberOfSummaryRowsNecessary, srs.Count);

                }
            }

            // The second pass writes each exportable column's results downward from the current
            // row in its own sheet column, moving the column cursor by one per column.
            foreach (Column c in columnsToExport)
            {
                if (ExporterCache.ResolveColumnExportability(c))
                {
                    List<SummaryResult> srs = new List<SummaryResult>();

                    foreach (SummaryResult sr in rm.SummaryResultCollection)
                    {
                        if (sr.SummaryDefinition.ColumnKey == c.Key)
                        {
                            srs.Add(sr);
                        }
                    }

                    if (WriteSummaryResults(srs, rm.Level))
                    {
                        return true;
                    }


                }
            }

            // One extra row is added when the last column to write used handler-supplied text for
            // a column without results.
            if (this.SummaryAddedFromSummaryCellExporting)
            {
                this.CurrentSheetRow += 1;
            }

            // The row format is applied to every needed row; when no summary rows are needed, it
            // is not applied at all.
            if (rowsCellFormat != null && numberOfSummaryRowsNecessary > 0)
            {
                for (int i = 0; i < numberOfSummaryRowsNecessary; i++)
                {
                    this.WorkSheet.Rows[CurrentSheetRow + i].CellFormat.SetFormatting(rowsCellFormat);
                }
            }

            // The row cursor moves past all summary rows. With no results and no handler text it
            // does not move.
            this.CurrentSheetRow += numberOfSummaryRowsNecessary;
            return false;
        }

        private bool WriteSummaryResults(List<SummaryResult> srs, int level)
        {
            int numberOfRowsUsedForSummaries = 0;

            if (srs.Count > 0)
            {
                // Each result gets a blank format, its own event, and a row below the previous
                // one. Example: two results starting at row 10 go to rows 10 and 11.
                foreach (SummaryResult sr in srs)
                {
                    IWorksheetCellFormat cellFormat = null;
                    cellFormat = CreateEventArgsCellFormat(cellFormat);


                    XamGridExcelExporterSummaryCellExportingEventArgs e = new XamGridExcelExporterSummaryCellExportingEventArgs(sr, level);
                    e.CellFormat = cellFormat;
                    this.OnSummaryCellExporting(e);

                    int currentRowNumber = CurrentSheetRow + numberOfRowsUsedForSummaries;
                    // Summary rows take the outline level of the manager being walked.
                    this.WorkSheet.Rows[currentRowNumber].OutlineLevel = this._currentTrackingObject.OutlineLevel;

                    IWorksheetCellFormat wsCellFormat = null;
                    if (!IsDefaultCellFormat(cellFormat))
                    {
                        wsCellFormat = this.WorkBook.CreateNewWorksheetCellFormat();
                        wsCellFormat.SetFormatting(e.CellFormat);
                    }

                    numberOfRowsUsedForSummaries++;
                    this.WriteSummaryResult(e.SummaryLabel, e.SummaryValue, currentRowNumber, wsCellFormat);
                    // A real result clears the flag, so only a handler-filled column that writes
                    // last leaves it set.
                    this.SummaryAddedFromSummaryCellExporting = false;
                }
            }
            else
            {
                IWorksheetCellFormat cellFormat = null;
                cellFormat = CreateEventArgsCellFormat(cellFormat);

                // For a column without results, the event fires with a null result and level -1,
                // so a handler can supply text of its own.
                XamGridExcelExporterSummaryCellExportingEventArgs e = new XamGridExcelExporterSummaryCellExportingEventArgs(null, -1);
                e.CellFormat = cellFormat;
                this.OnSummaryCellExporting(e);

                IWorksheetCellFormat wsCellFormat = null;
                if (!IsDefaultCellFormat(cellFormat))
                {
                    wsCellFormat = this.WorkBook.CreateNewWorksheetCellFormat();
                    wsCellFormat.SetFormatting(e.CellFormat);
                }

                // Nothing is written unless the handler set a label or a value.
                if (!string.IsNullOrEmpty(e.SummaryLabel) || !string.IsNullOrEmpty(e.SummaryValue))
                {
                    int currentRowNumber = CurrentSheetRow + numberOfRowsUsedForSummaries;
                    numberOfRowsUsedForSummaries++;
                    this.WorkSheet.Rows[currentRowNumber].OutlineLevel = this._currentTrackingObject.OutlineLevel;
                    this.WriteSummaryResult(e.SummaryLabel, e.SummaryValue, currentRowNumber, wsCellFormat);
                    this.SummaryAddedFromSummaryCellExporting = true;
                }
            }

            // The column cursor advances once per exportable column, whether or not anything was
            // written.
            this.CurrentSheetColumn += 1;
            return false;
        }

        private void WriteSummaryResult(string s, int rowIndex)
        {
            IWorksheetCellFormat tcp = null;

            this.WriteCellValue(s, tcp, rowIndex);
        }

        private void WriteSummaryResult(string label, string value, int rowIndex, IWorksheetCellFormat tcp)
        {
            // The label and value are joined with a spaced colon. Example: Sum and 10 give Sum :
            // 10, and a null label with 5 gives  : 5.
            this.WriteCellValue(label + " : " + value, tcp, rowIndex);
        }

        private bool ExportColumnLayoutHeader(RowBase row, XamGridExcelExporterRowExportingEventArgs exportingArgs)
        {
            // Same contract as the other row exporters: true cancels, and a skipped row writes
            // nothing and keeps the cursor.
            this.OnRowExporting(exportingArgs);

            if (exportingArgs.CancelExport == true)
            {
                return true;
            }

            if (exportingArgs.SkipRow == true)
            {
                return false;
            }

            IWorksheetCellFormat cellFormat = null;
            if (!this.IsDefaultCellFormat(exportingArgs.CellFormat))
            {
                cellFormat = this.WorkBook.CreateNewWorksheetCellFormat();
                cellFormat.SetFormatting(exportingArgs.CellFormat);
            }
            if (this.WriteColumnLayoutHeaderRow(row, cellFormat))
            {
                return true;
            }

            // A layout header always takes exactly one sheet row.
            this.CurrentSheetRow += 1;

            return false;
        }

        private bool WriteColumnLayoutHeaderRow(RowBase rowBase, IWorksheetCellFormat trp)
        {
            // Counts the visible data columns and passes the count on as a span.
            int VisibleColumns = 0;
            foreach (Column c in rowBase.ColumnLayout.Columns.DataColumns)
            {
                if (c.Visibility == Visibility.Visible)
                {

                    VisibleColumns++;
                }
            }


            // Template layouts take their text from the row's data; all other layouts write their
            // own Key.
            if (rowBase.ColumnLayout is TemplateColumnLayout)
            {
                TemplateColumnLayout tcl = rowBase.ColumnLayout as TemplateColumnLayout;
                if (ExportColumnLayoutHeaderRowCell(rowBase, tcl, VisibleColumns))
                {
                    return true;
                }
            }
            else
            {
                if (ExportColumnLayoutHeaderRowCell(rowBase.ColumnLayout, VisibleColumns))
                {
                    return true;
                }
            }

            return false;
        }

        private bool ExportColumnLayoutHeaderRowCell(RowBase rowBase, TemplateColumnLayout columnLayout, int defaultColumnSpan)
        {
            // The format is resolved from the layout's override, then the exporter default.
            IWorksheetCellFormat cellFormat = this.ResolveCellFormatSettings(columnLayout,
                XamGridExcelExporter.ColumnLayoutHeaderRowCellWorksheetCellFormatOverrideProperty,
                this.ExportLayoutSettings.ColumnLayoutHeaderRowCellFormat);

            // The value is the row data's property named after the layout key, read through
            // GetCellValue with its fallbacks. The event args receive no format.
            XamGridExcelExporterColumnLayoutHeaderRowCellExportingEventArgs eventArgs =
                new XamGridExcelExporterColumnLayoutHeaderRowCellExportingEventArgs(columnLayout,
                                                                                    this.GetCellValue(rowBase, columnLayout.Key),
                                                                                    null);

            this.OnColumnLayoutHeaderRowCellExporting(eventArgs);

            // The value is written at the current cursor with the resolved format.
            this.WriteGroupByCellValue(eventArgs.Value, cellFormat);

            return false;
        }

        private bool ExportColumnLayoutHeaderRowCell(ColumnLayout columnLayout, int defaultColumnSpan)
        {
            // The format is resolved from the layout's override, then the exporter default.
            IWorksheetCellFormat cellFormat = this.ResolveCellFormatSettings(columnLayout,
                XamGridExcelExporter.ColumnLayoutHeaderRowCellWorksheetCellFormatOverrideProperty,
                this.ExportLayoutSettings.ColumnLayoutHeaderRowCellFormat);

            // The layout's Key is the value offered to handlers.
            XamGridExcelExporterColumnLayoutHeaderRowCellExportingEventArgs eventArgs =
                new XamGridExcelExporterColumnLayoutHeaderRowCellExportingEventArgs(columnLayout,
                                                                                    columnLayout.Key,
                                                                                    cellFormat);
            this.OnColumnLayoutHeaderRowCellExporting(eventArgs);

            // The handler's value is written with the resolved format.
            this.WriteGroupByCellValue(eventArgs.Value, cellFormat);

            return false;
        }
        #endregion

        #region Helpers

        #region ResolveCellFormatSettings
        private IWorksheetCellFormat ResolveCellFormatSettings(ColumnLayout columnLayout, DependencyProperty dependencyProperty, WorksheetCellFormatSettings controlValue)
        {
            // Tries the layout's attached override, then the exporter default, and otherwise a
            // blank format. Each call creates a new workbook format, so the result is never null
            // and never shared.
            IWorksheetCellFormat cellFormatSettings = null;

            WorksheetCellFormatSettings overrideValue = columnLayout.GetValue(dependencyProperty) as WorksheetCellFormatSettings;

            if (overrideValue != null)
            {
                cellFormatSettings = this.WorkBook.CreateNewWorksheetCellFormat();
                cellFormatSettings.SetFormatting(overrideValue);
            }

            if (cellFormatSettings == null && controlValue != null)
            {
                overrideValue = controlValue;
                cellFormatSettings = this.WorkBook.CreateNewWorksheetCellFormat();
                cellFormatSettings.SetFormatting(overrideValue);
            }

            if (cellFormatSettings == null)
            {
                cellFormatSettings = this.WorkBook.CreateNewWorksheetCellFormat();
            }

            return cellFormatSettings;
        }

        /// <summary>
        /// Resolves the Cell Format Settings to use when processing the Column
        /// </summary>
        /// <param name="column">Column to process</param>
        /// <param name="dependencyProperty">Local Dependency Property</param>
        /// <param name="controlValue">XamGridExcelExporter Dependency Property</param>
        /// <returns></returns>
        private IWorksheetCellFormat ResolveCellFormatSettings(Column column, DependencyProperty dependencyProperty, WorksheetCellFormatSettings controlValue)
        {
            // The column's own override wins; otherwise the layout overload decides. The result is
            // always non-null, because the layout overload always returns a format.
            IWorksheetCellFormat cellFormatSettings = null;
            WorksheetCellFormatSettings overrideValue;

            //Look at column first (column overrides column layout)
            overrideValue = column.GetValue(dependencyProperty) as WorksheetCellFormatSettings;
            if (overrideValue != null)
            {
                cellFormatSettings = this.WorkBook.CreateNewWorksheetCellFormat();
                cellFormatSettings.SetFormatting(overrideValue);
            }

            //now look at rowColumnLayout
            if (cellFormatSettings == null)
            {
                cellFormatSettings = ResolveCellFormatSettings(column.ColumnLayout, dependencyProperty, controlValue);
            }

            if (cellFormatSettings == null && controlValue != null)
            {
                overrideValue = controlValue;
                cellFormatSettings = this.WorkBook.CreateNewWorksheetCellFormat();
                cellFormatSettings.SetFormatting(overrideValue);
            }

            return cellFormatSettings;
        }
        #endregion //ResolveCellFormatSettings

        private IWorksheetCellFormat CreateEventArgsCellFormat(IWorksheetCellFormat inputCellFormat)
        {
            // Returns a fresh copy, so handlers modify their own instance and never a cached or
            // shared format. A null input gives a blank format.
            IWorksheetCellFormat outputCellFormat = this.WorkBook.CreateNewWorksheetCellFormat();
            if (inputCellFormat != null)
            {
                outputCellFormat.SetFormatting(inputCellFormat);
            }
            return outputCellFormat;
        }

        private bool IsDefaultCellFormat(IWorksheetCellFormat inputCellFormat)
        {
            // Compares against a freshly created blank format; a null input counts as not default.
            IWorksheetCellFormat defaultCellFormat = this.WorkBook.CreateNewWorksheetCellFormat();

            if (inputCellFormat == null)
            {
                return false;
            }

            return defaultCellFormat.Equals(inputCellFormat);
        }

        /// <summary>
        /// Get the Header Row Depth based on how many sub levels for column groups
        /// </summary>
        /// <param name="columnsToExport">List of Columns and GroupColumns to calculate the depth of</param>
        /// <returns>Number of Header Rows to Continue Writing to</returns>
        private int GetHeaderRowDepth(List<Column> columnsToExport)
        {
            // The depth is always at least 1.
            int result = GetHeaderRowDepthHelper(columnsToExport, 0);

            return result;
        }

        /// <summary>
        /// Recursive Helper Method to Determine the Header Row Depth
        /// </summary>
        /// <param name="columnsToExport">List of Columns and Group Columns to calculate the depth of.</param>
        /// <param name="depth">Current depth of Method</param>
        /// <returns>Number of Header Rows to Continue Writing to.</returns>
        private int GetHeaderRowDepthHelper(IEnumerable<Column> columnsToExport, int depth)
        {
            // The result is 1 plus the depths of the group columns in the list, which are added
            // rather than maximised. Example: A beside a group of B and a nested group holding C
            // gives 1 + (1 + 1) = 3.
            int result = 1;
            foreach (Column c in columnsToExport)
            {
                if (c is GroupColumn)
                {
                    result += GetHeaderRowDepthHelper(((GroupColumn)c).AllColumns, depth + 1);
                }
            }
            return result;
        }

        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Each tick runs exactly one RunExport step; the tick that finds the stack empty ends
            // the export.
            this.RunExport();
        }
        #endregion // #region Helpers
    }
}
