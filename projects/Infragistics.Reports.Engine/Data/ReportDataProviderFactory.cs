namespace Infragistics.Reports.Engine.Data
{
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// Creates the provider that reads the records of a data source of the report definition.
    /// </summary>
    internal static class ReportDataProviderFactory
    {
        public static IReportDataProvider CreateReportDataProvider(DataSource dataSource, IEvaluationContext evaluationContext)
        {
            var sqlDataSource = dataSource as SqlDataSource;
            if (sqlDataSource != null)
            {
                return new SqlReportDataProvider(sqlDataSource, evaluationContext);
            }

            throw new UnknownDataSourceException(SR.UnknownDataSourceTypeErrorMsg(dataSource.Name, dataSource.GetType().FullName));
        }
    }
}
