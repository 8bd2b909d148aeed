namespace Infragistics.Reports
{
    using System.Collections.Generic;

    /// <summary>
    /// Supplies the data of a report's data sources at run time. An implementation is exported with
    /// <see cref="ReportDataSourceExportAttribute"/>, whose ReportSearchPattern tells which reports it serves.
    /// </summary>
    public interface IReportDataSourceProvider
    {
        /// <summary>
        /// Returns the data (an enumerable of records, or one record) of the named data source, or null when this
        /// provider does not hold it.
        /// </summary>
        object GetDataSource(string dataSourceName, IDictionary<string, ParameterValue> parameters);
    }

    /// <summary>
    /// The export metadata of an <see cref="IReportDataSourceProvider"/>.
    /// </summary>
    public interface IReportDataSourceProviderCapabilities
    {
        /// <summary>
        /// Gets the regular expression matched against the report's name.
        /// </summary>
        string ReportSearchPattern { get; }
    }

    /// <summary>
    /// The export metadata of a provider of database connections.
    /// </summary>
    public interface IReportDbConnectionProviderCapabilities
    {
        /// <summary>
        /// Gets the regular expression matched against the report's name.
        /// </summary>
        string ReportSearchPattern { get; }
    }

    /// <summary>
    /// The name and value of a report parameter, as handed to the data source providers.
    /// </summary>
    public class ParameterValue
    {
        public string Name { get; set; }

        public object Value { get; set; }
    }
}
