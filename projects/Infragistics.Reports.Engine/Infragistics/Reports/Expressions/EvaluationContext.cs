namespace Infragistics.Reports.Expressions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using Infragistics.Reports.Engine;

    /// <summary>
    /// The evaluation context of a report session: the globals, the report's parameters, and the data source and
    /// record that field references read.
    /// </summary>
    [Export(typeof(IEngineService))]
    [ExportMetadata("ServiceType", typeof(IEvaluationContext))]
    internal class EvaluationContext : IEvaluationContext
    {
        private readonly Dictionary<string, ContextItem> _parameters = new Dictionary<string, ContextItem>(StringComparer.OrdinalIgnoreCase);

        public EvaluationContext()
        {
            this.Globals = new Globals();
        }

        public Globals Globals { get; private set; }

        public DataSource ActiveDataSource { get; set; }

        public IReportDataSourceAccessor DataSourceAccessor { get; set; }

        public bool IsInPostProcessingStep { get; set; }

        public IDictionary<string, ContextItem> GetScopeItems(ContextScope scope)
        {
            return this._parameters;
        }

        public void AddParameter(Parameter parameter)
        {
            this._parameters[parameter.Name] = new ContextItem(parameter.Name, () => parameter.Value);
        }
    }

    /// <summary>
    /// Readies the evaluation context of a session before its report is validated and built.
    /// </summary>
    internal static class EvaluationContextFactory
    {
        public static void Configure(IServiceModelManager serviceModel)
        {
            var context = serviceModel.GetService<IEvaluationContext, IServiceModelManager>();
            context.Globals.Culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            context.ActiveDataSource = null;
            context.DataSourceAccessor = null;
            context.IsInPostProcessingStep = false;
        }
    }
}
