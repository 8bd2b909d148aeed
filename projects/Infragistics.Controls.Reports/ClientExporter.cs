/*
 * Exports a report without a viewer and reports the outcome through events rather than exceptions.
 * Export runs synchronously through the states Started, Downloading, Processing and Exporting,
 * then back to Idle. It picks a remote engine when a service endpoint was given and a local engine
 * otherwise. Success raises ExportCompleted and any failure raises ExportCanceled with the error.
 * CancelExport acts only while the exporter field is set, which is during the Exporting step. The
 * static helpers are also used by the viewer's state machine.
 */
namespace Infragistics.Controls.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using Infragistics.Reports;
    using Infragistics.Reports.Client;
    using Infragistics.Reports.Controls;
    using Infragistics.Reports.Engine;

    /// <summary>
    /// Exports a report without showing it: loads the definition, processes it with the engine that RenderingEngineFactory
    /// makes (over the data sources and parameters set here) and has the exporter of the format write it to the stream.
    /// </summary>
    internal sealed class ClientExporter : IClientExporter
    {
        private readonly IViewboxFactory _viewboxFactory;
        private readonly Uri _definitionUri;
        private readonly Stream _definitionStream;
        private readonly Uri _serviceEndpointUri;
        /// <summary>
        /// Set only during the exporting step of Export and cleared in its finally block;
        /// CancelExport reads it.
        /// </summary>
        private ReportExporter _exporter;

        public ClientExporter(IViewboxFactory viewboxFactory, Uri definitionUri)
            : this(viewboxFactory, definitionUri, null, null)
        {
        }

        public ClientExporter(IViewboxFactory viewboxFactory, Stream definitionStream)
            : this(viewboxFactory, null, definitionStream, null)
        {
        }

        public ClientExporter(IViewboxFactory viewboxFactory, Uri definitionUri, Uri serviceEndpointUri)
            : this(viewboxFactory, definitionUri, null, serviceEndpointUri)
        {
        }

        /// <summary>
        /// The public constructors give either a definition URI or a definition stream; a non-null
        /// serviceEndpointUri selects remote processing.
        /// </summary>
        private ClientExporter(IViewboxFactory viewboxFactory, Uri definitionUri, Stream definitionStream, Uri serviceEndpointUri)
        {
            this._viewboxFactory = viewboxFactory;
            this._definitionUri = definitionUri;
            this._definitionStream = definitionStream;
            this._serviceEndpointUri = serviceEndpointUri;
            this.DataSources = new Collection<DataSource>();
            this.Parameters = new Dictionary<string, string>();
            this.EmbeddedFonts = new List<EmbeddedFont>();
        }

        public event EventHandler<ExportCompletedEventArgs> ExportCompleted;

        public event EventHandler<ExportCanceledEventArgs> ExportCanceled;

        public ICollection<DataSource> DataSources { get; private set; }

        public IDictionary<string, string> Parameters { get; private set; }

        public PageSettings PageSettings { get; set; }

        public IList<EmbeddedFont> EmbeddedFonts { get; private set; }

        /// <summary>
        /// When null, Export builds a default RenderingEngineFactory for that call.
        /// </summary>
        internal IRenderingEngineFactory RenderingEngineFactory { get; set; }

        internal bool IsWindowsFormsContext { get; set; }

        internal ClientExporterState State { get; private set; }

        public void Export(Stream targetStream, string renderingFormat)
        {
            // A null target throws here, before the state changes, instead of raising
            // ExportCanceled.
            DataContract.NotNull(targetStream, "targetStream");
            this.State = ClientExporterState.Started;
            try
            {
                var factory = this.RenderingEngineFactory ?? new RenderingEngineFactory();
                this.State = ClientExporterState.Downloading;
                // A remote engine gets only the definition URI, so the stream and DataSources are
                // not used in that case. A local engine gets the loaded definition and a list copy
                // of DataSources made at this moment.
                var processor = this._serviceEndpointUri != null
                    ? factory.CreateRemoteEngine(new ReportSource { DefinitionUri = this._definitionUri }, this._serviceEndpointUri)
                    : factory.CreateLocalEngine(new LocalReportSource(Infragistics.Controls.Reports.RenderingEngineFactory.LoadDefinition(this._definitionUri, this._definitionStream)), null, this.DataSources.ToList());
                this.State = ClientExporterState.Processing;
                // When no page settings were set, null is passed to the engine.
                var pageSettings = this.PageSettings != null ? this.PageSettings.ToPageSettingsData() : null;
                processor.ProcessReport(this.Parameters, pageSettings);
                this.State = ClientExporterState.Exporting;
                this._exporter = CreateReportExporter(processor);
                this._exporter.Export(new BitmapRenderingService(this._viewboxFactory), targetStream, renderingFormat, this.EmbeddedFonts, CountPages(processor));
                this.Raise(this.ExportCompleted, new ExportCompletedEventArgs { Stream = targetStream });
            }
            catch (Exception e)
            {
                // Exceptions are not rethrown: the caller learns of a failure only through this
                // event.
                this.Raise(this.ExportCanceled, new ExportCanceledEventArgs { Error = e, Stream = targetStream });
            }
            finally
            {
                this._exporter = null;
                this.State = ClientExporterState.Idle;
            }
        }

        /// <summary>
        /// Does nothing unless the exporting step is under way; the state goes to Canceling until
        /// Export's finally block sets it back to Idle.
        /// </summary>
        public void CancelExport()
        {
            // Copied to a local so that Export clearing the field between the check and the call
            // cannot null it.
            var exporter = this._exporter;
            if (exporter != null)
            {
                this.State = ClientExporterState.Canceling;
                exporter.CancelExport(exporter);
            }
        }

        /// <summary>
        /// An exporter of the processed report, finding the rendering surfaces in the viewer's exporter assemblies.
        /// </summary>
        internal static ReportExporter CreateReportExporter(IReportProcessor processor)
        {
            return new ReportExporter(processor, InternalCompositionInitializer.CreateCatalog());
        }

        /// <summary>
        /// Processes the report on the engine, or, repaginating, lays the engine's processed report out again for the page
        /// settings; gives the page count.
        /// </summary>
        internal static int ProcessPages(IReportProcessor processor, IDictionary<string, string> parameterValues, PageSettingsData pageSettings, bool isRepaginating)
        {
            // Repaginating lays out again what the engine already processed and ignores
            // parameterValues.
            if (isRepaginating)
            {
                processor.Repaginate(pageSettings, null);
            }
            else
            {
                processor.ProcessReport(parameterValues, pageSettings);
            }

            return CountPages(processor);
        }

        /// <summary>
        /// count is read as soon as PageCount returns, so it holds the page count only when the
        /// engine invokes Result before returning; otherwise 0 is returned.
        /// </summary>
        internal static int CountPages(IReportProcessor processor)
        {
            int count = 0;
            processor.PageCount(new AsyncReportProcessorAction<int> { Result = pages => count = pages });
            return count;
        }

        private void Raise<T>(EventHandler<T> handler, T args) where T : EventArgs
        {
            if (handler != null)
            {
                handler(this, args);
            }
        }
    }
}
