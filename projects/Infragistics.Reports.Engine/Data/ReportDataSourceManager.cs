/*
 * Resolves report data sources by name or DataSource and caches one result per DataSource key
 * until RemoveReportDataSources clears the cache. On a cache miss it tries three sources in order:
 * configured external data whose name matches case-insensitively, then runtime providers whose
 * report-name pattern matches the current report, and finally a data provider built from the
 * definition and executed. Each source it finds is wrapped in a MemoryReportDataSource, which
 * loads all of its records at construction. Failures are logged. InternalEngineException is
 * rethrown unchanged, and contract mismatches and other exceptions are wrapped in
 * EngineDataException. The query parameter names of a data source are extracted by parsing each
 * parameter value as an expression.
 */
#region Usings

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Primitives;
using Infragistics.Reports.Expressions;
using Infragistics.Reports.Logging;

#endregion // Usings

namespace Infragistics.Reports.Engine.Data
{
    [Export(typeof(IEngineService))]
    [ExportMetadata("ServiceType", typeof(IReportDataSourceManager))]
    internal class ReportDataSourceManager : ServiceModelFacade<IReportDataSourceManager>, IReportDataSourceManager
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ReportDataSourceManager"/> class.
        /// </summary>
        /// <param name="serviceModel">The service model.</param>
        [ImportingConstructor]
        public ReportDataSourceManager(IServiceModelManager serviceModel) : base(serviceModel)
        {
        }

        #endregion // Constructors

        #region Public methods

        /// <summary>
        /// Gets the report data source based on the specified data source name.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <returns>Initialized report data source.</returns>
        public IReportDataSource GetReportDataSource(string dataSourceName)
        {
            // By-name lookup resolves the data source and uses the same priority order and cache
            // as the DataSource overload.
            DataSource dataSource = ReportModel.GetDataSourceByName(dataSourceName);

            // A null dataSource (unknown name) yields null, as in the DataSource overload.
            return GetReportDataSource(dataSource);
        }

        /// <summary>
        /// Gets the query parameter names.
        /// </summary>
        /// <param name="dataSourceName">Name of the data source.</param>
        /// <returns>The names of the query parameters, or null if the data source is not found.</returns>
        public IEnumerable<string> GetQueryParameterNames(string dataSourceName)
        {
            // Unlike GetReportDataSource, this looks the name up directly and does not touch the
            // cache.
            DataSource dataSource = ReportModel.GetDataSourceByName(dataSourceName);

            if (dataSource != null)
            {
                // Each parameter value is parsed, and values that fail to parse are dropped
                // silently. Only member-access expressions contribute, and each gives the
                // identifier of its first member. ToList runs the parsing now, and duplicate names
                // are kept.
                return dataSource
                    .Parameters.Select(queryParameter => Parser.ParseExpression(queryParameter.Value))
                    .Where(parseResult => !parseResult.Errors.Any())
                    .Select(parseResult => parseResult.Expression)
                    .OfType<MemberAccessExpression>()
                    .Select(memberAccessExpression => memberAccessExpression.Members.FirstOrDefault())
                    .OfType<IdentifierLiteral>()
                    .Select(member => member.Value).ToList();
            }

            // An unknown data source gives null rather than an empty list, so callers must tell
            // the two apart.
            return null;
        }

        /// <summary>
        /// Gets the report data source.
        /// </summary>
        /// <param name="reportDataSource">The report data source.</param>
        /// <returns>Initialized report data source.</returns>
        public IReportDataSource GetReportDataSource(DataSource reportDataSource)
        {
            // The log line is written before the null check, using an empty name for a null
            // argument.
            Logger.InfoFormatted("GetReportDataSource('{0}')", reportDataSource == null ? String.Empty : reportDataSource.Name);

            // Returning early here also keeps a null key away from the dictionary, which would
            // throw.
            if (reportDataSource == null)
            {
                return null;
            }

            try
            {
                // After the first successful resolution, later calls return the same instance, so
                // the data is fetched only once until RemoveReportDataSources.
                if (!_reportDataSourcesCache.ContainsKey(reportDataSource))
                {
                    // The first non-null result wins, in priority order: external, then runtime
                    // provider, then a created provider. If any step throws, nothing is cached, so
                    // the next call tries again.
                    _reportDataSourcesCache[reportDataSource] = GetExternalDataSource(reportDataSource) ??
                                                                GetRuntimeDataSource(reportDataSource) ??
                                                                CreateReportDataSource(reportDataSource);
                }

                return _reportDataSourcesCache[reportDataSource];
            }
            catch (InternalEngineException exception)
            {
                Logger.ErrorFormatted("Cant get Report Data Source '{0}'\n{1}", reportDataSource.Name, exception);
                // A bare throw keeps the original stack trace. This handler comes before the
                // general Exception handler so these exceptions are not wrapped.
                throw;
            }
            catch (CompositionContractMismatchException exception)
            {
                Logger.Error("Contract not fulfilled", exception);
                // The message names the IReportDataSourceProvider contract, and the original
                // exception is kept as the inner exception.
                throw new EngineDataException(SR.RuntimeDataSourceContractMissmatchErrorMsg(typeof(IReportDataSourceProvider).FullName), exception);
            }
            catch (Exception exception)
            {
                Logger.ErrorFormatted("Cant get Report Data Source '{0}'\n{1}", reportDataSource.Name, exception);

                // Any other failure, including one thrown by a provider or by materializing
                // records, is wrapped with an error that names the data source.
                var error = new DataEngineError(reportDataSource.Name, exception);
                var engineDataException = new EngineDataException(error.Message, exception);
                engineDataException.AddError(error);

                throw engineDataException;
            }
        }

        /// <summary>
        /// Removes the report data sources.
        /// </summary>
        public void RemoveReportDataSources()
        {
            // Only the cache is emptied, and instances already returned keep their loaded records.
            _reportDataSourcesCache.Clear();
        }

        #endregion // Public methods

        #region Private methods

        /// <summary>
        /// A provider result must be an IEnumerable; otherwise the error names the data source and
        /// the actual runtime type.
        /// </summary>
        private static IEnumerable GetEnumerable(DataSource reportDataSource, object dataSource)
        {
            IEnumerable enumerable = dataSource as IEnumerable;

            if (enumerable != null)
            {
                return enumerable;
            }

            throw new UnknownDataSourceException(SR.UnknownDataSourceTypeErrorMsg(reportDataSource.Name, dataSource.GetType().FullName));
        }

        /// <summary>
        /// Gets the external data source.
        /// </summary>
        /// <param name="reportDataSource">The report data source.</param>
        /// <returns>Initialized report data source.</returns>
        private IReportDataSource GetExternalDataSource(DataSource reportDataSource)
        {
            Logger.InfoFormatted("GetExternalDataSource('{0}')", reportDataSource == null ? String.Empty : reportDataSource.Name);

            if (Configuration.ExternalDataSources == null || reportDataSource == null)
            {
                return null;
            }

            // Names are compared ignoring case, so "Orders" matches "orders". Because the query is
            // lazy, FirstOrDefault constructs, and so loads, only the first matching entry.
            return Configuration.ExternalDataSources
                                .Where(external => external.DataSourceName.Equals(reportDataSource.Name, StringComparison.OrdinalIgnoreCase))
                                .Select(external => new MemoryReportDataSource(external.Data.AsQueryable(), reportDataSource))
                                .FirstOrDefault();
        }

        /// <summary>
        /// Each access rebuilds the dictionary and invokes every report-scope parameter's Value
        /// delegate again. ToDictionary throws if two parameters share a name.
        /// </summary>
        private IDictionary<string, ParameterValue> ReportParametersDictionary
        {
            get
            {
                return EvaluationContext.GetScopeItems(ContextScope.Report).Values.ToDictionary(
                    parameter => parameter.Name,
                    parameter => new ParameterValue { Name = parameter.Name, Value = parameter.Value() });
            }
        }

        /// <summary>
        /// Gets the runtime data source.
        /// </summary>
        /// <param name="reportDataSource">The report data source.</param>
        /// <returns>Initialized report data source.</returns>
        private IReportDataSource GetRuntimeDataSource(DataSource reportDataSource)
        {
            Logger.InfoFormatted("GetRuntimeDataSource('{0}')", reportDataSource == null ? String.Empty : reportDataSource.Name);

            if (reportDataSource == null)
            {
                return null;
            }

            try
            {
                IEnumerable enumerable = null;

                // Providers are tried in the order they are resolved. The loop stops at the first
                // one that matches the report and returns non-null data.
                foreach (var item in RuntimeServices.ResolveAll<IReportDataSourceProvider, IReportDataSourceProviderCapabilities>())
                {
                    var filter = new ReportRuntimeDataSourceProviderFilter(ReportModel.ReportDefinition);

                    // The provider's metadata supplies the pattern that is tested against the
                    // report name.
                    if (filter.IsMatch(item.Metadata))
                    {
                        // The provider receives the data source name and the current report
                        // parameter values, which are evaluated anew for each call.
                        object dataSource = item.Value.GetDataSource(reportDataSource.Name, this.ReportParametersDictionary);

                        if (dataSource != null)
                        {
                            // A non-enumerable result throws here, and the exception escapes to
                            // the handlers in GetReportDataSource.
                            enumerable = GetEnumerable(reportDataSource, dataSource);
                            break;
                        }
                    }
                }

                // Null means no provider supplied data, so the caller falls through to
                // CreateReportDataSource.
                return enumerable != null ? new MemoryReportDataSource(enumerable.AsQueryable(), reportDataSource) : null;
            }
            catch (NullReferenceException)
            {
                // A NullReferenceException anywhere in the search counts as no runtime data
                // source, so resolution falls through to the next source.
                return null;
            }
        }

        /// <summary>
        /// Creates the report data source.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <returns>Initialized report data source.</returns>
        private IReportDataSource CreateReportDataSource(DataSource dataSource)
        {
            Logger.InfoFormatted("CreateReportDataSource('{0}')", dataSource == null ? String.Empty : dataSource.Name);

            IReportDataProvider dataProvider = this.GetDataProvider(dataSource);
            // All records returned by Execute are loaded into memory by the MemoryReportDataSource
            // constructor.
            IEnumerable dataEnumerable = dataProvider.Execute();

            return new MemoryReportDataSource(dataEnumerable.AsQueryable(), dataSource);
        }

        /// <summary>
        /// Gets the report data provider.
        /// </summary>
        /// <param name="dataSource">The data source.</param>
        /// <returns>Initialized report data provider.</returns>
        private IReportDataProvider GetDataProvider(DataSource dataSource)
        {
            Logger.InfoFormatted("GetDataProvider('{0}')", dataSource == null ? String.Empty : dataSource.Name);

            if (dataSource == null)
            {
                // With no data source there is no name to report, so the error is created with an
                // empty one.
                var error = new DataSourceNotFoundEngineError(string.Empty);
                var exception = new EngineDataException(error.Message);
                exception.AddError(error);
 
                throw exception;
            }

            return ReportDataProviderFactory.CreateReportDataProvider(dataSource, this.EvaluationContext);
        }

        #endregion // Private methods

        #region Private Members

        private static readonly ILogger Logger = LogManager.GetLogger(new[] { "Engine" });
        /// <summary>
        /// The dictionary is keyed by the DataSource object as its equality defines it, with one
        /// entry per source resolved since the last clear.
        /// </summary>
        private readonly IDictionary<DataSource, IReportDataSource> _reportDataSourcesCache = new Dictionary<DataSource, IReportDataSource>();

        #endregion // Private Members
    }
}
