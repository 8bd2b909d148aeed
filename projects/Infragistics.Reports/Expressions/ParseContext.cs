namespace Infragistics.Reports.Expressions
{
    using System.Collections.Generic;
    using Infragistics.Reports.Engine;

    /// <summary>
    /// The context a parser works in: the evaluation context whose names (parameters, globals) expressions may use,
    /// its own active data source that bare field names refer to, and whether field references outside an aggregate
    /// are to read as the first value of the group.
    /// </summary>
    public class ParseContext : IEvaluationContext
    {
        private readonly IEvaluationContext _evaluationContext;

        public ParseContext(IEvaluationContext evaluationContext)
        {
            this._evaluationContext = evaluationContext;
            this.ActiveDataSource = evaluationContext == null ? null : evaluationContext.ActiveDataSource;
        }

        public DataSource ActiveDataSource { get; set; }

        public bool ReplaceMembersWithAggregates { get; set; }

        public Globals Globals
        {
            get { return this._evaluationContext == null ? null : this._evaluationContext.Globals; }
        }

        public IReportDataSourceAccessor DataSourceAccessor
        {
            get { return this._evaluationContext == null ? null : this._evaluationContext.DataSourceAccessor; }
            set { this._evaluationContext.DataSourceAccessor = value; }
        }

        public bool IsInPostProcessingStep
        {
            get { return this._evaluationContext != null && this._evaluationContext.IsInPostProcessingStep; }
            set { this._evaluationContext.IsInPostProcessingStep = value; }
        }

        public IDictionary<string, ContextItem> GetScopeItems(ContextScope scope)
        {
            return this._evaluationContext == null ? new Dictionary<string, ContextItem>() : this._evaluationContext.GetScopeItems(scope);
        }

        public void AddParameter(Parameter parameter)
        {
            this._evaluationContext.AddParameter(parameter);
        }
    }
}
