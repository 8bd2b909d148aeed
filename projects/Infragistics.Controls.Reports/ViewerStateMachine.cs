/*
 * Drives the report viewer through loading, parameter entry, processing, paging, repaginating,
 * exporting and printing, calling XamReportViewer for every visible change. Setting a definition
 * source or the data sources drops the engine and asks for an auto-render. While a settings batch
 * is open, that waits until the batch closes. Processing runs on a Task and takes a generation
 * number. StopProcessing bumps that number, so a late result or error from an older run is
 * dropped. Worker results and exports go through the viewer's Dispatcher; printing runs
 * synchronously.
 */
namespace Infragistics.Controls.Reports
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Controls;
    using Infragistics.Reports;
    using Infragistics.Reports.Client;
    using Infragistics.Reports.Engine;
    using Page = Infragistics.Reports.Instance.Page;

    /// <summary>
    /// The viewer's state machine. A render loads the definition (set, or from DefinitionStream / DefinitionUri), asks the
    /// engine for the report parameters (shown in the parameters pane when the page did not bind them all), processes the
    /// report on a worker thread and shows the current page; paging, repaginating, exporting and printing then work on the
    /// processed report. Every change of the viewer's state goes back to the UI thread.
    /// </summary>
    internal sealed class ViewerStateMachine : IViewerStateMachine
    {
        private readonly XamReportViewer _viewer;
        private readonly object _lock = new object();
        /// <summary>
        /// The current engine; null means the next parameter request or processing creates one
        /// through CreateProcessor.
        /// </summary>
        private IReportProcessor _processor;
        /// <summary>
        /// The engine last given to a processing run; Process compares it with _processor to tell
        /// whether the current engine has already processed.
        /// </summary>
        private IReportProcessor _processedProcessor;
        /// <summary>
        /// The values of the last Process call, reused by Repaginate.
        /// </summary>
        private IDictionary<string, string> _parameterValues;
        private ReportExporter _exporter;
        /// <summary>
        /// Marks a setting change not yet applied; the end of a settings batch applies only when it
        /// is set.
        /// </summary>
        private bool _settingsChanged;
        private bool _printCanceled;
        private bool _isProcessed;
        private bool _processing;
        /// <summary>
        /// Incremented on every start and every stop; a worker's outcome is applied only if its
        /// captured generation still matches.
        /// </summary>
        private int _generation;
        private bool _isVisualReady;
        private bool _changingSettings;
        private Report _reportDefinition;
        private Uri _definitionUri;
        private Stream _definitionStream;
        private IEnumerable<IExternalDataSource> _dataSources;

        public ViewerStateMachine(XamReportViewer viewer)
        {
            this._viewer = viewer;
            this.RenderingEngineFactory = new RenderingEngineFactory();
        }

        public IRenderingEngineFactory RenderingEngineFactory { get; private set; }

        public PageSettingsData CurrentPageSettingsData { get; set; }

        public ReportProcessingMode ProcessingMode { get; set; }

        public Uri ServerUri { get; set; }

        /// <summary>
        /// Each definition or data-source setter goes through SettingChanged. In local mode a
        /// definition set here takes precedence over DefinitionUri and DefinitionStream.
        /// </summary>
        public Report ReportDefinition
        {
            get { return this._reportDefinition; }
            set { this._reportDefinition = value; this.SettingChanged(); }
        }

        public Uri DefinitionUri
        {
            get { return this._definitionUri; }
            set { this._definitionUri = value; this.SettingChanged(); }
        }

        public Stream DefinitionStream
        {
            get { return this._definitionStream; }
            set { this._definitionStream = value; this.SettingChanged(); }
        }

        public IEnumerable<IExternalDataSource> DataSources
        {
            get { return this._dataSources; }
            set { this._dataSources = value; this.SettingChanged(); }
        }

        /// <summary>
        /// While true, setting changes only mark _settingsChanged. Setting it back to false applies
        /// them once, so several settings changed together cause a single re-render.
        /// </summary>
        public bool ChangingSettingsDemarcationFlag
        {
            get { return this._changingSettings; }
            set
            {
                this._changingSettings = value;
                if (!value && this._settingsChanged)
                {
                    this.ApplySettings();
                }
            }
        }

        public bool IsVisualReady
        {
            get { return this._isVisualReady; }
            set
            {
                this._isVisualReady = value;
                if (value)
                {
                    this._viewer.ApplyAutoRender();
                }
            }
        }

        public bool IsExporting { get; private set; }

        public bool IsPrinting { get; private set; }

        public int TotalPages { get; private set; }

        public bool CanNavigate()
        {
            // Needs a completed processing with at least one page; StopProcessing clears both
            // conditions.
            return this._isProcessed && this.TotalPages > 0;
        }

        public void ApplyAutoRender()
        {
            if (this.IsVisualReady && this._viewer.HasValidSettings())
            {
                this._viewer.RenderReport();
            }
        }

        /// <summary>
        /// With reset false, non-null parameter values and an existing engine, the report is
        /// processed again at once. Otherwise any run is stopped, the engine is dropped and the
        /// viewer checks for report parameters afresh.
        /// </summary>
        public void Render(bool reset, IDictionary<string, string> parameterValues)
        {
            if (!reset && parameterValues != null && this._processor != null)
            {
                this.Process(parameterValues, false);
                return;
            }

            this.StopProcessing();
            this._processor = null;
            this._viewer.DisableToolbar();
            this._viewer.CheckForReportParameters(true);
        }

        /// <summary>
        /// Creates the engine if there is none. Errors thrown synchronously, including engine
        /// creation failures, are reported to the viewer and then handled as fatal; errors
        /// delivered asynchronously are handled as fatal only.
        /// </summary>
        public void GetParametersValues(IDictionary<string, string> selectedValues)
        {
            try
            {
                if (this._processor == null)
                {
                    this._processor = this.CreateProcessor();
                }

                this._processor.GetParametersValues(selectedValues, new AsyncReportProcessorAction<IEnumerable<Infragistics.Reports.Engine.Parameter>>
                {
                    Result = parameters => this._viewer.LoadParametersViewModel(parameters),
                    AsyncError = error => this.CheckIfErrorOccurred(error),
                });
            }
            catch (Exception e)
            {
                this._viewer.NotifyReportParametersProcessingError(e);
                this.CheckIfErrorOccurred(e);
            }
        }

        public void ParametersReady(IDictionary<string, string> parameterValues)
        {
            this.Process(parameterValues, false);
        }

        /// <summary>
        /// Clamps the request to 1..TotalPages. A request for page 0 of 5 sets the viewer's
        /// CurrentPage to 1 and returns without showing a page; only an in-range request shows one.
        /// </summary>
        public void CurrentPageChanged(int previousPage, int currentPage)
        {
            if (!this.CanNavigate()) return;
            var page = Math.Max(1, Math.Min(currentPage, this.TotalPages));
            if (page != currentPage)
            {
                this._viewer.CurrentPage = page;
                return;
            }

            this.ShowPage(page);
        }

        /// <summary>
        /// The settings are stored even when nothing has been processed, so the next processing
        /// uses them. With an engine and parameter values, the report is repaginated at once.
        /// </summary>
        public void Repaginate(PageSettingsData pageSettingsData)
        {
            this.CurrentPageSettingsData = pageSettingsData;
            if (this._processor != null && this._parameterValues != null)
            {
                this.Process(this._parameterValues, true);
            }
        }

        public void Cancel()
        {
            this.StopProcessing();
            this._viewer.EnableToolBarNavigationButtons();
        }

        /// <summary>
        /// Throws unless a processed report with pages is shown; a null embeddedFonts throws here
        /// from ToList. The export is queued on the dispatcher, so this method returns before
        /// anything is written. The engine and a copy of the fonts are captured now. A failure is
        /// reported through NotifyExportCanceled and is not thrown.
        /// </summary>
        public void Export(Stream targetStream, string renderingFormat, IViewboxFactory viewboxFactory, IEnumerable<EmbeddedFont> embeddedFonts)
        {
            if (!this.CanNavigate())
            {
                throw new ReportViewerException(SR.ReportHasNotFinishedLoadingErrorMsg);
            }

            this.IsExporting = true;
            this._viewer.NotifyExportStarted();
            this._viewer.SetVisualState(XamReportViewer.VisualExportingExpandedState);
            this._viewer.SetExportProgress(double.NaN);
            var processor = this._processor;
            var fonts = embeddedFonts.ToList();
            this.OnUiThread(() =>
            {
                Exception error = null;
                try
                {
                    this._exporter = ClientExporter.CreateReportExporter(processor);
                    this._exporter.Export(new BitmapRenderingService(viewboxFactory), targetStream, renderingFormat, fonts, this.TotalPages);
                }
                catch (Exception e)
                {
                    error = e;
                }

                // Runs after success and failure alike, so the exporting state is always left and
                // the export buttons are enabled again.
                this._exporter = null;
                this.IsExporting = false;
                this._viewer.SetVisualState(XamReportViewer.VisualExportingCollapsedState);
                this._viewer.EnableToolBarExportButtons();
                if (error != null)
                {
                    this._viewer.NotifyExportCanceled(error, targetStream);
                }
                else
                {
                    this._viewer.NotifyExportCompleted(new ExportCompletedEventArgs { Stream = targetStream });
                }
            });
        }

        /// <summary>
        /// Acts only while the queued export is running; the local copy keeps the check and the
        /// call on the same exporter.
        /// </summary>
        public void CancelExport()
        {
            var exporter = this._exporter;
            if (exporter != null)
            {
                exporter.CancelExport(exporter);
            }
        }

        /// <summary>
        /// Returns quietly when nothing can be printed, a print is already running or the dialog is
        /// not accepted. Each page goes to PrintVisual as its own job named after its page number,
        /// and CancelPrinting stops the loop before the next page.
        /// </summary>
        public void PrintWithDialog()
        {
            if (!this.CanNavigate() || this.IsPrinting) return;
            var dialog = new PrintDialog();
            if (dialog.ShowDialog() != true) return;
            this.IsPrinting = true;
            this._printCanceled = false;
            this._viewer.DisableToolbar();
            this._viewer.SetVisualState(XamReportViewer.VisualPrintingState);
            this._viewer.NotifyPrintStarted(EventArgs.Empty);
            Exception error = null;
            try
            {
                for (int pageNumber = 1; pageNumber <= this.TotalPages && !this._printCanceled; pageNumber++)
                {
                    this._viewer.ReportPrintProgress(pageNumber, this.TotalPages);
                    this._processor.GetPage(pageNumber, new AsyncReportProcessorAction<Page>
                    {
                        Result = page =>
                        {
                            using (var rendered = this._viewer.RenderForPrinting(page, this._processor.ReportDefinition))
                            {
                                var visual = rendered.Representation;
                                // Measured and arranged at the page's pixel size so the visual has
                                // a layout to print.
                                visual.Measure(new System.Windows.Size(page.WidthInPx, page.HeightInPx));
                                visual.Arrange(new System.Windows.Rect(0, 0, page.WidthInPx, page.HeightInPx));
                                dialog.PrintVisual(visual, "Report page " + pageNumber);
                            }
                        },
                    });
                }
            }
            catch (Exception e)
            {
                error = e;
            }

            this.IsPrinting = false;
            this._viewer.SetVisualState(XamReportViewer.VisualLoadedState);
            this._viewer.EnableToolBarNavigationButtons();
            this._viewer.EnableToolBarExportButtons();
            this._viewer.EnableToolBarZoomButtons();
            this._viewer.NotifyPrintFinished(new PrintFinishedEventArgs(this._printCanceled, error));
            // Print errors are non-fatal: processing is not stopped and the report stays
            // navigable.
            this.CheckIfErrorOccurred(error, false);
        }

        public void CancelPrinting()
        {
            this._printCanceled = true;
        }

        public void ClosePreview()
        {
            this.StopProcessing();
            this._viewer.ClearPageContainer();
        }

        /// <summary>
        /// After an error view closes, shows the loaded state if the report is still navigable and
        /// the empty state otherwise.
        /// </summary>
        public void ErrorClosed(object sender, EventArgs e)
        {
            this._viewer.SetVisualState(this.CanNavigate() ? XamReportViewer.VisualLoadedState : XamReportViewer.VisualEmptyState);
        }

        public bool CheckIfErrorOccurred(Exception ex)
        {
            return this.CheckIfErrorOccurred(ex, true);
        }

        /// <summary>
        /// Returns false only for a null error. A fatal error first stops processing. The built-in
        /// error view is loaded only when NotifyRenderingError returns false; a BaseException gets
        /// its own ErrorState constructor.
        /// </summary>
        public bool CheckIfErrorOccurred(Exception ex, bool stopProcessing)
        {
            if (ex == null) return false;
            if (stopProcessing)
            {
                this.StopProcessing();
            }

            if (!this._viewer.NotifyRenderingError(new ErrorEventArgs(ex) { IsFatal = stopProcessing }))
            {
                var baseException = ex as BaseException;
                this._viewer.LoadErrorState(baseException != null ? new ErrorState(baseException) : new ErrorState(ex));
                this._viewer.SetVisualState(stopProcessing ? XamReportViewer.VisualFatalErrorOccurredState : XamReportViewer.VisualNonFatalErrorOccurredState);
            }

            return true;
        }

        private void SettingChanged()
        {
            this._settingsChanged = true;
            if (!this.ChangingSettingsDemarcationFlag)
            {
                this.ApplySettings();
            }
        }

        /// <summary>
        /// Stops any run and drops the engine so the next render builds one from the new settings,
        /// then asks the viewer to auto-render.
        /// </summary>
        private void ApplySettings()
        {
            this._settingsChanged = false;
            this.StopProcessing();
            this._processor = null;
            this._viewer.ApplyAutoRender();
        }

        /// <summary>
        /// Remote mode sends only DefinitionUri to ServerUri. Local mode uses ReportDefinition if
        /// set, else loads from DefinitionUri or DefinitionStream, and passes DataSources.
        /// </summary>
        private IReportProcessor CreateProcessor()
        {
            if (this.ProcessingMode == ReportProcessingMode.Remote)
            {
                return this.RenderingEngineFactory.CreateRemoteEngine(new ReportSource { DefinitionUri = this.DefinitionUri }, this.ServerUri);
            }

            var definition = this.ReportDefinition ?? Infragistics.Controls.Reports.RenderingEngineFactory.LoadDefinition(this.DefinitionUri, this.DefinitionStream);
            return this.RenderingEngineFactory.CreateLocalEngine(new LocalReportSource(definition), null, this.DataSources);
        }

        /// <summary>
        /// Processes (or repaginates) the report with the parameter values on a worker thread, then shows its first page.
        /// The engine keeps what it processed: a report processed before is processed again on a new engine, and repaginated
        /// on its own.
        /// </summary>
        private void Process(IDictionary<string, string> parameterValues, bool isRepaginating)
        {
            // If a run was under way, this stop also nulls _processor, so the check below creates
            // a new engine.
            this.StopProcessing();
            this._parameterValues = parameterValues;
            var pageSettings = this.CurrentPageSettingsData;
            int generation;
            lock (this._lock)
            {
                generation = ++this._generation;
            }

            IReportProcessor processor;
            try
            {
                processor = this._processor;
                // Repaginating needs the engine that processed, and a full processing needs one
                // that has not. Any mismatch gets a new engine and a full processing. For example,
                // a second ParametersReady finds _processor equal to _processedProcessor, so a
                // fresh engine processes the new values.
                if (processor == null || isRepaginating != (processor == this._processedProcessor))
                {
                    processor = this._processor = this.CreateProcessor();
                    isRepaginating = false;
                }
            }
            catch (Exception e)
            {
                // Engine creation errors are fatal and end the call before any loading state is
                // shown.
                this.CheckIfErrorOccurred(e);
                return;
            }

            // Recorded before the run ends, so a later Process treats this engine as processed
            // even when this run fails.
            this._processedProcessor = processor;
            this._processing = true;
            this._viewer.DisableToolbar();
            this._viewer.SetVisualState(XamReportViewer.VisualLoadingState);
            this._viewer.NotifyProcessingStarted(isRepaginating);
            Task.Run(() =>
            {
                try
                {
                    var totalPages = ClientExporter.ProcessPages(processor, parameterValues, pageSettings, isRepaginating);
                    // The page count is computed on the worker; the UI update is queued and checks
                    // the generation there.
                    this.OnUiThread(() => this.Processed(generation, isRepaginating, totalPages));
                }
                catch (Exception e)
                {
                    this.OnUiThread(() =>
                    {
                        // An error from a stopped or superseded run is dropped silently.
                        if (generation != this._generation) return;
                        this._processing = false;
                        this._viewer.NotifyProcessingCanceled(isRepaginating, e);
                        this.CheckIfErrorOccurred(e);
                    });
                }
            });
        }

        /// <summary>
        /// A superseded run is ignored. Otherwise the page count is recorded, the toolbar is
        /// enabled and page 1 is shown: CurrentPage is set when it is not already 1, otherwise page
        /// 1 is shown directly.
        /// </summary>
        private void Processed(int generation, bool isRepaginating, int totalPages)
        {
            if (generation != this._generation) return;
            this._processing = false;
            this._isProcessed = true;
            this.TotalPages = totalPages;
            this._viewer.NotifyProcessingProgress(isRepaginating, totalPages);
            this._viewer.NotifyProcessingCompleted(isRepaginating, totalPages);
            this._viewer.UpdateToolBarTotalPages(totalPages);
            this._viewer.EnableToolBarNavigationButtons();
            this._viewer.EnableToolBarExportButtons();
            this._viewer.EnableToolBarZoomButtons();
            if (this._viewer.CurrentPage != 1)
            {
                this._viewer.CurrentPage = 1;
            }
            else
            {
                this.ShowPage(1);
            }
        }

        /// <summary>
        /// Page errors are non-fatal and leave the report navigable.
        /// </summary>
        private void ShowPage(int pageNumber)
        {
            this._processor.GetPage(pageNumber, new AsyncReportProcessorAction<Page>
            {
                Result = page =>
                {
                    this._viewer.Render(page, this._processor.ReportDefinition, true);
                    this._viewer.UpdateToolBarCurrentPage(pageNumber);
                },
                AsyncError = error => this.CheckIfErrorOccurred(error, false),
            });
        }

        /// <summary>
        /// Stops a processing under way: its result is dropped and the engine is told to stop.
        /// </summary>
        private void StopProcessing()
        {
            // Every stop bumps the generation, so the outcome of an earlier run is dropped even
            // when its engine was not told to cancel.
            lock (this._lock)
            {
                this._generation++;
            }

            if (this._processing && this._processor != null)
            {
                // The stopped engine is dropped: the next processing starts on a new one.
                this._processor.CancelProcessing(false, new AsyncReportProcessorAction<bool> { Result = canceled => { }, AsyncError = error => { } });
                this._processor = null;
            }

            // Cleared on every call, so CanNavigate is false after any stop, including the one at
            // the start of each Process.
            this._processing = false;
            this._isProcessed = false;
            this.TotalPages = 0;
        }

        /// <summary>
        /// BeginInvoke queues the action and returns at once; the action runs later on the viewer's
        /// dispatcher thread.
        /// </summary>
        private void OnUiThread(Action action)
        {
            this._viewer.Dispatcher.BeginInvoke(action);
        }
    }
}
