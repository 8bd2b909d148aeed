/*
 * Execute picks the ADO.NET factory named by the data source, falling back to the SQL Server
 * client. It opens a connection and binds every distinct @name in the query to the report-scope
 * context item of that name. It builds a record type from the reader's columns, then fills a typed
 * list of up to the requested number of rows. ItemInfo is filled during Execute, so it describes
 * the record type only after a call.
 */
namespace Infragistics.Reports.Engine.Data
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Linq;
    using System.Reflection.Emit;
    using System.Text.RegularExpressions;
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// Reads the records of a SQL data source through its ADO.NET provider, its query parameters set from the
    /// report's parameters of the same name. The records are of a type built at run time, one property per column.
    /// </summary>
    internal class SqlReportDataProvider : IReportDataProvider
    {
        private readonly SqlDataSource _dataSource;
        private readonly IEvaluationContext _evaluationContext;

        public SqlReportDataProvider(SqlDataSource dataSource, IEvaluationContext evaluationContext)
        {
            this._dataSource = dataSource;
            this._evaluationContext = evaluationContext;
            this.ItemInfo = new DataItemTypeInfo();
        }

        public IEnumerable<string> ParameterNamesInQuery
        {
            // Example: "WHERE a=@id OR b=@id AND c=@name" gives ["id", "name"]; a null query gives
            // no names.
            get { return Regex.Matches(this._dataSource.Query ?? string.Empty, @"@(\w+)").Cast<Match>().Select(m => m.Groups[1].Value).Distinct().ToList(); }
        }

        public DataItemTypeInfo ItemInfo { get; private set; }

        public IEnumerable Execute()
        {
            // long.MaxValue places no practical limit on the rows read.
            return this.Execute(long.MaxValue);
        }

        public IEnumerable Execute(long recordsToFetch)
        {
            var factory = DbProviderFactories.GetFactory(string.IsNullOrEmpty(this._dataSource.DataProvider) ? "System.Data.SqlClient" : this._dataSource.DataProvider);
            using (var connection = factory.CreateConnection())
            {
                connection.ConnectionString = this._dataSource.ConnectionString;
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = this._dataSource.Query;
                    var parameters = this._evaluationContext.GetScopeItems(ContextScope.Report);
                    foreach (var name in this.ParameterNamesInQuery)
                    {
                        var parameter = command.CreateParameter();
                        parameter.ParameterName = "@" + name;
                        ContextItem value;
                        // A name absent from the report scope, or an item whose value is null,
                        // binds DBNull.Value; ADO.NET sends SQL NULL only for DBNull, not for a
                        // null Value.
                        parameter.Value = parameters.TryGetValue(name, out value) ? value.Value() ?? System.DBNull.Value : System.DBNull.Value;
                        command.Parameters.Add(parameter);
                    }

                    using (var reader = command.ExecuteReader())
                    {
                        var builder = DynamicDataTypeHelper.GenerateDynamicDataTypeBuilder();
                        // Each column adds one property with the reader's name and CLR type, so
                        // column names must be usable as property names.
                        for (var i = 0; i < reader.FieldCount; i++)
                        {
                            this.ItemInfo.AddFieldType(reader.GetName(i), reader.GetFieldType(i));
                            DynamicDataTypeHelper.GenerateDynamicProperty(builder, reader.GetName(i), reader.GetFieldType(i));
                        }

                        this.ItemInfo.DataItemType = builder.CreateType();
                        var records = (IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(this.ItemInfo.DataItemType));
                        // The count is checked before Read, so no extra row is consumed once the
                        // limit is reached. A limit of 10 stops at 10 rows; a limit of 0 returns
                        // an empty list that still has the built record type.
                        while (records.Count < recordsToFetch && reader.Read())
                        {
                            var record = System.Activator.CreateInstance(this.ItemInfo.DataItemType);
                            for (var i = 0; i < reader.FieldCount; i++)
                            {
                                // DBNull columns are skipped, leaving the property at its default:
                                // null for reference types, zero or false for value types.
                                if (!reader.IsDBNull(i))
                                {
                                    this.ItemInfo.DataItemType.GetProperty(reader.GetName(i)).SetValue(record, reader.GetValue(i), null);
                                }
                            }

                            records.Add(record);
                        }

                        // The list is fully built before returning, and leaving the using blocks
                        // then disposes the reader, command and connection.
                        return records;
                    }
                }
            }
        }
    }
}
