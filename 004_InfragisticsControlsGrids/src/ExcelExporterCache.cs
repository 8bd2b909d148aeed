/*
 * Memoizes per-export values read from columns and column layouts, so the exporter can look them
 * up by key instead of reading the grid each time. Each Cache method stores a value only when its
 * key is absent, so the first stored value is kept until ResetCache clears every dictionary. Most
 * Resolve and Get methods read the cache, and several fill it on a miss. While IsAsync is true,
 * the visibility, fixed-state, converter and format-string lookups skip that fill and return
 * defaults, so those values must be cached beforehand. Layout exportability instead raises
 * CacheValueMiss so that a handler can supply the value.
 */
namespace Infragistics.Controls.Grids
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;
    using Infragistics;
    using Infragistics.Controls.Grids.Primitives;
    using Infragistics.Documents.Excel;

    #region ExcelExportCache

    internal class ExcelExporterExporterCache
    {
        #region CacheMissEventArgs
        /// <summary>
        /// Backing delegate for CacheValueMiss. It is null when no handler is attached, which
        /// OnCacheMiss checks before raising.
        /// </summary>
        private EventHandler<CacheMissEventArgs> _cacheValueMiss = null;
        #endregion //CacheMissEventArgs

        #region Member Variables

        /// <summary>
        /// Row cell format per column layout, filled by CacheTableRowProperty and read by
        /// GetTableRowProperty.
        /// </summary>
        private Dictionary<ColumnLayout, IWorksheetCellFormat> _cachedTableRowCellFormat = new Dictionary<ColumnLayout, IWorksheetCellFormat>(); 
        /// <summary>
        /// Two-level map from column to dependency property to cell format, so each column can hold
        /// one format per property.
        /// </summary>
        private Dictionary<Column, Dictionary<DependencyProperty, IWorksheetCellFormat>> _cachedTableCellProperties = new Dictionary<Column, Dictionary<DependencyProperty, IWorksheetCellFormat>>();
        /// <summary>
        /// Header text per column: HeaderText, or the column Key when HeaderText is null or empty.
        /// </summary>
        private Dictionary<Column, string> _cachedResolvedColumnHeaderText = new Dictionary<Column, string>();
        /// <summary>
        /// Footer text per column. A null or empty FooterText is stored as an empty string.
        /// </summary>
        private Dictionary<Column, string> _cachedResolvedColumnFooterText = new Dictionary<Column, string>();
        private Dictionary<ColumnLayout, SummaryRowLocation> _cachedSummaryRowLocation = new Dictionary<ColumnLayout, SummaryRowLocation>();
        /// <summary>
        /// Count of exportable columns per layout, produced by GenerateColumnWidthLists together
        /// with the width list in the next dictionary.
        /// </summary>
        private Dictionary<ColumnLayout, int> _tableColumnsPerColumnLayout = new Dictionary<ColumnLayout, int>();
        private Dictionary<ColumnLayout, List<float>> _tableColumnWidthsPerColumnLayout = new Dictionary<ColumnLayout, List<float>>();
        /// <summary>
        /// Value of the exporter's IgnoreColumnProperty per column, with an unset value stored as
        /// false.
        /// </summary>
        private Dictionary<Column, bool> _cachedIgnoreColumnValue = new Dictionary<Column, bool>();
        private Dictionary<ColumnLayout, Visibility> _cachedHeaderVisibility = new Dictionary<ColumnLayout, Visibility>();
        private Dictionary<ColumnLayout, Visibility> _cachedFooterVisibility = new Dictionary<ColumnLayout, Visibility>();
        /// <summary>
        /// Keyed by ColumnBase so that CacheColumnVisibility accepts any column type, while
        /// ResolveColumnVisibility reads it with a Column.
        /// </summary>
        private Dictionary<ColumnBase, Visibility> _columnVisibilityCache = new Dictionary<ColumnBase, Visibility>();
        private Dictionary<Column, FixedState> _columnIsFixedCache = new Dictionary<Column, FixedState>();
        private Dictionary<Column, IValueConverter> _columnValueConverters = new Dictionary<Column, IValueConverter>();
        private Dictionary<Column, object> _columnValueConverterParameters = new Dictionary<Column, object>();
        private Dictionary<Column, string> _columnFormatStrings = new Dictionary<Column, string>();
        /// <summary>
        /// Whether a layout has any exported columns. It is filled only through
        /// CacheColumnLayoutExportability.
        /// </summary>
        private Dictionary<ColumnLayout, bool> _columnLayoutExportability = new Dictionary<ColumnLayout, bool>();

        #endregion //Member Variables
        #region Properties

        #region Public Properties
        #region IsAsync
        /// <summary>
        /// When true, the Resolve methods for column visibility, fixed state, value converter and
        /// format string return only cached values and do not read the column on a miss. ResetCache
        /// sets it back to false.
        /// </summary>
        public bool IsAsync
        {
            get;
            set;
        }
        #endregion
        #region ExcludeFixedColumns
        /// <summary>
        /// Read by ResolveColumnExportability: when set, any fixed state other than None excludes
        /// the column.
        /// </summary>
        public bool ExcludeFixedColumns 
        {
            get;
            set; 
        }
        #endregion
        #region ExcludeHiddenColumns
        /// <summary>
        /// Read by ResolveColumnExportability: when set, a column whose resolved visibility is
        /// Collapsed is excluded.
        /// </summary>
        public bool ExcludeHiddenColumns 
        {
            get;
            set; 
        }
        #endregion
        #region ExcludeTemplateColumns
        /// <summary>
        /// When set, ResolveColumnExportability excludes every TemplateColumn.
        /// </summary>
        public bool ExcludeTemplateColumns 
        {
            get; 
            set;  
        }
        #endregion
        #region ExcludeUnboundColumns
        /// <summary>
        /// When set, ResolveColumnExportability excludes every UnboundColumn.
        /// </summary>
        public bool ExcludeUnboundColumns 
        {
            get; 
            set;   
        }
        #endregion
        #region ExcludeColumnValueConverter
        public bool ExcludeColumnValueConverter
        {
            get; 
            set;   
        }
        #endregion
        #region ExcludeFormatString
        public bool ExcludeFormatString
        {
            get;
            set;
        }
        #endregion
        #endregion

        #endregion //Properties

        #region Methods

        #region Public Methods

        #region ResetCache
        /// <summary>
        /// Clears every cached dictionary and turns IsAsync off, so a new export starts with an
        /// empty cache instead of reusing values read from an earlier grid state.
        /// </summary>
        public void ResetCache() 
        {
            this.IsAsync = false;

            this._cachedTableRowCellFormat.Clear(); 
            this._cachedTableCellProperties.Clear(); 
            this._cachedResolvedColumnHeaderText.Clear();
            this._cachedSummaryRowLocation.Clear();
            this._cachedSummaryRowLocation.Clear(); 
            this._tableColumnsPerColumnLayout.Clear(); 
            this._tableColumnWidthsPerColumnLayout.Clear();
            this._cachedIgnoreColumnValue.Clear();
            this._cachedHeaderVisibility.Clear();
            this._cachedFooterVisibility.Clear();
            this._columnVisibilityCache.Clear();
            this._columnIsFixedCache.Clear();
            this._columnFormatStrings.Clear();
            this._columnValueConverters.Clear();
            this._columnValueConverterParameters.Clear();
            this._columnLayoutExportability.Clear();
            this._cachedResolvedColumnFooterText.Clear();
        }
        #endregion //ResetCache

        #region ResolveColumn Methods
        #region ResolveColumnExportability

        /// <summary>
        /// Returns true for a null column. Otherwise a column is dropped if it is Collapsed and
        /// hidden columns are excluded, fixed and fixed columns are excluded, a TemplateColumn or
        /// UnboundColumn whose type is excluded, or marked by IgnoreColumnProperty. The visibility
        /// and fixed-state lookups fill their caches as a side effect unless IsAsync is set.
        /// </summary>
        public bool ResolveColumnExportability(Column column)
        {
            bool isColumnExportable = true;
            if (column != null)
            {
                // This check only records the result rather than returning, so the later checks
                // still run and still fill their caches.
                if (this.ResolveColumnVisibility(column) == Visibility.Collapsed && this.ExcludeHiddenColumns)
                    isColumnExportable = false;
            
                if (this.ResolveColumnFixedState(column) != FixedState.None && this.ExcludeFixedColumns)
                    return false;

                if (column is TemplateColumn && this.ExcludeTemplateColumns)
                    return false;

                if (column is UnboundColumn && this.ExcludeUnboundColumns)
                    return false;

                // Reads and caches the attached ignore flag even when IsAsync is set.
                if (this.ResolveIgnoreColumnProperty(column))
                    return false; 
            }
            return isColumnExportable;
        }
        #endregion //ResolveColumnExportability

        #region ResolveHeaderText
        /// <summary>
        /// Adds the column's header text only if none is cached yet. For example, a column with Key
        /// "Price" and an empty HeaderText caches "Price".
        /// </summary>
        public void CacheResolvedHeaderText(Column column)
        {
            if (!this._cachedResolvedColumnHeaderText.ContainsKey(column))
                this._cachedResolvedColumnHeaderText.Add(column, string.IsNullOrEmpty(column.HeaderText) ? column.Key : column.HeaderText);
        }

        /// <summary>
        /// Unlike the footer lookup, this fills the cache on a miss and then reads the new entry
        /// back.
        /// </summary>
        public string GetResolvedHeaderText(Column column)
        {
            string returnValue = string.Empty;
            if (!this._cachedResolvedColumnHeaderText.TryGetValue(column, out returnValue))
            {
                this.CacheResolvedHeaderText(column);
                this._cachedResolvedColumnHeaderText.TryGetValue(column, out returnValue);
            }

            return returnValue;
        }
        #endregion //ResolveHeaderText

        #region ResolveFooterText
        public void CacheResolvedFooterText(Column column)
        {
            if (!this._cachedResolvedColumnFooterText.ContainsKey(column))
                this._cachedResolvedColumnFooterText.Add(column, string.IsNullOrEmpty(column.FooterText) ? string.Empty : column.FooterText);
        }

        /// <summary>
        /// Does not fill the cache, so a column that was not first passed to
        /// CacheResolvedFooterText yields null from TryGetValue.
        /// </summary>
        public string GetResolvedFooterText(Column column)
        {
            string returnValue = string.Empty;
            this._cachedResolvedColumnFooterText.TryGetValue(column, out returnValue);

            return returnValue;
        }
        #endregion //ResolveFooterText        

        #region ResolveSummaryRowLocation
        /// <summary>
        /// Stores the layout's resolved summary row setting once; later calls for the same layout
        /// keep the first value.
        /// </summary>
        public void CacheSummaryRowLocation(ColumnLayout columnLayout)
        {
            if (!this._cachedSummaryRowLocation.ContainsKey(columnLayout))
                this._cachedSummaryRowLocation.Add(columnLayout, columnLayout.SummaryRowSettings.AllowSummaryRowResolved);

        }

        /// <summary>
        /// Reads only the cache, so CacheSummaryRowLocation must have run for the layout first.
        /// </summary>
        public SummaryRowLocation GetSummaryRowLocation(ColumnLayout columnLayout)
        {
            SummaryRowLocation returnValue = SummaryRowLocation.Top;
            this._cachedSummaryRowLocation.TryGetValue(columnLayout, out returnValue);
            return returnValue;
        }
        #endregion //ResolveSummaryRowLocation

        #region ResolveTableRow Properties
        /// <summary>
        /// The first format per layout wins; a later call with a different format is ignored.
        /// </summary>
        public void CacheTableRowProperty(ColumnLayout columnLayout, IWorksheetCellFormat valueToCache)
        {
            IWorksheetCellFormat returnValue = null;
            if (!this._cachedTableRowCellFormat.TryGetValue(columnLayout, out returnValue))
            {
                this._cachedTableRowCellFormat.Add(columnLayout, valueToCache);
            }
        }

        /// <summary>
        /// Returns null when no format was cached for the layout.
        /// </summary>
        public IWorksheetCellFormat GetTableRowProperty(ColumnLayout columnLayout)
        {
            IWorksheetCellFormat returnValue = null;

            this._cachedTableRowCellFormat.TryGetValue(columnLayout, out returnValue);

            return returnValue;
        }
        #endregion //ResolveTableRow Properties        

        #region ResolveTableCell Properties

        /// <summary>
        /// Creates the column's inner dictionary on first use, then adds the format only if that
        /// property has none yet. The first format cached for each column and property pair is
        /// therefore kept.
        /// </summary>
        public void CacheTableCellProperty(Column column, DependencyProperty dependencyProperty, IWorksheetCellFormat valueToCache)
        {
            Dictionary<DependencyProperty, IWorksheetCellFormat> categoryData = null;

            this._cachedTableCellProperties.TryGetValue(column, out categoryData);

            if (categoryData == null)
            {
                categoryData = new Dictionary<DependencyProperty, IWorksheetCellFormat>();
                this._cachedTableCellProperties.Add(column, categoryData);
            }
                 
            IWorksheetCellFormat dependencyData = null;

            if (!categoryData.TryGetValue(dependencyProperty, out dependencyData))
            {
                categoryData.Add(dependencyProperty, valueToCache);
            }        
        }

        /// <summary>
        /// Returns null when either the column or the property has no cached format.
        /// </summary>
        public IWorksheetCellFormat GetTableCellProperty(Column column, DependencyProperty dependencyProperty)
        {
            Dictionary<DependencyProperty, IWorksheetCellFormat> categoryData = null;
            IWorksheetCellFormat dependencyData = null;

            if (this._cachedTableCellProperties.TryGetValue(column, out categoryData))
                if (categoryData != null)
                    categoryData.TryGetValue(dependencyProperty, out dependencyData);

            return dependencyData;
        }
        #endregion //ResolveTableCell Properties

        #region ResolveColumnLayoutExportability 
        /// <summary>
        /// Caches whether or not this columnlayout will have any columns exported.
        /// </summary>
        /// <param name="columnLayout">ColumnLayout containing columns</param>
        /// <param name="isAtLeastOneColumnVisible">Whether or not there will be columns exported</param>
        internal void CacheColumnLayoutExportability(ColumnLayout columnLayout, bool isAtLeastOneColumnVisible)
        {
            // Keeps the first answer per layout, including one added by a CacheValueMiss handler
            // during a lookup.
            if (!this._columnLayoutExportability.ContainsKey(columnLayout))
            {
                this._columnLayoutExportability.Add(columnLayout, isAtLeastOneColumnVisible);
            }
        }

        /// <summary>
        /// Retrieves whether or not columns from this ColumnLayout will be exported.
        /// </summary>
        /// <param name="columnLayout">ColumnLayout to check</param>
        /// <returns>Whether or not columns from this ColumnLayout will be exported</returns>
        internal bool ResolveColumnLayoutExportability(ColumnLayout columnLayout)
        {
            // Stays false when nothing is cached even after the miss has been published.
            bool isColumnExportable = false;

            if (this._columnLayoutExportability.TryGetValue(columnLayout, out isColumnExportable))
            { }
            else
            {
                // publish the cache miss so that a handler can provide the value.
                this.OnCacheMiss(columnLayout, "ColumnLayoutExportability");
                // Read again because a CacheValueMiss handler may have called
                // CacheColumnLayoutExportability during OnCacheMiss. If none did, TryGetValue
                // leaves false.
                this._columnLayoutExportability.TryGetValue(columnLayout, out isColumnExportable);                
            }

            return isColumnExportable;
        }
        #endregion
        
        #region ResolveDataProperties
        #region ResolveIgnoreColumnProperty
        /// <summary>
        /// A null column gives false. Otherwise reads the attached IgnoreColumnProperty once,
        /// treats an unset (null) value as false, and caches the result regardless of IsAsync.
        /// </summary>
        public bool ResolveIgnoreColumnProperty(Column column)
        {
            bool retVal = false;            
            if (column != null )
            {
                if (!this._cachedIgnoreColumnValue.TryGetValue(column, out retVal))
                {
                    object val = column.GetValue(XamGridExcelExporter.IgnoreColumnProperty);
                    retVal = val != null && (bool)val;
                    this._cachedIgnoreColumnValue.Add(column, retVal);
                }
            }
            return retVal;
        }
        #endregion //ResolveIgnoreColumnProperty

        #region ResolveGenerateColumns
        /// <summary>
        /// Builds the width list and exportable column count for a layout once; a layout whose
        /// widths are already cached is skipped. For example, data columns with numeric widths 150
        /// and -1 (auto) plus one excluded column give widths [150, 100] and a count of 2.
        /// </summary>
        public void GenerateColumnWidthLists(ColumnLayout columnLayout)
        {
            List<float> columnWidths = this.TableColumnWidthsByColumnLayout(columnLayout);

            if (columnWidths == null)
            {
                int tableColumnCount = 0;
                columnWidths = new List<float>();

                // iterate the  columns in the column layout 
                foreach (Column column in columnLayout.Columns.DataColumns)
                {
                    // Only exportable columns get a table column, which keeps the count and the
                    // width list the same length.
                    if (this.ResolveColumnExportability(column))
                    {
                        tableColumnCount++;
                        ColumnWidth width = column.WidthResolved;

                        // Column widths are unset by default, possibly because a user wants the default width.
                        // In that case a default of 100 is used, otherwise
                        // the width that has been processed in the grid is assigned.
                        float defaultWidth = 100;

                        // Widths of any other type keep the default of 100.
                        if (width.WidthType == ColumnWidthType.Numeric)
                        {
                            // This value can be -1 for AutoWidth columns so make sure it is valid before assigning
                            if (width.Value > 0)
                                defaultWidth = (float)width.Value;
                        }

                        columnWidths.Add(defaultWidth);
                    }
                }

                // A layout with no exportable columns still gets one column 100 wide, so a
                // generated count is never zero.
                if (tableColumnCount == 0)
                {
                    tableColumnCount++;
                    columnWidths.Add(100);
                }

                // Both caches are written only if absent, so a count cached earlier for the layout
                // is not replaced.
                this.CacheTableColumnsCount(columnLayout, tableColumnCount);
                this.CacheTableColumnWidths(columnLayout, columnWidths);
            }
        }
        #endregion //ResolveGenerateColumns

        #region CacheGenerateColumns
        /// <summary>
        /// Keeps the first count per layout.
        /// </summary>
        public void CacheTableColumnsCount(ColumnLayout columnLayout, int count)
        {
            if (!this._tableColumnsPerColumnLayout.ContainsKey(columnLayout))
            {
                this._tableColumnsPerColumnLayout.Add(columnLayout, count);
            }
            
        }

        /// <summary>
        /// Stores the list reference itself, keeping the first list per layout.
        /// </summary>
        public void CacheTableColumnWidths(ColumnLayout columnLayout, List<float> columnWidths)
        {
            if (!this._tableColumnWidthsPerColumnLayout.ContainsKey(columnLayout))
            {
                this._tableColumnWidthsPerColumnLayout.Add(columnLayout, columnWidths);
            }
        }

        /// <summary>
        /// Reads only the cache, so GenerateColumnWidthLists or CacheTableColumnsCount must have
        /// run for the layout first.
        /// </summary>
        public int TableColumnsCountByColumnLayout(ColumnLayout columnLayout)
        {
            int returnValue = -1;

            this._tableColumnsPerColumnLayout.TryGetValue(columnLayout, out returnValue);

            return returnValue;
        }

        /// <summary>
        /// Returns null when no widths are cached, which GenerateColumnWidthLists uses to decide
        /// whether to build them.
        /// </summary>
        public List<float> TableColumnWidthsByColumnLayout(ColumnLayout columnLayout)
        {
            List<float> returnValue = null;

            this._tableColumnWidthsPerColumnLayout.TryGetValue(columnLayout, out returnValue);

            return returnValue;
        }

        #endregion //CacheGenerateColumns
        #endregion //ResolveDataProperties
        #region ResolveValue Methods
        #region ResolveHeaderVisibility
        /// <summary>
        /// Reads HeaderVisibilityResolved on the first call for a layout and returns the cached
        /// value afterwards, regardless of IsAsync.
        /// </summary>
        public Visibility ResolveHeaderVisibility(ColumnLayout columnLayout)
        {
            Visibility retVal = Visibility.Collapsed;
            if (!this._cachedHeaderVisibility.TryGetValue(columnLayout, out retVal))
            {
                retVal = columnLayout.HeaderVisibilityResolved;
                this._cachedHeaderVisibility.Add(columnLayout, retVal);
            }
            return retVal;
        }
        #endregion //ResolveHeaderVisibility

        #region ResolveFooterVisibility
        /// <summary>
        /// Same pattern as the header lookup, using FooterVisibilityResolved.
        /// </summary>
        public Visibility ResolveFooterVisibility(ColumnLayout columnLayout)
        {
            Visibility retVal = Visibility.Collapsed;
            if (!this._cachedFooterVisibility.TryGetValue(columnLayout, out retVal))
            {
                retVal = columnLayout.FooterVisibilityResolved;
                this._cachedFooterVisibility.Add(columnLayout, retVal);
            }
            return retVal;
        }
        #endregion //ResolveFooterVisibility

        #region ResolveColumnVisibility
        /// <summary>
        /// On a miss outside async mode, caches the column's Visibility and returns it. In async
        /// mode a miss returns Visibility.Visible, the default that TryGetValue leaves, so the
        /// column is treated as shown.
        /// </summary>
        public Visibility ResolveColumnVisibility(Column column)
        {
            Visibility retVal = Visibility.Visible;
            bool gotValue = this._columnVisibilityCache.TryGetValue(column, out retVal);

            if (!gotValue && !this.IsAsync )
            {
                    this.CacheColumnVisibility(column);
                    retVal = column.Visibility;
            }

            return retVal;
        }

        /// <summary>
        /// Caches the current Visibility once per column; later changes to the column are not seen
        /// until ResetCache.
        /// </summary>
        public void CacheColumnVisibility(ColumnBase c)
        {
            if (!this._columnVisibilityCache.ContainsKey(c))
            {                
                this._columnVisibilityCache.Add(c, c.Visibility);
            }
        }
        #endregion //ResolveColumnVisibility

        #region ResolveColumnFixedState
        /// <summary>
        /// Same pattern as ResolveColumnVisibility, applied to IsFixed. In async mode a miss
        /// returns the enum's default value.
        /// </summary>
        public FixedState ResolveColumnFixedState(Column column)
        {
            FixedState retVal = FixedState.None;
            bool gotValue = this._columnIsFixedCache.TryGetValue(column, out retVal);

            if (!gotValue && !this.IsAsync)
            {
                this.CacheColumnIsFixed(column);
                retVal = column.IsFixed;
            }
            return retVal;
        }

        public void CacheColumnIsFixed(Column column)
        {
            if (!this._columnIsFixedCache.ContainsKey(column))
            {
                this._columnIsFixedCache.Add(column, column.IsFixed);
            }
        }
        #endregion //ResolveColumnFixedState

        #region ResolveColumnValueConverter and Parameter
        /// <summary>
        /// On a miss outside async mode, caches both the converter and its parameter, so a later
        /// ResolveColumnValueConverterParameter finds the parameter. In async mode a miss returns
        /// null.
        /// </summary>
        public IValueConverter ResolveColumnValueConverter(Column column)
        {
            IValueConverter value = null;
            bool gotValue = this._columnValueConverters.TryGetValue(column, out value);

            if (!gotValue && !this.IsAsync)
            {
                this.CacheValueConverter(column);
                this.CacheValueConverterParameter(column);
                value = column.ValueConverter;
            }
            return value;
        }

        public void CacheValueConverter(Column column)
        {
            if (!this._columnValueConverters.ContainsKey(column))
            {
                this._columnValueConverters.Add(column, column.ValueConverter);
            }
        }

        public void CacheValueConverterParameter(Column column)
        {
            if (!this._columnValueConverterParameters.ContainsKey(column))
            {
                this._columnValueConverterParameters.Add(column, column.ValueConverterParameter);
            }
        }

        /// <summary>
        /// Returns the cached parameter. On a miss it caches the column's parameter, ignoring
        /// IsAsync.
        /// </summary>
        public object ResolveColumnValueConverterParameter(Column column)
        {
            object parameter = null;
            bool gotValue = this._columnValueConverterParameters.TryGetValue(column, out parameter);

            if (!gotValue)
                this.CacheValueConverterParameter(column);

            return parameter;
        }
        #endregion //ResolveColumnValueConverter and Parameter

        #region ResolveColumnFormatString
        /// <summary>
        /// Caches FormatString only for TextColumn instances; other column types are not stored.
        /// </summary>
        public void CacheColumnFormatString(Column column)
        {
            TextColumn c = column as TextColumn;
            if (c != null)
            {
                if (!this._columnFormatStrings.ContainsKey(column))
                {
                    this._columnFormatStrings.Add(column, c.FormatString);
                }
            }
        }

        /// <summary>
        /// Columns that are not TextColumn always give null. For a TextColumn, a miss outside async
        /// mode caches and returns FormatString, while a miss in async mode returns null.
        /// </summary>
        public string ResolveColumnFormatString(Column column)
        {
            string formatString = null;
            TextColumn c = column as TextColumn;
            if (c != null)
            {
                bool gotValue = this._columnFormatStrings.TryGetValue(column, out formatString);
                if (!gotValue && !this.IsAsync)
                {
                    this.CacheColumnFormatString(column);
                    formatString = c.FormatString;
                }
            }
            return formatString;
        }
        #endregion //CacheColumnFormatString
        #endregion //ResolveValue Methods
        #endregion


        #endregion //Public Methods

        #region Private Methods

        /// <summary>
        /// Raises CacheValueMiss synchronously with the missing key and the cache name, so handlers
        /// can fill the cache before the caller reads it again. Does nothing when there are no
        /// subscribers.
        /// </summary>
        protected void OnCacheMiss(object sourceObject, string cacheMissed)
        {
            // see if we have any subscribers
            if (this._cacheValueMiss != null)
            {
                // create the args
                CacheMissEventArgs args = new CacheMissEventArgs();

                args.SourceObject = sourceObject;
                args.CacheMissed = cacheMissed;


                // raise the event
                this._cacheValueMiss(this, args);

               
            }
        }

        /// <summary>
        /// Explicit accessors combine and remove handlers on the private delegate that OnCacheMiss
        /// invokes.
        /// </summary>
        public event EventHandler<CacheMissEventArgs> CacheValueMiss
        {
            add
            {
                this._cacheValueMiss = (EventHandler<CacheMissEventArgs>)Delegate.Combine(this._cacheValueMiss, value);
            }
            remove
            {
                this._cacheValueMiss = (EventHandler<CacheMissEventArgs>)Delegate.Remove(this._cacheValueMiss, value);
            }
        }
        #endregion //Private Methods
        

        #endregion //Methods

    }
    #endregion //ExcelExportCache

    #region CacheMissEventArgs
    /// <summary>
    /// Tells a CacheValueMiss handler which cache missed and for which key object. The setters are
    /// internal, so only this assembly fills them.
    /// </summary>
    internal class CacheMissEventArgs : EventArgs
    {
        /// <summary>
        /// Name of the missed cache, for example "ColumnLayoutExportability" from
        /// ResolveColumnLayoutExportability.
        /// </summary>
        public string CacheMissed
        {
            get;
            internal set;
        }

        /// <summary>
        /// The key that was not found, such as the ColumnLayout passed to
        /// ResolveColumnLayoutExportability.
        /// </summary>
        public object SourceObject
        {
            get;
            internal set;
        }
        
    }
    #endregion //CacheMissEventArgs

}
