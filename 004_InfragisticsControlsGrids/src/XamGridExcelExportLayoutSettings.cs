#region Using directives.

using System.Windows;
using Infragistics.Documents.Excel;

#endregion // Using directives.

namespace Infragistics.Controls.Grids
{
    #region XamGridExcelExportLayoutSettings
	/// <summary>
	/// Represents the settings to use to appearance data when exporting a XamGrid to a workbook
	/// </summary>
    public class XamGridExcelExportLayoutSettings : DependencyObject
    {
        #region XamGridExcelExportLayoutSettings
        /// <summary>
        /// Initializes a new instance of the <see cref="XamGridExcelExportLayoutSettings"/> class
        /// </summary>
        public XamGridExcelExportLayoutSettings()
        {
        }
        #endregion // XamGridExcelExportLayoutSettings


        #region Properties

        #region Public Properties

        #region HeaderRowCellFormat
        /// <summary>
        /// DependencyProperty representation of the
        /// <see cref="HeaderRowCellFormat"/> property.
        /// </summary>
        public static readonly DependencyProperty HeaderRowCellFormatProperty = DependencyProperty.Register(
            "HeaderRowCellFormat",
            typeof(WorksheetCellFormatSettings),
            typeof(XamGridExcelExportLayoutSettings),
            null);

        /// <summary>
        /// Gets the <see cref="WorksheetCellFormatSettings"/> to apply to each header 
        /// </summary>
        /// <remarks>If null, then the settings of the exported header will be used</remarks>
        public WorksheetCellFormatSettings HeaderRowCellFormat
        {
            get
            {
                // The cast holds because the property is registered with type
                // WorksheetCellFormatSettings; with no metadata the default is null, which means
                // the exported header's own settings are used.
                return (WorksheetCellFormatSettings)this.GetValue(HeaderRowCellFormatProperty);
            }
            set
            {
                // Setting null (the registered default) clears any override so the header keeps
                // the settings it was exported with.
                this.SetValue(HeaderRowCellFormatProperty, value);
            }
        }
        #endregion // HeaderRowCellFormat

        #region DataRowCellFormat
        /// <summary>
        /// DependencyProperty representation of the
        /// <see cref="DataRowCellFormat"/> property.
        /// </summary>
        public static readonly DependencyProperty DataRowCellFormatProperty = DependencyProperty.Register(
            "DataRowCellFormat",
            typeof(WorksheetCellFormatSettings),
            typeof(XamGridExcelExportLayoutSettings),
            null);

        /// <summary>
        /// Gets the <see cref="WorksheetCellFormatSettings"/> to apply to the exported data
        /// </summary>
        /// <remarks>If null, then the settings of the exported data will be used</remarks>
        public WorksheetCellFormatSettings DataRowCellFormat
        {
            get
            {
                // Registered with null metadata, so this returns null until set; null leaves the
                // exported data cells with their own formatting.
                return (WorksheetCellFormatSettings)this.GetValue(DataRowCellFormatProperty);
            }
            set
            {
                // Going through SetValue rather than a field lets the format be bound or styled
                // like any other dependency property.
                this.SetValue(DataRowCellFormatProperty, value);
            }
        }
        #endregion // DataRowCellFormat

        #region FooterRowCellFormat
        /// <summary>
        /// DependencyProperty representation of the
        /// <see cref="FooterRowCellFormat"/> property.
        /// </summary>
        public static readonly DependencyProperty FooterRowCellFormatProperty = DependencyProperty.Register(
            "FooterRowCellFormat",
            typeof(WorksheetCellFormatSettings),
            typeof(XamGridExcelExportLayoutSettings),
            null);

        /// <summary>
        /// Gets the <see cref="WorksheetCellFormatSettings"/> to apply to footer cells
        /// </summary>
        /// <remarks>If null, then the settings of the exported footer will be used</remarks>
        public WorksheetCellFormatSettings FooterRowCellFormat
        {
            get
            {
                // Null by default, in which case footer cells keep the settings they were exported
                // with.
                return (WorksheetCellFormatSettings)this.GetValue(FooterRowCellFormatProperty);
            }
            set
            {
                // Assigning null restores the default of using the exported footer's own settings.
                this.SetValue(FooterRowCellFormatProperty, value);
            }
        }
        #endregion // FooterRowCellFormat

        #region GroupByRowCellFormat
        /// <summary>
        /// DependencyProperty representation of the
        /// <see cref="GroupByRowCellFormat"/> property.
        /// </summary>
        public static readonly DependencyProperty GroupByRowCellFormatProperty = DependencyProperty.Register(
            "GroupByRowCellFormat",
            typeof(WorksheetCellFormatSettings),
            typeof(XamGridExcelExportLayoutSettings),
            null);

        /// <summary>
        /// Gets the <see cref="WorksheetCellFormatSettings"/> to apply to the group by rows
        /// </summary>
        /// <remarks>If null, then the settings of the exported group by row will be used</remarks>
        public WorksheetCellFormatSettings GroupByRowCellFormat
        {
            get
            {
                // Null by default, in which case group by rows keep the settings they were
                // exported with.
                return (WorksheetCellFormatSettings)this.GetValue(GroupByRowCellFormatProperty);
            }
            set
            {
                // Assigning null restores the default of using the exported group by row's own
                // settings.
                this.SetValue(GroupByRowCellFormatProperty, value);
            }
        }
        #endregion // GroupByRowCellFormat

        #region ColumnLayoutHeaderRowCellFormat
        /// <summary>
        /// DependencyProperty representation of the
        /// <see cref="ColumnLayoutHeaderRowCellFormat"/> property.
        /// </summary>
        public static readonly DependencyProperty ColumnLayoutHeaderRowCellFormatProperty = DependencyProperty.Register(
            "ColumnLayoutHeaderRowCellFormat",
            typeof(WorksheetCellFormatSettings),
            typeof(XamGridExcelExportLayoutSettings),
            null);

        /// <summary>
        /// Gets the <see cref="WorksheetCellFormatSettings"/> to apply to the add column layout headers
        /// </summary>
        /// <remarks>If null, then the settings of the exported column layout header will be used</remarks>
        public WorksheetCellFormatSettings ColumnLayoutHeaderRowCellFormat
        {
            get
            {
                // Null by default, in which case column layout headers keep the settings they were
                // exported with.
                return (WorksheetCellFormatSettings)this.GetValue(ColumnLayoutHeaderRowCellFormatProperty);
            }
            set
            {
                // Assigning null restores the default of using the exported column layout header's
                // own settings.
                this.SetValue(ColumnLayoutHeaderRowCellFormatProperty, value);
            }
        }
        #endregion // ColumnLayoutHeaderRowCellFormat

        #endregion // Public Properties

        #endregion // Properties
    }
    #endregion // XamGridExcelExportLayoutSettings
}
