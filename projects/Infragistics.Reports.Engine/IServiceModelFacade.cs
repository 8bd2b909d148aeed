/*
 * Gives each engine service a named property, covering the service model, configuration, storage
 * and session, fragments and pages, data sources, expression parsing, planning and evaluation, and
 * text measuring. Callers therefore reach a service by name instead of looking it up by type.
 * RegisterService and GetService are the generic, type-keyed route to the same kind of services.
 */
namespace Infragistics.Reports.Engine
{
    using Infragistics.Reports.Expressions;

    /// <summary>
    /// Lazy access to the engine's services, for the services and processors that use them.
    /// </summary>
    internal interface IServiceModelFacade
    {
        IServiceModelManager ServiceModel { get; }

        IServiceModelConfiguration Configuration { get; }

        IMefCatalogs MefCatalogs { get; }

        IErrorManager ErrorManager { get; }

        ICancellationManager CancelationStatus { get; }

        IReportModelManager ReportModel { get; }

        IReportStorage ReportStorage { get; }

        IReportInstanceSession ReportSession { get; }

        IMappedResourcesManager ResourcesManager { get; }

        ISerializedDataSourcesManager SerializedDatasManager { get; }

        IFragmentsManager FragmentsManager { get; }

        IFragmentPaginator FragmentPaginator { get; }

        IPagesManager PagesManager { get; }

        IConnectionStringProvider ConnectionStringProvider { get; }

        IEvaluationContext EvaluationContext { get; }

        IExpressionParser Parser { get; }

        IReportDataSourceManager DataSourceManager { get; }

        IPlanner Planner { get; }

        IPlanSchemaManager SchemaManager { get; }

        IBindingManager BindingManager { get; }

        IExpressionEvaluator ExpressionEvaluator { get; }

        IRuntimeServices RuntimeServices { get; }

        ITextMeasurer TextMeasurer { get; }

        IReportInstanceModelBuilder ReportBuilder { get; }

        IControlModelManager ControlModel { get; }

        /// <summary>
        /// Both generic methods are constrained to IEngineService, so only engine service types can
        /// be registered or fetched this way.
        /// </summary>
        void RegisterService<TService>(TService service) where TService : IEngineService;

        TService GetService<TService>() where TService : IEngineService;
    }
}
