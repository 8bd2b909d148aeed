/*
 * Gives an engine service typed access to the other engine services through one shared service
 * model manager. Each property fetches its service on first read with GetService keyed by the
 * TConsumer type argument, then keeps it in a private field so later reads return the same
 * instance. RegisterService and GetService pass straight through to the manager, and GetService
 * results are not cached. Derived services such as the control model manager pass their own
 * interface as TConsumer, so the manager receives it as the consumer of every lookup made here.
 */
using Infragistics.Reports.Engine.Data;
using Infragistics.Reports.Expressions;
using Infragistics.Reports.Instance;

namespace Infragistics.Reports.Engine
{
    /// <summary>
    /// TConsumer is used only as the second type argument of each GetService call; it is not
    /// constrained.
    /// </summary>
    internal class ServiceModelFacade<TConsumer> : IServiceModelFacade
    {
        #region Constructor
        internal ServiceModelFacade(IServiceModelManager serviceModel)
        {
            // The manager is the one required dependency; every other service is fetched from it
            // later.
            DataContract.NotNull(serviceModel, "serviceModel");
            this._serviceModel = serviceModel;
        }
        #endregion

        /// <summary>
        /// Each field below stays null until its property is first read and is never reset after
        /// that.
        /// </summary>
        private readonly IServiceModelManager _serviceModel;
        private IServiceModelConfiguration _configuration;
        private IMefCatalogs _mefCatalogs;
        private IErrorManager _errorManager;
        private IReportModelManager _reportModel;
        private IReportStorage _reportStorage;
        private IConnectionStringProvider _connectionStringProvider;
        private IMappedResourcesManager _resourcesManager;
        private ISerializedDataSourcesManager _serializedDataManager;
        private IReportInstanceSession _reportInstanceSession;
        private IFragmentsManager _fragmentsManager;
        private IFragmentPaginator _fragmentPaginator;
        private IPagesManager _pagesManager;
        private IEvaluationContext _context;
        private ICancellationManager _cancellation;
        private IExpressionParser _parser;
        private IReportDataSourceManager _dataSourceManager;
        private IPlanner _planner;
        private IPlanSchemaManager _planSchemaManager;
        private IBindingManager _bindingManager;
        private IExpressionEvaluator _expressionEvaluator;
        private IRuntimeServices _runtimeServices;
        private ITextMeasurer _textMeasurer;
        private IReportInstanceModelBuilder _reportBuilder;
        private IControlModelManager _controlModel;

        #region IServiceModelFacade Implementation

        public IServiceModelManager ServiceModel
        {
            get
            {
                return this._serviceModel;
            }
        }

        public IServiceModelConfiguration Configuration
        {
            get
            {
                // The ?? assignment stores the first non-null result; a null result is returned
                // but not stored, so the next read asks the manager again.
                return this._configuration ?? (this._configuration = ServiceModel.GetService<IServiceModelConfiguration, TConsumer>());
            }
        }

        public IMefCatalogs MefCatalogs
        {
            get
            {
                // The same lazy pattern is repeated for each property; in every case the service
                // type is the first type argument and TConsumer the second.
                return this._mefCatalogs ?? (this._mefCatalogs = ServiceModel.GetService<IMefCatalogs, TConsumer>());
            }
        }

        public IErrorManager ErrorManager
        {
            get
            {
                return this._errorManager ?? (this._errorManager = ServiceModel.GetService<IErrorManager, TConsumer>());
            }
        }

        public ICancellationManager CancelationStatus
        {
            get
            {
                // Backed by _cancellation; after the first read it returns the same instance for
                // the facade's lifetime.
                return this._cancellation ?? (this._cancellation = ServiceModel.GetService<ICancellationManager, TConsumer>());
            }
        }

        public IReportModelManager ReportModel
        {
            get
            {
                return this._reportModel ?? (this._reportModel = ServiceModel.GetService<IReportModelManager, TConsumer>());
            }
        }

        public IReportStorage ReportStorage
        {
            get
            {
                return this._reportStorage ?? (this._reportStorage = ServiceModel.GetService<IReportStorage, TConsumer>());
            }
        }

        public IReportInstanceSession ReportSession
        {
            get
            {
                // Cached per facade, so each facade instance makes its own first lookup even when
                // others have already fetched the service.
                return this._reportInstanceSession ?? (this._reportInstanceSession = ServiceModel.GetService<IReportInstanceSession, TConsumer>());
            }
        }

        public IMappedResourcesManager ResourcesManager
        {
            get
            {
                return this._resourcesManager ?? (this._resourcesManager = ServiceModel.GetService<IMappedResourcesManager, TConsumer>());
            }
        }

        public ISerializedDataSourcesManager SerializedDatasManager
        {
            get
            {
                return this._serializedDataManager ?? (this._serializedDataManager = ServiceModel.GetService<ISerializedDataSourcesManager, TConsumer>());
            }
        }

        public IFragmentsManager FragmentsManager
        {
            get
            {
                return this._fragmentsManager ?? (this._fragmentsManager = ServiceModel.GetService<IFragmentsManager, TConsumer>());
            }
        }

        public IFragmentPaginator FragmentPaginator
        {
            get
            {
                return this._fragmentPaginator ?? (this._fragmentPaginator = ServiceModel.GetService<IFragmentPaginator, TConsumer>());
            }
        }

        public IPagesManager PagesManager
        {
            get
            {
                return this._pagesManager ?? (this._pagesManager = ServiceModel.GetService<IPagesManager, TConsumer>());
            }
        }

        public IConnectionStringProvider ConnectionStringProvider
        {
            get
            {
                return this._connectionStringProvider ?? (this._connectionStringProvider = ServiceModel.GetService<IConnectionStringProvider, TConsumer>());
            }
        }

        public IEvaluationContext EvaluationContext
        {
            get
            {
                // Like the others, fetched once per facade; a later change in what the manager
                // would return is not seen here.
                return this._context ?? (this._context = ServiceModel.GetService<IEvaluationContext, TConsumer>());
            }
        }

        public IExpressionParser Parser
        {
            get
            {
                return this._parser ?? (this._parser = ServiceModel.GetService<IExpressionParser, TConsumer>());
            }
        }

        public IReportDataSourceManager DataSourceManager
        {
            get
            {
                return this._dataSourceManager ?? (this._dataSourceManager = ServiceModel.GetService<IReportDataSourceManager, TConsumer>());
            }
        }

        public IPlanner Planner
        {
            get
            {
                // Cached after the first read, like every other property here.
                return this._planner ?? (this._planner = ServiceModel.GetService<IPlanner, TConsumer>());
            }
        }

        public IPlanSchemaManager SchemaManager
        {
            get
            {
                return this._planSchemaManager ?? (this._planSchemaManager = ServiceModel.GetService<IPlanSchemaManager, TConsumer>());
            }
        }

        public IBindingManager BindingManager
        {
            get
            {
                return this._bindingManager ?? (this._bindingManager = ServiceModel.GetService<IBindingManager, TConsumer>());
            }
        }

        public IExpressionEvaluator ExpressionEvaluator
        {
            get
            {
                return this._expressionEvaluator ?? (this._expressionEvaluator = ServiceModel.GetService<IExpressionEvaluator, TConsumer>());
            }
        }

        public IRuntimeServices RuntimeServices
        {
            get
            {
                return this._runtimeServices ?? (this._runtimeServices = ServiceModel.GetService<IRuntimeServices, TConsumer>());
            }
        }

        public ITextMeasurer TextMeasurer
        {
            get
            {
                // Fetched only on first read, so a facade that never measures text never asks the
                // manager for this service.
                return this._textMeasurer ?? (this._textMeasurer = ServiceModel.GetService<ITextMeasurer, TConsumer>());
            }
        }

        public IReportInstanceModelBuilder ReportBuilder
        {
            get
            {
                return this._reportBuilder ?? (this._reportBuilder = ServiceModel.GetService<IReportInstanceModelBuilder, TConsumer>());
            }
        }

        public IControlModelManager ControlModel
        {
            get
            {
                // When TConsumer is IControlModelManager, this asks the manager for the manager's
                // own interface type.
                return this._controlModel ?? (this._controlModel = ServiceModel.GetService<IControlModelManager, TConsumer>());
            }
        }

        /// <summary>
        /// Only forwards to the manager and clears no cached field, so a property already read
        /// keeps returning its earlier instance after a new registration of the same service type.
        /// </summary>
        public void RegisterService<TService>(TService service) where TService : IEngineService
        {
            ServiceModel.RegisterService<TService>(service);
        }

        /// <summary>
        /// Unlike the properties, this goes to the manager on every call; ControlModelManager keeps
        /// its own field for the resolver it fetches this way.
        /// </summary>
        public TService GetService<TService>() where TService : IEngineService
        {
            return ServiceModel.GetService<TService, TConsumer>();
        }
        #endregion
    }
}
