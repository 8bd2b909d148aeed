namespace Infragistics.Reports
{
    /// <summary>
    /// Where a SQL data source takes its connection from: its own connection string, or one named in the configuration.
    /// </summary>
    public enum ConnectionLocation
    {
        ConnectionString,
        Configuration
    }

    /// <summary>
    /// A connection string with the name of its ADO.NET provider.
    /// </summary>
    public class ConnectionStringData
    {
        public string ConnectionString { get; set; }

        public string ProviderName { get; set; }
    }
}
