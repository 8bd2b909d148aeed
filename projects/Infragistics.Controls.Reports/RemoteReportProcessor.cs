namespace Infragistics.Controls.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.ServiceModel;
    using System.Text;
    using System.Threading.Tasks;
    using System.Xml;
    using Infragistics.Controls.Reports.ReportProcessorService;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;
    using Infragistics.Reports;
    using Infragistics.Reports.Client;
    using Infragistics.Reports.Engine;
    using Infragistics.Reports.Instance;
    using Infragistics.Reports.Server;

    /// <summary>
    /// The remote engine: has a report server process the report through its IReportProcessorService endpoint and hands
    /// out the pages the server sends, as the local engine hands out its own. The session on the server is opened at the
    /// first call that needs it; its report definition, sent as XML, is the document the pages' items refer to.
    /// </summary>
    internal sealed class RemoteReportProcessor : IReportProcessor
    {
        private readonly ReportSource _reportSource;
        private readonly ChannelFactory<IReportProcessorService> _channelFactory;
        private readonly IReportProcessorService _service;
        private ReportData _session;
        private Report _reportDefinition;
        private DataXmlReaderSettings _readerSettings;
        private bool _hasEndedCancelProcessing;

        public RemoteReportProcessor(ReportSource reportSource, Uri reportServerUri)
        {
            this._reportSource = reportSource;

            // Pages are far larger than the binding's default message size.
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, ReaderQuotas = XmlDictionaryReaderQuotas.Max };
            this._channelFactory = new ChannelFactory<IReportProcessorService>(binding, new EndpointAddress(reportServerUri));
            this._channelFactory.Endpoint.Behaviors.Add(new ReportProcessorServiceBehavior());
            this._service = this._channelFactory.CreateChannel();
        }

        public event EventHandler<ReportProcessorEventArgs> ProcessReportStarted;

        public event EventHandler<ReportProcessorEventArgs> ProcessReportCompleted;

        public event EventHandler<ReportProcessorEventArgs> CancelProcessingCompleted;

        public event EventHandler<ReportProcessorEventArgs> RepaginationCompleted;

        public event EventHandler<PageAvailableEventArgs> PageAvailable;

        public Report ReportDefinition
        {
            get { return this._reportDefinition ?? (this._reportDefinition = DataXmlReader.LoadFromString<Report>(this.Session.ReportDefinition, null)); }
        }

        /// <summary>
        /// Gets no assembly: the report's assembly stays on the server.
        /// </summary>
        public Assembly ReportAssembly
        {
            get { return null; }
        }

        private ReportData Session
        {
            get
            {
                return this._session ?? (this._session = this.Call(
                    callback => this._service.BeginCreateSessionForReport(this._reportSource, new Dictionary<string, string>(), callback, null),
                    this._service.EndCreateSessionForReport));
            }
        }

        public void ProcessReport(IDictionary<string, string> parameters, PageSettingsData pageSettingsData)
        {
            this.ProcessReport(parameters, pageSettingsData, null);
        }

        /// <summary>
        /// Has the server process the report; with a callback the call returns at once and the callback gets the page count.
        /// </summary>
        public void ProcessReport(IDictionary<string, string> parameters, PageSettingsData pageSettingsData, IAsyncReportProcessorAction<int> callback)
        {
            Func<int> process = () =>
            {
                this._hasEndedCancelProcessing = false;
                this.Raise(this.ProcessReportStarted);
                var pages = this.Call(
                    asyncCallback => this._service.BeginProcessReport(this.Session.Token, ToDictionary(parameters), pageSettingsData, asyncCallback, null),
                    this._service.EndProcessReport);
                this.Raise(this.ProcessReportCompleted);
                return pages;
            };
            this.Run(process, callback);
        }

        /// <summary>
        /// Cancels the processing on the server; without a session there is nothing to cancel.
        /// </summary>
        public void CancelProcessing(bool cleanReportResources, IAsyncReportProcessorAction<bool> callback)
        {
            this.Answer(() => this._session == null || this.Call(asyncCallback => this._service.BeginCancel(this.Session.Token, cleanReportResources, asyncCallback, null), result =>
            {
                this._service.EndCancel(result);
                this._hasEndedCancelProcessing = true;
                this.Raise(this.CancelProcessingCompleted);
                return true;
            }), callback);
        }

        public void HasEndedProcessing(IAsyncReportProcessorAction<bool> callback)
        {
            this.Answer(this.HasEndedProcessing, callback);
        }

        public bool HasEndedProcessing()
        {
            return this.Call(asyncCallback => this._service.BeginHasEndedProcessing(this.Session.Token, asyncCallback, null), this._service.EndHasEndedProcessing);
        }

        public bool HasEndedRepaginating()
        {
            // As on the local engine, repagination and processing share the server's flag.
            return this.HasEndedProcessing();
        }

        public void HasEndedCancelProcessing(IAsyncReportProcessorAction<bool> callback)
        {
            this.Answer(() => this._hasEndedCancelProcessing, callback);
        }

        public void GetPage(int pageNumber, IAsyncReportProcessorAction<Page> callback)
        {
            this.Answer(() => this.GetPageRange(pageNumber.ToString()).FirstOrDefault(), callback);
        }

        public void GetPageRange(string range, IAsyncReportProcessorAction<IEnumerable<Page>> callback)
        {
            this.Answer(() => this.GetPageRange(range), callback);
        }

        public void GetFragments(IAsyncReportProcessorAction<IEnumerable<Fragment>> callback)
        {
            this.Answer(() => this.Call(asyncCallback => this._service.BeginGetFragments(this.Session.Token, asyncCallback, null), this._service.EndGetFragments)
                .Fragments.Select(fragment => this.Read<Fragment>(Encoding.UTF8.GetString(fragment))), callback);
        }

        public void PageCount(IAsyncReportProcessorAction<int> callback)
        {
            this.Answer(() => this.Call(asyncCallback => this._service.BeginPageCount(this.Session.Token, asyncCallback, null), this._service.EndPageCount), callback);
        }

        /// <summary>
        /// Has the server repaginate the report; with a callback the call returns at once and the callback gets the page count.
        /// </summary>
        public void Repaginate(PageSettingsData pageSettingsData, IAsyncReportProcessorAction<int> callback)
        {
            Func<int> repaginate = () =>
            {
                var pages = this.Call(asyncCallback => this._service.BeginRepaginate(this.Session.Token, pageSettingsData, asyncCallback, null), this._service.EndRepaginate);
                this.Raise(this.RepaginationCompleted);
                return pages;
            };
            this.Run(repaginate, callback);
        }

        public void GetParametersValues(IDictionary<string, string> parameters, IAsyncReportProcessorAction<IEnumerable<Infragistics.Reports.Engine.Parameter>> callback)
        {
            this.Answer(() => this.Call(asyncCallback => this._service.BeginGetParametersValues(this._reportSource, ToDictionary(parameters), asyncCallback, null), this._service.EndGetParametersValues), callback);
        }

        /// <summary>
        /// Ends the session on the server, with its resources, and closes the connection.
        /// </summary>
        public void CloseProcessor()
        {
            this.CancelProcessing(true, null);
            this._channelFactory.Close();
        }

        private static Dictionary<string, string> ToDictionary(IDictionary<string, string> values)
        {
            return values == null ? null : new Dictionary<string, string>(values);
        }

        private IEnumerable<Page> GetPageRange(string range)
        {
            var pageRange = this.Call(asyncCallback => this._service.BeginGetPageRange(this.Session.Token, range, asyncCallback, null), this._service.EndGetPageRange);
            return pageRange.Pages.Select(this.Read<Page>).ToList();
        }

        /// <summary>
        /// Reads an item of the processed report the server sent; its references point into the report definition.
        /// </summary>
        private T Read<T>(string xml) where T : class
        {
            if (this._readerSettings == null)
            {
                this._readerSettings = new DataXmlReaderSettings { ExternalDocuments = new[] { new DataDocument(this.ReportDefinition) } };
            }

            return DataXmlReader.LoadFromString<T>(xml, this._readerSettings);
        }

        /// <summary>
        /// Calls the server and waits for its answer; a fault or a failed connection is a report server error.
        /// </summary>
        private T Call<T>(Func<AsyncCallback, IAsyncResult> begin, Func<IAsyncResult, T> end)
        {
            try
            {
                return end(begin(null));
            }
            catch (FaultException<ReportProcessorServiceErrorData> e)
            {
                throw new ReportServerException(e.Detail.Message, e);
            }
            catch (CommunicationException e)
            {
                throw new ReportServerException(e.Message, e);
            }
        }

        /// <summary>
        /// Hands the answer to the callback, as the local engine does: the error to its AsyncError, or to the caller
        /// when the callback takes none.
        /// </summary>
        private void Answer<T>(Func<T> answer, IAsyncReportProcessorAction<T> callback)
        {
            try
            {
                var result = answer();
                if (callback != null)
                {
                    callback.Result(result);
                }
            }
            catch (Exception e)
            {
                if (callback != null && callback.AsyncError != null)
                {
                    callback.AsyncError(e);
                }
                else
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs a long call on the calling thread without a callback, else on a worker that answers the callback.
        /// </summary>
        private void Run(Func<int> call, IAsyncReportProcessorAction<int> callback)
        {
            if (callback == null)
            {
                call();
                return;
            }

            Task.Run(() => this.Answer(call, callback));
        }

        private void Raise(EventHandler<ReportProcessorEventArgs> handler)
        {
            if (handler != null)
            {
                handler(this, new ReportProcessorEventArgs(null));
            }
        }
    }
}
