// Stand-in for the report server's ReportProcessorService: each session is a processor of the local report engine.
namespace ReportServer
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.ServiceModel;
    using System.Text;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Reports;
    using Infragistics.Reports.Client;
    using Infragistics.Reports.Engine;
    using Infragistics.Reports.Server;
    using Parameter = Infragistics.Reports.Engine.Parameter;

    /// <summary>
    /// Processes the published reports, one engine session per token. Pages and fragments go out as the XML of the data
    /// model, their references into the report definition, which goes out with the session.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    internal sealed class ReportProcessorService : IReportProcessorService
    {
        private readonly Dictionary<Uri, KeyValuePair<Report, IEnumerable<IExternalDataSource>>> _reports = new Dictionary<Uri, KeyValuePair<Report, IEnumerable<IExternalDataSource>>>();
        private readonly Dictionary<string, ReportProcessor> _sessions = new Dictionary<string, ReportProcessor>();

        internal void Publish(Uri definitionUri, Report definition, IEnumerable<IExternalDataSource> dataSources)
        {
            lock (this._reports)
            {
                this._reports[definitionUri] = new KeyValuePair<Report, IEnumerable<IExternalDataSource>>(definition, dataSources);
            }
        }

        public ObservableCollection<Parameter> GetParametersValues(ReportSource reportSource, Dictionary<string, string> selectedParametersValues)
        {
            return Serve(() => new ObservableCollection<Parameter>(Get<IEnumerable<Parameter>>(callback => this.CreateProcessor(reportSource, Guid.NewGuid().ToString(), null).GetParametersValues(selectedParametersValues, callback))));
        }

        public ReportData CreateSessionForReport(ReportSource reportSource, Dictionary<string, string> settings)
        {
            return Serve(() =>
            {
                var token = Guid.NewGuid().ToString();
                var processor = this.CreateProcessor(reportSource, token, settings);
                lock (this._sessions)
                {
                    this._sessions[token] = processor;
                }

                // Every object of the definition goes out with its id: the pages that processing makes refer to them by it.
                return new ReportData { Token = token, ReportDefinition = DataXmlWriter.SaveToString(processor.ReportDefinition, new DataXmlWriterSettings { GenerateId = true }) };
            });
        }

        public int ProcessReport(string token, Dictionary<string, string> selectedParameterValues, PageSettingsData pageSettingsData)
        {
            return Serve(() =>
            {
                var processor = this.Session(token);
                processor.ProcessReport(selectedParameterValues, pageSettingsData);
                return Get<int>(processor.PageCount);
            });
        }

        public int PageCount(string token)
        {
            return Serve(() => Get<int>(this.Session(token).PageCount));
        }

        public ReportPageRange GetPageRange(string token, string range)
        {
            return Serve(() =>
            {
                var processor = this.Session(token);
                var pages = Get<IEnumerable<Infragistics.Reports.Instance.Page>>(callback => processor.GetPageRange(range, callback));
                return new ReportPageRange { Pages = pages.Select(page => Write(processor, page)).ToList(), SerializedReportDataSources = new List<SerializedReportDataSource>() };
            });
        }

        public bool HasEndedProcessing(string token)
        {
            return Serve(() => this.Session(token).HasEndedProcessing());
        }

        public void Cancel(string token, bool cleanReportResources)
        {
            Serve(() =>
            {
                this.Session(token).CancelProcessing(cleanReportResources, null);
                if (cleanReportResources)
                {
                    lock (this._sessions)
                    {
                        this._sessions.Remove(token);
                    }
                }

                return true;
            });
        }

        public int Repaginate(string token, PageSettingsData pageSettingsData)
        {
            return Serve(() =>
            {
                var processor = this.Session(token);
                processor.Repaginate(pageSettingsData, null);
                return Get<int>(processor.PageCount);
            });
        }

        public ReportFragments GetFragments(string token)
        {
            return Serve(() =>
            {
                var processor = this.Session(token);
                var fragments = Get<IEnumerable<Infragistics.Reports.Instance.Fragment>>(processor.GetFragments);
                return new ReportFragments { Fragments = fragments.Select(fragment => Encoding.UTF8.GetBytes(Write(processor, fragment))).ToList(), SerializedReportDataSources = new List<SerializedReportDataSource>() };
            });
        }

        /// <summary>
        /// Answers with the engine's error as the contract's fault.
        /// </summary>
        private static T Serve<T>(Func<T> answer)
        {
            try
            {
                return answer();
            }
            catch (Exception e)
            {
                throw new FaultException<ReportProcessorServiceErrorData>(new ReportProcessorServiceErrorData(e, false), e.Message);
            }
        }

        /// <summary>
        /// Gets the answer the engine hands to its callback (which it does before returning, or throws).
        /// </summary>
        private static T Get<T>(Action<IAsyncReportProcessorAction<T>> call)
        {
            T result = default(T);
            call(new AsyncReportProcessorAction<T> { Result = value => result = value });
            return result;
        }

        private static string Write(ReportProcessor processor, DataObject item)
        {
            return DataXmlWriter.SaveToString(item, new DataXmlWriterSettings { ExternalDocuments = new[] { processor.ReportModel.ReportDocument } });
        }

        private ReportProcessor CreateProcessor(ReportSource reportSource, string token, IDictionary<string, string> settings)
        {
            KeyValuePair<Report, IEnumerable<IExternalDataSource>> report;
            lock (this._reports)
            {
                if (!this._reports.TryGetValue(reportSource.DefinitionUri, out report))
                {
                    throw new InternalEngineException(new ReportDefinitionNotFoundEngineError(reportSource.DefinitionUri));
                }
            }

            var configuration = new ServiceModelConfiguration
            {
                SessionId = token,
                ReportSource = reportSource,
                ReportDefinition = report.Key,
                ExternalDataSources = report.Value,
                Settings = settings,
            };
            return new ReportProcessor(ServiceModelBuilder.Setup(configuration));
        }

        private ReportProcessor Session(string token)
        {
            lock (this._sessions)
            {
                ReportProcessor processor;
                if (!this._sessions.TryGetValue(token, out processor))
                {
                    throw new InternalEngineException(new InvalidSessionEngineError(ErrorSeverity.Error));
                }

                return processor;
            }
        }
    }
}
