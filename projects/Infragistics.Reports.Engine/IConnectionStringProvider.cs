namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// Gives the connection strings of the report's SQL data sources.
    /// </summary>
    internal interface IConnectionStringProvider : IEngineService
    {
        /// <summary>
        /// Returns the connection named <paramref name="connectionString"/> at the given location, or null.
        /// </summary>
        ConnectionStringData GetConnectionString(string connectionString, ConnectionLocation location);
    }
}
