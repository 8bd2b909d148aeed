namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A data source read by a SQL query through an ADO.NET provider.
    /// </summary>
    public class SqlDataSource : DataSource
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "SqlDataSource", DataTypeKind.Entity, typeof(SqlDataSource), typeof(DataSource), null, t => new SqlDataSource(), null, null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string ConnectionString { get; set; }

        /// <summary>
        /// Gets or sets the name of the connection to take when the connection string is left empty.
        /// </summary>
        public string ConnectionName { get; set; }

        public ConnectionLocation ConnectionLocation { get; set; }

        /// <summary>
        /// Gets or sets the invariant name of the ADO.NET provider.
        /// </summary>
        public string DataProvider { get; set; }

        /// <summary>
        /// Gets or sets the query; its parameters are written @Name.
        /// </summary>
        public string Query { get; set; }
    }
}
