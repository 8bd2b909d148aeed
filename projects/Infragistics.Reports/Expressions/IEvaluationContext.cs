namespace Infragistics.Reports.Expressions
{
    using Infragistics.Reports.Engine;

    /// <summary>
    /// The state that expressions are evaluated in: the active data source, its accessor and the globals.
    /// </summary>
    public interface IEvaluationContext : IEngineService
    {
        Globals Globals { get; }

        DataSource ActiveDataSource { get; set; }

        IReportDataSourceAccessor DataSourceAccessor { get; set; }

        bool IsInPostProcessingStep { get; set; }

        /// <summary>
        /// Gets the names of a scope, by name.
        /// </summary>
        System.Collections.Generic.IDictionary<string, ContextItem> GetScopeItems(ContextScope scope);

        /// <summary>
        /// Makes a parameter of the report known to expressions (Parameters.Name).
        /// </summary>
        void AddParameter(Parameter parameter);
    }
}
