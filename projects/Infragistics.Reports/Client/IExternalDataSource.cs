namespace Infragistics.Reports.Client
{
    using System.Collections;

    /// <summary>
    /// Data that the application hands to a locally processed report for one of its data sources.
    /// </summary>
    public interface IExternalDataSource
    {
        /// <summary>
        /// Gets the name of the report's data source that the data fills (compared without regard to case).
        /// </summary>
        string DataSourceName { get; }

        /// <summary>
        /// Gets the records.
        /// </summary>
        IEnumerable Data { get; }
    }
}
