namespace Infragistics.Reports
{
    /// <summary>
    /// A report item that repeats over the records of a data source (a table, a chart, the report itself).
    /// </summary>
    public interface IDataRegion
    {
        /// <summary>
        /// Gets the name of the data source the region reads.
        /// </summary>
        string DataSourceName { get; }

        /// <summary>
        /// Gets whether the region reads the records of the current group of its container (an invoice per group)
        /// instead of its whole data source.
        /// </summary>
        bool InvoiceMode { get; }

        /// <summary>
        /// Gets the region as a report item.
        /// </summary>
        ReportItem ReportItem { get; }
    }
}
