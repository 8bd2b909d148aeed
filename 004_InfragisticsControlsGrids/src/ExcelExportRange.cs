namespace Infragistics.Controls.Grids
{
    #region ExcelExportRange

    /// <summary>
    /// Defines a set of values that indicate the verbosity of the export
    /// </summary>
    public enum ExcelExportRange
    {
        /// <summary>
        /// Indicates to all the data to the underlaying data source
        /// </summary>
        All,
        /// <summary>
        /// Indicates to export the data in the current page only
        /// </summary>
        CurrentPage
    }

    #endregion // ExcelExportRange
}
