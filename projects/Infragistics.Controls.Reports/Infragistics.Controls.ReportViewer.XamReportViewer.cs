namespace Infragistics.Controls.Reports
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using System.Diagnostics.CodeAnalysis;
    using System.ComponentModel;
    using System.Collections.Specialized;
    using Infragistics.Controls.Reports.Primitives;
    using Infragistics.Reports;
    using Infragistics.Reports.Client;
    using Infragistics.Reports.DataMappings;
    using Infragistics.Reports.Engine;
    using Infragistics.Reports.Excel;
    using Infragistics.Reports.Expressions;
    using Infragistics.Reports.Instance;
    using Infragistics.Reports.Pdf;
    using Infragistics.Reports.Render;
    using Infragistics.Models.Data;
    using Infragistics.Models.Presentation;
    using System.IO;
    using Page = Infragistics.Reports.Instance.Page;
    using Thickness = System.Windows.Thickness;
    using DataContract = Infragistics.Reports.DataContract;

    /// <summary>
    /// Represents a user control that shows the results of processing a report definition.
    /// </summary>
    [TemplatePart(Name = ScvReportPanel, Type = typeof (ScrollViewer))]
    [TemplatePart(Name = ParametersPanePlaceHolder, Type = typeof (ReportParametersPaneControl))]
    [TemplatePart(Name = ReportViewerError, Type = typeof (ReportViewerError))]
    [TemplatePart(Name = ExportPanel, Type = typeof (ExportProgressControl))]
    [TemplatePart(Name = TbkPreparingToPrint, Type = typeof (TextBlock))]
    [TemplatePart(Name = BtnCancelPrinting, Type = typeof (Button))]
    [TemplatePart(Name = EmbeddedToolBar, Type = typeof (ReportViewerToolBar))]
    [TemplatePart(Name = ReportPanelPlaceHolder, Type = typeof (Grid))]
    [TemplateVisualState(Name = VisualNonFatalErrorOccurredState, GroupName = VisualNormalStateGroup)]
    [TemplateVisualState(Name = VisualFatalErrorOccurredState, GroupName = VisualNormalStateGroup)]
    [TemplateVisualState(Name = VisualPrintingState, GroupName = VisualNormalStateGroup)]
    [TemplateVisualState(Name = VisualParametersCollapsedState, GroupName = VisualParametersStateGroup)]
    [TemplateVisualState(Name = VisualExportingCollapsedState, GroupName = VisualExportingStateGroup)]
    [TemplateVisualState(Name = VisualExportingExpandedState, GroupName = VisualExportingStateGroup)]
    [TemplateVisualState(Name = VisualPreparingToPrintState, GroupName = VisualNormalStateGroup)]
    [TemplatePart(Name = DocumentPlaceHolder, Type = typeof (Grid))]
    [TemplateVisualState(Name = VisualLoadedState, GroupName = VisualNormalStateGroup)]
    [TemplateVisualState(Name = VisualEmptyState, GroupName = VisualNormalStateGroup)]
    [TemplateVisualState(Name = VisualStartedState, GroupName = VisualNormalStateGroup)]
    [TemplateVisualState(Name = VisualLoadingState, GroupName = VisualNormalStateGroup)]
    [TemplateVisualState(Name = VisualParametersExpandedState, GroupName = VisualParametersStateGroup)]
    public sealed class XamReportViewer : Control
    {
        /// <summary>
        /// Names handed to VisualStateManager.GoToState through SetVisualState, so they must match
        /// the state names in the control template. The parameters and exporting states belong to
        /// their own groups, and SetVisualState does not record them in _currentState or
        /// PreviousState.
        /// </summary>
        internal const string VisualEmptyState = "Empty";
        internal const string VisualStartedState = "Started";
        internal const string VisualLoadingState = "Loading";
        internal const string VisualParametersCollapsedState = "ParametersCollapsed";
        internal const string VisualParametersExpandedState = "ParametersExpanded";
        internal const string VisualExportingCollapsedState = "ExportingCollapsed";
        internal const string VisualExportingExpandedState = "ExportingExpanded";
        internal const string VisualLoadedState = "Loaded";
        internal const string VisualPrintingState = "Printing";
        internal const string VisualNonFatalErrorOccurredState = "NonFatalErrorOccurred";
        internal const string VisualFatalErrorOccurredState = "FatalErrorOccurred";
        internal const string VisualPreparingToPrintState = "PreparingToPrint";

        /// <summary>
        /// Group names used only by the TemplateVisualState attributes on the class, which describe
        /// the contract the control template must fulfil.
        /// </summary>
        private const string VisualNormalStateGroup = "NormalStates";
        private const string VisualParametersStateGroup = "ParametersPaneStates";
        private const string VisualExportingStateGroup = "ExportingPanelStates";
        /// <summary>
        /// Template part names. OnApplyTemplate fetches the main panel with GetTemplateChild and
        /// finds the rest with FindName inside it. A missing required part throws
        /// ReportViewerException, while the preparing-to-print text and the cancel-printing button
        /// are optional.
        /// </summary>
        private const string DocumentPlaceHolder = "MainPanel";
        private const string ReportPanelPlaceHolder = "ReportPanel";
        private const string ParametersPanePlaceHolder = "ParametersPane";
        private const string ScvReportPanel = "ScvReportPanel";
        private const string EmbeddedToolBar = "EmbeddedToolBar";
        private const string ReportViewerError = "ReportViewerError";
        private const string ExportPanel = "ExportPanel";
        private const string TbkPreparingToPrint = "TbkPreparingToPrint";
        private const string BtnCancelPrinting = "BtnCancelPrinting";

        /// <summary>
        /// Zoom bounds in percent. OnZoomScaleChanged pulls any out-of-range ZoomScale back to
        /// these values, and TouchManagerScale clamps pinch zooms to them before assigning.
        /// </summary>
        private const int MinZoomValue = 10;
        private const int MaxZoomValue = 250;
        /// <summary>
        /// MouseWheelFactor is the zoom step, in percent, that Ctrl plus wheel passes to the
        /// toolbar slider for each wheel event. ScrollFactor is the number of pixels scrolled for
        /// each wheel event, vertically or with Shift horizontally.
        /// </summary>
        private const double MouseWheelFactor = 5d;
        private const double ScrollFactor = 50d;

        /// <summary>
        /// Name of a RectangleGeometry in the main panel. MainPanelLayoutUpdated resizes it to the
        /// control's actual size on every layout pass.
        /// </summary>
        private const string ClippingGeometry = "ClippingGeometry";

        /// <summary>
        /// Identifies the XamReportViewer.ZoomScale dependency property.
        /// </summary>
        public static readonly DependencyProperty ZoomScaleProperty =
            DependencyProperty.Register("ZoomScale", typeof (int), typeof (XamReportViewer),
                                        new PropertyMetadata(100, OnZoomScaleChanged));

        /// <summary>
        /// Identifies the XamReportViewer.PageMargin dependency property.
        /// </summary>
        public static readonly DependencyProperty PageMarginProperty =
            DependencyProperty.Register("PageMargin", typeof(Thickness), typeof(XamReportViewer),
                                        new PropertyMetadata(new Thickness(20), OnPageMarginChanged));

        /// <summary>
        /// Identifies the XamReportViewer.PageFit dependency property.
        /// </summary>
        public static readonly DependencyProperty PageFitProperty =
            DependencyProperty.Register("PageFit", typeof (PageFit), typeof (XamReportViewer),
                                        new PropertyMetadata(PageFit.ZoomScale, OnPageFitChanged));

        /// <summary>
        /// Identifies the XamReportViewer.AutoRender dependency property.
        /// </summary>
        public static readonly DependencyProperty AutoRenderProperty =
            DependencyProperty.Register("AutoRender", typeof (bool), typeof (XamReportViewer),
                                        new PropertyMetadata(true, OnAutoRenderChanged));

        /// <summary>
        /// Identifies the XamReportViewer.RenderSettings dependency property.
        /// </summary>
        public static readonly DependencyProperty RenderSettingsProperty =
            DependencyProperty.Register("RenderSettings", typeof (ViewerRenderSettings), typeof (XamReportViewer),
                                        new PropertyMetadata(OnRenderSettingsChanged));

        /// <summary>
        /// Identifies the XamReportViewer.CurrentPage dependency property.
        /// </summary>
        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register("CurrentPage", typeof (int), typeof (XamReportViewer),
                                        new PropertyMetadata(0, OnCurrentPageChanged));

        /// <summary>
        /// Identifies the XamReportViewer.ToolBarSettings dependency property.
        /// </summary>
        public static readonly DependencyProperty ToolBarSettingsProperty =
            DependencyProperty.Register("ToolBarSettings", typeof (ToolBarSettings), typeof (XamReportViewer),
                                        new PropertyMetadata(OnToolBarSettingsChanged));

        /// <summary>
        /// Identifies the XamReportViewer.EmbeddedFonts dependency property.
        /// </summary>
        public static readonly DependencyProperty EmbeddedFontsProperty =
            DependencyProperty.Register("EmbeddedFonts", typeof (System.Collections.ObjectModel.ObservableCollection<EmbeddedFont>), typeof (XamReportViewer),
                                        null);

        /// <summary>
        /// Identifies the XamReportViewer.Parameters dependency property.
        /// </summary>
        public static readonly DependencyProperty ParametersProperty =
            DependencyProperty.Register("Parameters", typeof (ParameterCollection), typeof (XamReportViewer), null);

        /// <summary>
        /// Identifies the XamReportViewer.IsParametersPaneVisible dependency property.
        /// </summary>
        public static readonly DependencyProperty IsParametersPaneVisibleProperty =
            DependencyProperty.Register("IsParametersPaneVisible", typeof(bool), typeof(XamReportViewer),
                                        new PropertyMetadata(true));

        /// <summary>
        /// Shared monitor for the template-applied and loaded handshake, the zoom clamp in
        /// OnZoomScaleChanged and the render-settings switch. Monitors are re-entrant, so the
        /// nested ZoomScale assignment during clamping can take it again on the same thread.
        /// </summary>
        private readonly Object _lock = new Object();
        /// <summary>
        /// Last state of the normal state group. It starts as Empty so the first OnApplyTemplate
        /// has a state to apply, and each template application re-applies the stored value.
        /// </summary>
        private string _currentState = VisualEmptyState;
        /// <summary>
        /// One factory shared by this viewer, by every exporter created through CreateExporter and
        /// by Export. Its RootViewbox is the hidden Viewbox built in OnApplyTemplate, and its
        /// IsVisualReady follows the load and unload handshake.
        /// </summary>
        private readonly IViewboxFactory _viewboxFactory = new ViewboxFactory();
        /// <summary>
        /// Readonly, so it is assigned only in the constructor, and in design mode it stays null.
        /// It becomes the DataContext of the parameters pane, and its events drive parameter
        /// loading, submission and completion.
        /// </summary>
        private readonly ReportParametersViewModel _parametersViewModel;

        /// <summary>
        /// Runs once for the type, before any instance is created or any static member is used.
        /// This is what gets the PDF and Excel exporter assemblies registered before the first
        /// export.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline", Justification="We cannot remove the static constructor because InternalCompositionInitializer does not have visibility to the assemblies being passed. Fix for bug 118258.")]
        static XamReportViewer()
        {
            // Initialize MEF InternalCompositionInitializer.SystemAssemblies to include the exporting assemblies
            // so that these assemblies may be searched when looking for export object
            foreach (var assembly in ExporterAssemblies)
            {
                // The static constructor runs only once, so this loop adds each exporter assembly
                // to the shared list only once for this class.
                InternalCompositionInitializer.SystemAssemblies.Add(assembly);
            }
        }

        /// <summary>
        /// Gives the assemblies that define PdfDocument and ExcelDocument. A new two-element array
        /// is built on each read.
        /// </summary>
        private static IEnumerable<System.Reflection.Assembly> ExporterAssemblies
        {
            get
            {
                // Taking each assembly from a type it defines ties the list to the referenced
                // assemblies without naming them as strings.
                return new[] { typeof(PdfDocument).Assembly, typeof(ExcelDocument).Assembly};
            }
        }

        /// <summary>
        /// Occurs when the zoom scale changes.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("ZoomScaleEventDescription")]
        public event EventHandler<EventArgs> ZoomScaleChanged;

        /// <summary>
        /// Occurs when a report processing is requested.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("ReportProcessingRequestedEventDescription")]
        public event EventHandler<EventArgs> ReportProcessingRequested;

        /// <summary>
        /// Occurs when an error is encountered during the parameters processing.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("ReportParametersProcessingErrorEventDescription")]
        public event EventHandler<ErrorEventArgs> ReportParametersProcessingError;

        /// <summary>
        /// Occurs after the parameter values have been submitted and passed
        /// the validation.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("ReportParametersSubmitEventDescription")]
        public event EventHandler<EventArgs> ReportParametersSubmit;

        /// <summary>
        /// Occurs when an exception is raised during a page rendering.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("RenderingErrorDescription")]
        public event EventHandler<ErrorEventArgs> RenderingError;

        /// <summary>
        /// Occurs when the report export is starting.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("ExportStartedEventDescription")]
        public event EventHandler<EventArgs> ExportStarted;

        /// <summary>
        /// Occurs when a report export operation has completed, regardless of
        /// whether it was cancelled, aborted due to an error, or completed successfully.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("ExportCompletedEventDescription")]
        public event EventHandler<ExportCompletedEventArgs> ExportCompleted;

        /// <summary>
        /// Occurs when the user cancels a report export operation or when an error
        /// is encountered during the export.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("ExportCanceledEventDescription")]
        public event EventHandler<ExportCanceledEventArgs> ExportCanceled;

        /// <summary>
        /// Occurs while the document is being exported and can be used to track the progress of the operation.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("ExportProgressEventDescription")]
        public event EventHandler<ExportProgressEventArgs> ExportProgress;

        /// <summary>
        /// Occurs when the report processing is starting.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("ProcessingStartedEventDescription")]
        public event EventHandler<ProcessingStartedEventArgs> ProcessingStarted;

        /// <summary>
        /// Occurs when the report processing is in progress .
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("ProcessingProgressEventDescription")]
        public event EventHandler<ProcessingProgressEventArgs> ProcessingProgress;

        /// <summary>
        /// Occurs when the report processing is canceled.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("ProcessingCanceledEventDescription")]
        public event EventHandler<ProcessingCanceledEventArgs> ProcessingCanceled;

        /// <summary>
        /// Occurs when the report processing is completed.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("ProcessingCompletedEventDescription")]
        public event EventHandler<ProcessingCompletedEventArgs> ProcessingCompleted;

        /// <summary>
        /// Occurs when the report print is starting.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("PrintStartedEventDescription")]
        public event EventHandler<EventArgs> PrintStarted;

        /// <summary>
        /// Occurs when preparation for printing starts.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("PrintPreparingStartedEventDescription")]
        public event EventHandler<EventArgs> PrintPreparingStarted;

        /// <summary>
        /// Occurs when preparation for printing has finished and a dialog for choosing a printer is ready to be shown to the user.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("PrintPreparingFinishedEventDescription")]
        public event EventHandler<PrintPreparingFinishedEventArgs> PrintPreparingFinished;

        /// <summary>
        /// Occurs after a report print operation has completed, regardless of
        /// whether it was cancelled, aborted due to an error, or completed successfully.
        /// </summary>
        [Browsable(true)]
        [LocalizedCategory("ViewerEvents")]
        [LocalizedDescription("PrintFinishedEventDescription")]
        public event EventHandler<PrintFinishedEventArgs> PrintFinished;

        /// <summary>
        /// Gets a list of available file formats for the <see cref="Export(Stream, string)"/> method.
        /// </summary>
        public static IEnumerable<string> AvailableExportFormats
        {
            // A new array is built on each read, so callers cannot change the list held by the
            // viewer. Export passes the chosen string through to the state machine unchanged.
            get
            {
                return new string[]
                {
                    "PDF",
                    "XLS",
                    "XLSX"
                };
            }
        }

        /// <summary>
        /// Gets or sets the scale of the content being shown (in percentage).
        /// </summary>
        /// <value>A double that represents the current zoom scale. The default is 100.</value>
        [LocalizedCategory("SettingsCategory")]
        [Browsable(true)]
        [LocalizedDescription("ZoomScaleDescription")]
        public int ZoomScale
        {
            // Any value can be set here. OnZoomScaleChanged then forces values outside 10 to 250
            // back to the nearest bound by setting the property a second time.
            get { return (int)GetValue(ZoomScaleProperty); }
            set { SetValue(ZoomScaleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the render settings to use when rendering the report.
        /// </summary>
        /// <value>A ViewerRenderSettings-derived instance that specifies the settings to use when rendering the report.</value>
        [LocalizedCategory("SettingsCategory")]
        [Browsable(true)]
        [LocalizedDescription("RenderSettingsDescription")]
        public ViewerRenderSettings RenderSettings
        {
            // Setting this runs OnRenderSettingsChanged. That clears the submitted parameter
            // state, moves the PropertyChanged subscription and copies the relevant settings into
            // the state machine.
            get { return (ViewerRenderSettings) GetValue(RenderSettingsProperty); }
            set { SetValue(RenderSettingsProperty, value); }
        }

        /// <summary>
        /// Gets or sets the settings to be used with the <see cref="XamReportViewer"/>.
        /// </summary>
        /// <value>A ToolBarSettings object representing
        /// either the <see cref="XamReportViewer"/>'s embedded toolbar settings.
        /// </value>
        [LocalizedCategory("SettingsCategory")]
        [Browsable(true)]
        [LocalizedDescription("ToolBarSettingsDescription")]
        public ToolBarSettings ToolBarSettings
        {
            // OnToolBarSettingsChanged forwards a new value to the embedded toolbar if one exists.
            // Otherwise OnApplyTemplate applies the stored value when it finds the toolbar.
            get { return (ToolBarSettings)GetValue(ToolBarSettingsProperty); }
            set { SetValue(ToolBarSettingsProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the viewer should start rendering the document once properly configured.
        /// </summary>
        /// <value> True if the viewer should start rendering the document once properly configured; otherwise, false.
        /// </value>
        [LocalizedCategory("SettingsCategory")]
        [LocalizedDescription("AutoRenderDescription")]
        [Browsable(true)]
        public bool AutoRender
        {
            // Each change calls ApplyAutoRender, and that call only reaches the state machine
            // while the value is true.
            get { return (bool)GetValue(AutoRenderProperty); }
            set { SetValue(AutoRenderProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating how page scaling is applied to the viewer when showing a page.
        /// </summary>
        /// <value>One of the PageFit values.</value>
        [LocalizedCategory("SettingsCategory")]
        [LocalizedDescription("PageFitDescription")]
        [Browsable(true)]
        public PageFit PageFit
        {
            // A change applies the new fit at once through ApplyPageFit. PageFit.ZoomScale leaves
            // the current zoom as it is.
            get { return (PageFit)GetValue(PageFitProperty); }
            set { SetValue(PageFitProperty, value); }
        }

        /// <summary>
        /// Gets or sets the margin shown around the page.
        /// </summary>
        /// <value>A Thickness that represents the page margins in pixels, the default is 20 pixels on all four sides.
        /// </value>
        public Thickness PageMargin
        {
            // A change calls AdjustMargins, which resizes the margin canvas, moves the page inside
            // it and applies the page fit again.
            get { return (Thickness)GetValue(PageMarginProperty); }
            set { SetValue(PageMarginProperty, value); }
        }

        /// <summary>
        /// Gets or sets the value that specifies the index of current visible page.
        /// </summary>
        /// <value>The current page number, the default is zero.</value>
        [Browsable(false)]
        [LocalizedDescription("CurrentPageDescription")]
        [LocalizedCategory("SettingsCategory")]
        public int CurrentPage
        {
            // Navigation treats pages as 1-based, since MoveToFirstPage sets 1, although the
            // default is 0. Each real change calls the state machine's CurrentPageChanged with the
            // old and new numbers. Setting the value it already holds raises no change callback.
            get { return (int)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        /// <summary>
        /// Gets the collection of embedded fonts to include with the report.
        /// </summary>
        /// <value>It's a collection of <see cref="EmbeddedFont"/>. The collection is by default
        /// an empty collection.</value>
        public System.Collections.ObjectModel.ObservableCollection<EmbeddedFont> EmbeddedFonts
        {
            // The private setter is used only by the constructor, which skips it in design mode.
            // In design mode the value stays null, and Export replaces a null value with an empty
            // sequence.
            get { return (System.Collections.ObjectModel.ObservableCollection<EmbeddedFont>)GetValue(EmbeddedFontsProperty); }
            private set { SetValue(EmbeddedFontsProperty, value); }
        }

        /// <summary>
        /// Gets the collection of parameters that will be used at the processing level.
        /// </summary>
        /// <value>It's a collection of <see cref="Parameter"/>. The collection is by default
        /// an empty collection.</value>
        [Browsable(false)]
        [LocalizedCategory("SettingsCategory")]
        [LocalizedDescription("ParametersDescription")]
        public ParameterCollection Parameters
        {
            // The constructor sets a new collection even in design mode. Its CollectionChanged
            // handler is attached only outside design mode, and only to that first collection, not
            // to one assigned later through this setter.
            get { return (ParameterCollection)GetValue(ParametersProperty); }
            set { SetValue(ParametersProperty, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the user can access report parameters through
        /// the default built-in parameters pane.
        /// </summary>
        /// <value>True if the platform internal parameters pane can be accessed, false otherwise.</value>
        [LocalizedCategory("SettingsCategory")]
        [Browsable(true)]
        [LocalizedDescription("IsParametersPaneVisibleDescription")]
        public bool IsParametersPaneVisible
        {
            get
            {
                // Has no change callback. CheckForReportParameters reads it when resetting and
                // passes its inverse to ForceHideParametersPane, so a change takes effect at the
                // next reset.
                return (bool)GetValue(IsParametersPaneVisibleProperty);
            }
            set
            {
                SetValue(IsParametersPaneVisibleProperty, value);
            }
        }

        /// <summary>
        /// Internal read-only access to the zoom bounds, in percent.
        /// </summary>
        internal static int MinZoom { get { return MinZoomValue; } }

        internal static int MaxZoom { get { return MaxZoomValue; } }

        /// <summary>
        /// Set by SetVisualState to the normal-group state being replaced. An error state that
        /// arrives while another error is already shown does not change it.
        /// </summary>
        internal string PreviousState { get; set; }

        /// <summary>
        /// Read only in OnApplyTemplate. When it is true and a toolbar was supplied through
        /// ToolBar, the template's embedded toolbar is removed.
        /// </summary>
        internal bool InPreview { get; set; }

        /// <summary>
        /// Gets a value indicating whether the current parameters values have been submitted.
        /// </summary>
        internal bool SubmitClicked { get; private set; }

        /// <summary>
        /// Null in design mode, because the constructor returns before creating it. That is why
        /// most members check IsInDesignMode before using it.
        /// </summary>
        internal IViewerStateMachine ViewerStateMachine { get; private set; }

        /// <summary>
        /// Reads and writes go straight to the state machine and are skipped in design mode, where
        /// the getter returns null.
        /// </summary>
        internal Report ReportDefinition
        {
            get
            {
                if (IsInDesignMode()) return null;
                return ViewerStateMachine.ReportDefinition;
            }
            set
            {
                if (IsInDesignMode()) return;
                ViewerStateMachine.ReportDefinition = value;
            }
        }

        /// <summary>
        /// A toolbar supplied from outside. OnApplyTemplate keeps it and drops the embedded one
        /// when InPreview is set. Otherwise it detaches it and copies its ToolBarStatus into the
        /// embedded toolbar.
        /// </summary>
        internal ReportViewerToolBar ToolBar { set { _toolBar = value; } }

        /// <summary>
        /// Null in design mode. OnRenderSettingsChanged clears the state machine's copy, so
        /// GetCurrentPageSettings returns null until the state machine supplies new data.
        /// </summary>
        internal PageSettingsData CurrentPageSettingsData
        {
            get
            {
                if (IsInDesignMode()) return null;
                return ViewerStateMachine.CurrentPageSettingsData;
            }
        }

        /// <summary>
        /// Copied into every exporter built by CreateExporter.
        /// </summary>
        internal bool IsWindowsFormsContext
        {
            get;
            set;
        }

        /// <summary>
        /// Created on first read as CurrentRegionInfo unless a value was set before.
        /// GetCurrentPageSettings uses its IsMetric flag to choose centimetres or inches.
        /// </summary>
        internal IRegionInfo RegionInfo { get { return _regionInfo ?? (_regionInfo = new CurrentRegionInfo()); } set { _regionInfo = value; } }

        /// <summary>
        /// The setter stores the state and passes it to the error control if the template is
        /// already applied. OnApplyTemplate passes on a stored state when the template arrives
        /// later, so the order of these two steps does not matter.
        /// </summary>
        private ErrorState ErrorState
        {
            get { return _errorState; }
            set
            {
                _errorState = value;
                if (_errorControl != null)
                {
                    _errorControl.ErrorReport = _errorState;
                }
            }
        }

        private Infragistics.Reports.Expressions.IRegionInfo _regionInfo;

        /// <summary>
        /// FittingWidth and FittingPage are set to true by FitToWidth and FitToPage, just before
        /// those methods assign ZoomScale.
        /// </summary>
        internal Boolean FittingWidth
        {
            get;
            set;
        }

        internal Boolean FittingPage
        {
            get;
            set;
        }

        /// <summary>
        /// Creates an exporter for the report definition at the specified location.
        /// </summary>
        /// <param name="definitionUri">The location of the report definition.</param>
        /// <returns>An exporter configured with the current viewer settings.</returns>
        public IClientExporter CreateExporter(Uri definitionUri)
        {
            // Each overload builds a new ClientExporter on the viewer's shared viewbox factory and
            // the state machine's rendering engine factory. The exporter therefore renders with
            // the same engine the viewer uses, apart from the definition source.
            var exporter = new ClientExporter(_viewboxFactory, definitionUri)
                               {
                                   RenderingEngineFactory = ViewerStateMachine.RenderingEngineFactory,
                                   IsWindowsFormsContext = IsWindowsFormsContext
                               };
            return exporter;
        }

        /// <summary>
        /// Creates an exporter for the report definition read from the specified stream.
        /// </summary>
        /// <param name="definitionStream">The stream that holds the report definition.</param>
        /// <returns>An exporter configured with the current viewer settings.</returns>
        public IClientExporter CreateExporter(Stream definitionStream)
        {
            // Same configuration as the Uri overload, but the definition is read from the given
            // stream.
            var exporter = new ClientExporter(_viewboxFactory, definitionStream)
                               {
                                   RenderingEngineFactory = ViewerStateMachine.RenderingEngineFactory,
                                   IsWindowsFormsContext = IsWindowsFormsContext
                               };
            return exporter;
        }

        /// <summary>
        /// Creates an exporter for the report definition at the specified location, using the specified service endpoint.
        /// </summary>
        /// <param name="definitionUri">The location of the report definition.</param>
        /// <param name="serviceEndpointDefinitionUri">The location of the service endpoint.</param>
        /// <returns>An exporter configured with the current viewer settings.</returns>
        public IClientExporter CreateExporter(Uri definitionUri, Uri serviceEndpointDefinitionUri)
        {
            // Same configuration, with a service endpoint added for server-side processing.
            var exporter = new ClientExporter(_viewboxFactory, definitionUri, serviceEndpointDefinitionUri)
                               {
                                   RenderingEngineFactory = ViewerStateMachine.RenderingEngineFactory,
                                   IsWindowsFormsContext = IsWindowsFormsContext
                               };
            return exporter;
        }

        /// <summary>
        /// Converts the current report to the specified format and saves it to the specified stream using the current viewer settings.
        /// </summary>
        /// <param name="targetStream">The stream to use when saving the rendered document. Cannot be null.</param>
        /// <param name="renderingFormat">One of the file formats in the AvailableExportFormats collection.</param>
        public void Export(Stream targetStream, string renderingFormat)
        {
            // Ignored in design mode. Otherwise export starts on the state machine with the shared
            // viewbox factory and the embedded fonts.
            if (IsInDesignMode()) return;

            // EmbeddedFonts is null only when the constructor skipped it, so an empty sequence
            // stands in for it here.
            IEnumerable<EmbeddedFont> fonts = EmbeddedFonts ?? Enumerable.Empty<EmbeddedFont>();
            ViewerStateMachine.Export(targetStream, renderingFormat, _viewboxFactory, fonts);
            // The toolbar export buttons are disabled after the export has been handed off, so the
            // user cannot start a second export from the toolbar while this one runs.
            DisableToolBarExportButtons();
        }

        /// <summary>
        /// Cancels a previous export operation.
        /// </summary>
        public void CancelExport()
        {
            // Has no effect in design mode or when no export is running, so the export panel's
            // cancel button can be clicked while idle without reaching the state machine.
            if (IsInDesignMode() || !ViewerStateMachine.IsExporting) return;
            ViewerStateMachine.CancelExport();
        }

        /// <summary>
        /// Requests a render of the report using the current viewer configuration.
        /// </summary>
        public void RenderReport()
        {
            if (IsInDesignMode()) return;

            // Clearing the flag makes a later Refresh render from the bound Parameters again,
            // instead of reusing values submitted through the parameters pane.
            SubmitClicked = false;
            NotifyReportProcessingRequested();
            // The first argument is true here and false in RefreshInternal. The parameter
            // dictionary is null when Parameters is empty or fails validation in
            // GetParameterValuesFromBinding.
            ViewerStateMachine.Render(true, GetParameterValuesFromBinding());
        }

        /// <summary>
        /// Refreshes the report using the current viewer configuration and the last selected set of parameter values.
        /// </summary>
        public void Refresh()
        {
            if (IsInDesignMode()) return;
            
            // After a pane submit, Refresh reuses _selectedParameterValues through
            // RefreshInternal. Otherwise it behaves like RenderReport and reads the bound
            // Parameters again.
            if (SubmitClicked)
            {
                NotifyReportProcessingRequested();
                RefreshInternal();
            }
            else
            {
                RenderReport();
            }
        }

        /// <summary>
        /// Cancels any current rendering process.
        /// </summary>
        public void Cancel()
        {
            if (IsInDesignMode()) return;

            // ProcessingCanceled is raised here with isRepaginating false and no error, before the
            // state machine is asked to cancel.
            NotifyProcessingCanceled(false, null);
            ViewerStateMachine.Cancel();
        }

        /// <summary>
        /// Moves to the first page.
        /// </summary>
        public void MoveToFirstPage()
        {
            if (IsInDesignMode()) return;

            // All four navigation methods throw ReportViewerException until the state machine
            // reports that navigation is possible. Only design mode skips this check.
            if (!ViewerStateMachine.CanNavigate())
            {
                throw new ReportViewerException(SR.ReportHasNotFinishedLoadingErrorMsg);
            }

            // Changing CurrentPage is what moves pages, because OnCurrentPageChanged forwards the
            // change to the state machine. Nothing happens if the viewer is already on page 1.
            CurrentPage = 1;
        }

        /// <summary>
        /// Moves to the last page.
        /// </summary>
        public void MoveToLastPage()
        {
            if (IsInDesignMode()) return;

            if (!ViewerStateMachine.CanNavigate())
            {
                throw new ReportViewerException(SR.ReportHasNotFinishedLoadingErrorMsg);
            }

            // The last page number is the state machine's page count.
            CurrentPage = ViewerStateMachine.TotalPages;
        }

        /// <summary>
        /// Moves to the next page.
        /// </summary>
        public void MoveToNextPage()
        {
            if (IsInDesignMode()) return;

            if (!ViewerStateMachine.CanNavigate())
            {
                throw new ReportViewerException(SR.ReportHasNotFinishedLoadingErrorMsg);
            }

            // Next and previous stop at the ends of the range 1 to TotalPages and do not wrap. On
            // page 5 of 5, MoveToNextPage changes nothing.
            if (CurrentPage < ViewerStateMachine.TotalPages)
            {
                CurrentPage += 1;
            }
        }

        /// <summary>
        /// Moves to the previous page.
        /// </summary>
        public void MoveToPreviousPage()
        {
            if (IsInDesignMode()) return;

            if (!ViewerStateMachine.CanNavigate())
            {
                throw new ReportViewerException(SR.ReportHasNotFinishedLoadingErrorMsg);
            }

            // On page 1, MoveToPreviousPage changes nothing.
            if (CurrentPage > 1)
            {
                CurrentPage -= 1;
            }
        }

        /// <summary>
        /// Fits the report to the viewer width.
        /// </summary>
        public void FitToWidth()
        {
            // Needs the canvas tree built and measured, because a zero width would divide by zero.
            // ActualWidth of the margin canvas is its unscaled width, since render transforms do
            // not change layout size.
            if (_marginContainer != null && _marginContainer.ActualWidth > 0 && _marginContainer.ActualHeight > 0)
            {
                // The vertical scroll bar's width is taken from the viewport, so the fitted page
                // does not end up under it.
                IEnumerable<ScrollBar> verticalScrollBar = _scvReportPanel.FindVisualChildren<ScrollBar>().
                    Where(x => x.Orientation == Orientation.Vertical);

                ScrollBar sb = verticalScrollBar.FirstOrDefault();
                // Falls back to 20 pixels when the template has no vertical scroll bar or its
                // width is auto (NaN).
                double _scrollBarSize = sb == null || double.IsNaN(sb.Width) ? 20 : sb.Width;

                // Example: viewport width 820, scroll bar 20, margin canvas 866 (page 826 plus 20
                // on each side). (820 - 20) / 866 * 100 = 92.4, which the cast truncates to 92. A
                // result below 10 is raised to 10 by OnZoomScaleChanged.
                int zoomQuantity = (int) ((_scvReportPanel.ViewportWidth - _scrollBarSize) / _marginContainer.ActualWidth * 100);

                FittingWidth = true;
                ZoomScale = zoomQuantity;
            }
        }

        /// <summary>
        /// Fits the report to the viewer size.
        /// </summary>
        public void FitToPage()
        {
            // Uses the smaller of the width and height ratios, so the whole page fits in both
            // directions. The same size guard keeps both divisors positive.
            if (_marginContainer != null && _marginContainer.ActualWidth > 0 && _marginContainer.ActualHeight > 0)
            {
                double zoomScaleX = _scvReportPanel.ViewportWidth/_marginContainer.ActualWidth;
                double zoomScaleY = _scvReportPanel.ViewportHeight/_marginContainer.ActualHeight;

                FittingPage = true;
                // Example: viewport 800 by 600 and content 866 by 1140 give ratios of 0.92 and
                // 0.53. The smaller one becomes a ZoomScale of 52.
                ZoomScale = (int) (Math.Min(zoomScaleX, zoomScaleY)*100);
            }
        }

        /// <summary>
        /// Invoked whenever application code or internal processes (such as a rebuilding
        /// layout pass) call ApplyTemplate. In simplest terms, this means the method is
        /// called just before a UI element displays in an application. For more information,
        /// see Optimizing Performance: Controls.
        /// </summary>
        public override void OnApplyTemplate()
        {
            // Can run again whenever the template is replaced. Part references are read fresh each
            // time, while the canvas tree is built once and moved into the new report panel.
            base.OnApplyTemplate();

            // The main panel is fetched as a template child. The other parts are found by name
            // within its namescope, which is why every later lookup goes through
            // _mainPanel.FindName.
            _mainPanel = GetTemplateChild(DocumentPlaceHolder) as Grid;
            if (_mainPanel == null)
            {
                throw new ReportViewerException(SR.MissingMainPanelErrorMsg);
            }

            // An invisible Viewbox is added to column 1 of the main panel and becomes the shared
            // factory's root. Opacity 0 keeps it in the visual tree without showing it, and every
            // template application creates a new one.
            _renderingViewbox = new Viewbox { Opacity = 0 };
            _mainPanel.Children.Add(_renderingViewbox);
            Grid.SetColumn(_renderingViewbox, 1);
            _viewboxFactory.RootViewbox = _renderingViewbox;

            // The scroll helper canvas outlives a template change. It must be removed from the old
            // report panel before being added to the new one, because an element can have only one
            // parent.
            if (_reportPanel != null && _scrollHelperPanel != null)
            {
                _reportPanel.Children.Remove(_scrollHelperPanel);
            }

            _reportPanel = _mainPanel.FindName(ReportPanelPlaceHolder) as Grid;
            if (_reportPanel == null)
            {
                throw new ReportViewerException(SR.MissingPagePanelErrorMsg);
            }

            // ReportPanelMouseWheel marks wheel events handled at the report panel.
            // ViewerMouseWheel, added later with handledEventsToo, still does the scrolling and
            // zooming.
            _reportPanel.MouseWheel += ReportPanelMouseWheel;

            // Touch gestures on the report panel map to zoom (Scale), page changes (Swipe), fit
            // toggling (DoubleTap) and edge tracking (Tap, ManipulationStarted).
            _touchManager = new TouchManager(_reportPanel);
            _touchManager.ManipulationStarted += TouchManagerManipulationStarted;
            _touchManager.Tap += TouchManagerTap;
            _touchManager.Scale += TouchManagerScale;
            _touchManager.Swipe += TouchManagerSwipe;
            _touchManager.DoubleTap += TouchManagerDoubleTap;

            _scvReportPanel = _mainPanel.FindName(ScvReportPanel) as ScrollViewer;
            if (_scvReportPanel == null)
            {
                throw new ReportViewerException(SR.MissingPageScrollBarErrorMsg);
            }

            _parametersPane = _mainPanel.FindName(ParametersPanePlaceHolder) as ReportParametersPaneControl;
            if (_parametersPane == null)
            {
                throw new ReportViewerException(SR.MissingParametersPaneErrorMsg);
            }

            _errorControl = _mainPanel.FindName(ReportViewerError) as ReportViewerError;
            if (_errorControl == null)
            {
                throw new ReportViewerException(SR.MissingErrorsControlErrorMsg);
            }

            // Closing the error control is passed through to the state machine by ErrorClosed.
            _errorControl.ErrorClosed += ErrorClosed;

            _exportControl = _mainPanel.FindName(ExportPanel) as ExportProgressControl;
            if (_exportControl == null)
            {
                throw new ReportViewerException(SR.MissingErrorsControlErrorMsg);
            }

            // The export panel's cancel button goes through CancelExport, which does nothing if no
            // export is running.
            _exportControl.Canceled += OnExportControlCancelClick;

            // These two parts are optional. Without the text block, ReportPrintProgress returns
            // early, and without the button there is no cancel-printing handler.
            _tbkPreparingToPrint = _mainPanel.FindName(TbkPreparingToPrint) as TextBlock;
            _btnCancelPrinting = _mainPanel.FindName(BtnCancelPrinting) as Button;
            if (_btnCancelPrinting != null)
            {
                _btnCancelPrinting.Click += BtnCancelPrintingClick;
            }

            // Passes on an error that LoadErrorState stored before this template existed.
            if (ErrorState != null)
            {
                _errorControl.ErrorReport = ErrorState;
            }

            // The pane starts collapsed. ParametersViewModelParametersProcessingFinished shows it
            // only when the report turns out to have parameters.
            _parametersPane.Visibility = Visibility.Collapsed;
            _parametersPane.DataContext = _parametersViewModel;

            // Built only on the first template application. The scroll helper canvas is sized to
            // the scaled content so the ScrollViewer's extent follows the zoom. The margin canvas
            // inside it has the unscaled page-plus-margin size and carries the ScaleTransform. The
            // page canvas inside that is offset by the margins.
            if (_scrollHelperPanel == null)
            {
                // A transparent brush, unlike a null background, makes the whole area
                // hit-testable, so dragging to pan also works over empty space around the page.
                _scrollHelperPanel = new Canvas
                                         {
                                             Background = new SolidColorBrush(Colors.Transparent),
                                             HorizontalAlignment = HorizontalAlignment.Center,
                                             VerticalAlignment = VerticalAlignment.Center
                                         };
                _pageContainer = new Canvas
                                     {
                                         HorizontalAlignment = HorizontalAlignment.Left,
                                         VerticalAlignment = VerticalAlignment.Top
                                     };
                _marginContainer = new Canvas
                                       {
                                           HorizontalAlignment = HorizontalAlignment.Left,
                                           VerticalAlignment = VerticalAlignment.Top
                                       };
                _marginContainer.Children.Add(_pageContainer);
                _scrollHelperPanel.Children.Add(_marginContainer);

                // A zero-sized TextBox takes no layout space. It is added to the report panel only
                // on the first template application.
                _focusableTextBox = new TextBox { Width = 0, Height = 0 };
                _reportPanel.Children.Add(_focusableTextBox);

                // Drag-to-pan handlers are attached only at run time. Down and move start and
                // follow a drag, and up ends it.
                if (!IsInDesignMode())
                {
                    _scrollHelperPanel.MouseLeftButtonDown += ReportPanelMouseLeftButtonDown;
                    _scrollHelperPanel.MouseLeftButtonUp += ReportPanelMouseLeftButtonUp;
                    _scrollHelperPanel.MouseMove += ReportPanelMouseMove;
                }

                // Scaling from the top-left origin grows the page to the right and downward, which
                // matches the top-left alignment of the margin canvas inside the scroll helper.
                TransformGroup transforms = new TransformGroup();
                _marginContainerScale = new ScaleTransform();
                transforms.Children.Add(_marginContainerScale);
                _marginContainer.RenderTransform = transforms;
                _marginContainer.RenderTransformOrigin = new Point(0, 0);
            }

            // Runs on every application, after the detach above, so the single canvas tree always
            // lives in the current report panel.
            _reportPanel.Children.Add(_scrollHelperPanel);

            // In preview with a toolbar supplied from outside, the embedded toolbar is removed
            // from the main panel, so only one toolbar drives the viewer.
            if (_toolBar != null && InPreview)
            {
                //do not show the embedded toolbar in preview mode
                ReportViewerToolBar embededToolbar = _mainPanel.FindName(EmbeddedToolBar) as ReportViewerToolBar;
                if (embededToolbar != null)
                {
                    _mainPanel.Children.Remove(embededToolbar);
                }
            }
            else
            {
                //show an embedded toolbar when the parent window is not the preview window or by default
                //we need to keep track of whether parent window is showing and current page is cached so toolbar
                //can remain associated with the viewer if it has been loaded
                var isToolBarLoaded = false;
                // When a previous toolbar exists, its status is saved and the old toolbar is
                // detached from the viewer. The embedded toolbar then takes over from where the
                // old one left off.
                ReportViewerToolBar.ReportViewerToolBarStatus toolBarStatus = null;
                if (_toolBar != null)
                {
                    _toolBar.Viewer = null;
                    toolBarStatus = _toolBar.ToolBarStatus;
                    isToolBarLoaded = true;
                }

                _toolBar = _mainPanel.FindName(EmbeddedToolBar) as ReportViewerToolBar;

                if (_toolBar != null)
                {
                    if (isToolBarLoaded)
                    {
                        // Forces the new toolbar's template to load, so its parts exist before the
                        // saved status is applied to them.
                        _toolBar.ApplyTemplate();
                        _toolBar.ToolBarStatus = toolBarStatus;
                    }

                    // The viewer is attached before the settings are applied. ToolBarSettings
                    // replaces the toolbar's own settings only when a value has been set.
                    _toolBar.Viewer = this;
                    if (ToolBarSettings != null)
                    {
                        _toolBar.ToolBarSettings = ToolBarSettings;
                    }
                }
            }

            // Key and wheel handlers are registered with handledEventsToo set to true, so they
            // still run after child controls such as the ScrollViewer have handled the event.
            if (!IsInDesignMode())
            {
                _reportPanel.SizeChanged += OnReportPanelSizeChanged;
                _reportPanel.MouseLeftButtonDown += ReportPanelMouseLeftButtonDown;
                AddHandler(KeyDownEvent, new KeyEventHandler(ViewerKeyDown), true);
                AddHandler(MouseWheelEvent, new MouseWheelEventHandler(ViewerMouseWheel), true);    
            }

            // The clipping rectangle is kept in step with the control's size on each layout pass.
            _mainPanel.LayoutUpdated += MainPanelLayoutUpdated;
            // Applies the state recorded before this template existed, so a template replaced
            // mid-report still shows, for example, Loaded or an error.
            SetVisualState(_currentState);
            if (!IsInDesignMode())
            {
                // OnApplyTemplate and ReportViewerLoaded can run in either order. Each sets its
                // own flag under the lock, and whichever runs second marks the factory and state
                // machine as visually ready.
                lock (_lock)
                {
                    _templateApplied = true;
                    if (_loadedEventCalled)
                    {
                        _viewboxFactory.IsVisualReady = true;
                        ViewerStateMachine.IsVisualReady = true;
                    }
                }
            }
        }

        /// <summary>
        /// Prepares the report to be printed using the specified page settings and sets the PrintFinished event to the event handler.
        /// </summary>
        /// <param name="pageSettings">The page settings to use.</param>
        public void Repaginate(PageSettings pageSettings)
        {
            // Ignored in design mode. A null argument is rejected by the NotNull check, and
            // otherwise the settings are converted to PageSettingsData and handed to the internal
            // overload.
            if (IsInDesignMode()) return;

            DataContract.NotNull(pageSettings, "pageSettings");

            Repaginate(pageSettings.ToPageSettingsData());
        }

        /// <summary>
        /// Gets the current page settings.
        /// </summary>
        /// <returns>The settings for the current page.</returns>
        public PageSettings GetCurrentPageSettings()
        {
            // The unit is picked first: centimetres for metric regions, inches otherwise. The
            // RegionInfo getter therefore creates its default even when the method then returns
            // null.
            Unit preferredUnit = RegionInfo.IsMetric ? Unit.Centimeter : Unit.Inch;

            // Null in design mode and whenever the state machine has no current page settings, for
            // example right after RenderSettings changed.
            if (CurrentPageSettingsData == null) return null;

            PageSettings settings = new PageSettings
            {
                PageOrientation = CurrentPageSettingsData.IsLandscape ? PageOrientation.Landscape : PageOrientation.Portrait,
            };

            // Margins arrive in twips and are converted to the chosen unit, then rounded to two
            // decimals. Example: 1440 twips is 1 inch, or 2.54 cm.
            MarginSettings marginSettings = new MarginSettings
            {
                LeftMargin = new Measure(CurrentPageSettingsData.LeftMargin, Unit.Twips),
                TopMargin = new Measure(CurrentPageSettingsData.TopMargin, Unit.Twips),
                RightMargin = new Measure(CurrentPageSettingsData.RightMargin, Unit.Twips),
                BottomMargin = new Measure(CurrentPageSettingsData.BottomMargin, Unit.Twips),
                Mirrored = CurrentPageSettingsData.IsMirrored
            };
            marginSettings.ConvertMeasuresTo(preferredUnit);
            marginSettings.RoundMeasuresTo(2);
            settings.MarginSettings = marginSettings;

            // The paper size is looked up from the stored width and height, then converted and
            // rounded in the same way as the margins.
            settings.PaperSize = PaperSize.GetPaperSizeByDimensions(CurrentPageSettingsData.Width, CurrentPageSettingsData.Height);
            settings.PaperSize.ConvertMeasuresTo(preferredUnit);
            settings.PaperSize.RoundMeasuresTo(2);

            return settings;
        }

        /// <summary>
        /// Prints the preview using the system print dialog as the current print dialog.
        /// </summary>
        public void PrintWithDialog()
        {
            if (IsInDesignMode()) return;

            // Ignored in design mode. The dialog and printing itself are handled by the state
            // machine.
            ViewerStateMachine.PrintWithDialog();
        }

        /// <summary>
        /// True when a designer hosts the control. Most members check this first because the state
        /// machine does not exist in that case.
        /// </summary>
        internal bool IsInDesignMode()
        {
            return DesignerProperties.GetIsInDesignMode(this);
        }

        /// <summary>
        /// Decides whether a render can start now. It gives true at once if a definition is already
        /// loaded. Otherwise it needs complete render settings, then data that is ready, then valid
        /// bound parameters.
        /// </summary>
        internal bool HasValidSettings()
        {
            if (IsInDesignMode()) return false;

            // Since we can skip validation and subsequent prompting for parameter values if 
            // the definition has already been loaded, we will check that first.
            if (ViewerStateMachine.ReportDefinition != null) return true;

            // Check the render settings for null and that required properties are set and that they are valid.
            if (RenderSettings != null && RenderSettings.IsRequiredConfigurationSet())
            {
                // Check to see if we can go ahead to auto render the report, no configuration setting was null
                if (RenderSettings.IsRequiredDataSource())
                {
                    // If auto render is taking place, unsubscribe data source event if there was any
                    UnsubscribeDataReadyNotification();

                    // Is there are any parameters, check to see whether we can render report.
                    return HasValidParameters();
                }

                // Check if we need to wait until the data source can be loaded
                SubscribeDataReadyNotification();
            }

            // Reached in design mode, with missing or incomplete settings, or while waiting for
            // data. When waiting for data, DataReady is now subscribed and will call
            // ApplyAutoRender.
            return false;
        }

        internal void ClosePreview()
        {
            if (IsInDesignMode()) return;
            ViewerStateMachine.ClosePreview();
        }

        /// <summary>
        /// Each Notify method copies the event to a local before the null check. A handler removed
        /// in between cannot then cause a call through null.
        /// </summary>
        internal void NotifyProcessingStarted(bool isRepaginating)
        {
            var handler = ProcessingStarted;

            if (handler != null)
            {
                handler(this, new ProcessingStartedEventArgs(isRepaginating));
            }
        }

        internal void NotifyProcessingProgress(bool isRepaginating, int pagesProcessed)
        {
            var handler = ProcessingProgress;

            if (handler != null)
            {
                handler(this, new ProcessingProgressEventArgs(isRepaginating, pagesProcessed));
            }
        }

        internal void NotifyProcessingCanceled(bool isRepaginating, Exception error)
        {
            var handler = ProcessingCanceled;

            if (handler != null)
            {
                handler(this, new ProcessingCanceledEventArgs(isRepaginating, error));
            }
        }

        internal void NotifyProcessingCompleted(bool isRepaginating, int totalPages)
        {
            var handler = ProcessingCompleted;

            if (handler != null)
            {
                handler(this, new ProcessingCompletedEventArgs(isRepaginating, totalPages));
            }
        }

        internal void NotifyExportStarted()
        {
            var handler = ExportStarted;
            if (handler != null)
                handler(this, new EventArgs());
        }

        internal void NotifyReportProcessingRequested()
        {
            var handler = ReportProcessingRequested;
            if (handler != null)
                handler(this, new EventArgs());
        }

        /// <summary>
        /// Errors raised while processing parameters are always flagged as fatal.
        /// </summary>
        internal void NotifyReportParametersProcessingError(Exception error)
        {
            var handler = ReportParametersProcessingError;
            if (handler != null)
                handler(this, new ErrorEventArgs(error) { IsFatal = true });
        }

        internal void NotifyReportParametersSubmit()
        {
            var handler = ReportParametersSubmit;
            if (handler != null)
                handler(this, new EventArgs());
        }

        internal void NotifyExportCompleted(ExportCompletedEventArgs args)
        {
            // The export progress bar is reset before subscribers hear of completion. Cancellation
            // does the same in NotifyExportCanceled.
            SetExportProgress(0);

            var handler = ExportCompleted;
            if (handler != null)
                handler(this, args);
        }

        /// <summary>
        /// Safe to call from any thread: the update is posted to the control's dispatcher with
        /// BeginInvoke. NaN switches the bar to indeterminate, and any other value sets its
        /// position. Nothing happens before the template supplies the export control.
        /// </summary>
        internal void SetExportProgress(double newProgressValue)
        {
            if (_exportControl != null)
                Dispatcher.BeginInvoke(() =>
                {
                    if (Double.IsNaN(newProgressValue))
                    {
                        _exportControl.IsIndeterminate = true;
                    }
                    else
                    {
                        _exportControl.IsIndeterminate = false;
                        _exportControl.Progress = newProgressValue;
                    }
                });
        }

        /// <summary>
        /// Passes the element counts through unchanged. isSaving tells subscribers which phase of
        /// the export the counts belong to.
        /// </summary>
        internal void NotifyExportProgress(int elementsProcessed, int totalElements, bool isSaving)
        {
            var handler = ExportProgress;
            if (handler != null)
                handler(this, new ExportProgressEventArgs(elementsProcessed, totalElements, isSaving));
        }

        internal void NotifyExportCanceled(Exception error, Stream stream)
        {
            // The stream that was being written is passed to subscribers together with the error.
            SetExportProgress(0);

            var handler = ExportCanceled;
            if (handler != null)
                handler(this, new ExportCanceledEventArgs() {Error = error, Stream = stream});
        }

        /// <summary>
        /// Calls each subscriber in turn and stops at the first one that sets Handled. Returns true
        /// only in that case, and false when there are no subscribers or none handled the error.
        /// </summary>
        internal bool NotifyRenderingError(ErrorEventArgs args)
        {
            var handler = RenderingError;

            if (handler == null) return false;

            foreach (var handlerInstance in handler.GetInvocationList().Cast<EventHandler<ErrorEventArgs>>())
            {
                handlerInstance(this, args);
                if (args.Handled) return true;
            }

            return false;
        }

        /// <summary>
        /// The four print notifications pass the caller's argument objects through unchanged.
        /// </summary>
        internal void NotifyPrintStarted(EventArgs eventArgs)
        {
            var handler = PrintStarted;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        internal void NotifyPrintFinished(PrintFinishedEventArgs eventArgs)
        {
            var handler = PrintFinished;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        internal void NotifyPrintPreparingStarted(EventArgs eventArgs)
        {
            var handler = PrintPreparingStarted;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        internal void NotifyPrintPreparingFinished(PrintPreparingFinishedEventArgs eventArgs)
        {
            var handler = PrintPreparingFinished;
            if (handler != null)
            {
                handler(this, eventArgs);
            }
        }

        /// <summary>
        /// Does nothing before the template has built the canvas tree.
        /// </summary>
        internal void ClearPageContainer()
        {
            if (_pageContainer != null)
                _pageContainer.Children.Clear();
        }

        /// <summary>
        /// Called when AutoRender changes, when data becomes ready and when every bound parameter
        /// is complete. It reaches the state machine only outside design mode and while AutoRender
        /// is true.
        /// </summary>
        internal void ApplyAutoRender()
        {
            if (IsInDesignMode() || !AutoRender) return;
            ViewerStateMachine.ApplyAutoRender();
        }

        /// <summary>
        /// Uses the same renderer as Render, so it sets Report first. It passes true as the third
        /// argument, where on-screen rendering passes false.
        /// </summary>
        internal RenderedObject RenderForPrinting(Page page, Report report)
        {
            _renderer.Report = report;
            return _renderer.Render(page, null, true);
        }

        /// <summary>
        /// Goes through the ErrorState setter, so the error control is updated now or when the
        /// template is applied.
        /// </summary>
        internal void LoadErrorState(ErrorState errorState)
        {
            ErrorState = errorState;
        }

        /// <summary>
        /// Disables/resets the entire embedded toolbar.
        /// </summary>
        internal void DisableToolbar()
        {
            // Resets the whole embedded toolbar: navigation, export and zoom buttons are disabled,
            // and the page counters are cleared.
            DisableToolBarNavigationButtons();
            DisableToolBarExportButtons();
            DisableToolBarZoomButtons();
            ResetToolBarPageCounters();
        }

        internal void EnableReportParametersPanelControlSubmitButton()
        {
            // Like the toolbar wrappers below, this does nothing while the matching template part
            // is missing.
            if (_parametersPane == null) return;
            _parametersPane.EnableSubmitButton();
        }

        internal void DisableReportParametersPanelControlSubmitButton()
        {
            if (_parametersPane == null) return;
            _parametersPane.DisableSubmitButton();
        }

        /// <summary>
        /// Enables the embedded toolbar navigation buttons.
        /// </summary>
        internal void EnableToolBarNavigationButtons()
        {
            // Every toolbar wrapper returns early when there is no toolbar, so the state machine
            // can call them before a template is applied or after the toolbar was removed in
            // preview.
            if (_toolBar == null) return;
            _toolBar.EnableNavigationButtons();
        }

        /// <summary>
        /// Enables the embedded toolbar zoom buttons.
        /// </summary>
        internal void EnableToolBarZoomButtons()
        {
            if (_toolBar == null) return;
            _toolBar.EnableZoomButtons();
        }

        /// <summary>
        /// Enables the embedded toolbar export buttons.
        /// </summary>
        internal void EnableToolBarExportButtons()
        {
            if (_toolBar == null) return;
            _toolBar.EnableExportButtons();
        }

        /// <summary>
        /// Resets the embedded toolbar page number and total pages textboxes.
        /// </summary>
        internal void ResetToolBarPageCounters()
        {
            if (_toolBar == null) return;
            _toolBar.ResetPageCounters();
        }

        /// <summary>
        /// Disables the embedded toolbar navigation buttons.
        /// </summary>
        internal void DisableToolBarNavigationButtons()
        {
            if (_toolBar == null) return;
            _toolBar.DisableNavigationButtons();
        }

        /// <summary>
        /// Disables the embedded toolbar zoom buttons.
        /// </summary>
        internal void DisableToolBarZoomButtons()
        {
            if (_toolBar == null) return;
            _toolBar.DisableZoomButtons();
        }

        /// <summary>
        /// Disables the embedded toolbar export buttons.
        /// </summary>
        internal void DisableToolBarExportButtons()
        {
            if (_toolBar == null) return;
            _toolBar.DisableExportButtons();
        }

        /// <summary>
        /// Updates the embedded toolbar page number textbox.
        /// </summary>
        internal void UpdateToolBarCurrentPage(int currentPage)
        {
            if (_toolBar == null) return;
            _toolBar.UpdatePageNumber(currentPage);
        }

        /// <summary>
        /// Updates the embedded toolbar total pages textbox.
        /// </summary>
        internal void UpdateToolBarTotalPages(int totalPages)
        {
            if (_toolBar == null) return;
            _toolBar.UpdateTotalPages(totalPages);
        }

        /// <summary>
        /// With reset set, the viewer goes back to Started, clears the shown page and rebuilds the
        /// view model from the bound Parameters before loading parameter values. Without reset,
        /// only the values are loaded.
        /// </summary>
        internal void CheckForReportParameters(bool reset)
        {
            if (reset)
            {
                SetVisualState(VisualStartedState);

                // Since this routine will be invoked after the parameters values have been submitted, 
                // we need to ensure that we will empty the viewer and refresh if the report as we are sure that the 
                // parameter values have changed.
                if (_pageContainer == null) return;
                // If the template is not applied yet, the method returns before this line. In that
                // case the view model is not reset and LoadReportParameters is skipped.
                _pageContainer.Children.Clear();

                // The pane is forced hidden when IsParametersPaneVisible is false, and the view
                // model gets the current bound values to start from.
                _parametersViewModel.ForceHideParametersPane = !IsParametersPaneVisible;
                _parametersViewModel.BindedParameterValues = GetParameterValuesFromBinding();
                _parametersViewModel.Reset();
            }

            LoadReportParameters();
        }

        /// <summary>
        /// Shows whole-number percent progress. Example: page 3 of 8 gives 300 / 8 = 37. A zero
        /// page number or page count shows 0 and avoids dividing by zero.
        /// </summary>
        internal void ReportPrintProgress(int pageNumber, int totalPages)
        {
            if (_tbkPreparingToPrint == null) return;
            if (pageNumber == 0 || totalPages == 0)
                _tbkPreparingToPrint.Text = SR.PreparingToPrintMsg(0);
            else
                _tbkPreparingToPrint.Text = SR.PreparingToPrintMsg(pageNumber * 100 / totalPages);
        }

        /// <summary>
        /// Null or blank states become Empty. Parameters and exporting states are passed to the
        /// state manager without being recorded, because they sit in other groups.
        /// </summary>
        internal void SetVisualState(string state)
        {
            if (String.IsNullOrWhiteSpace(state)) state = VisualEmptyState;

            if ((state != VisualParametersCollapsedState) && (state != VisualParametersExpandedState) &&
                (state != VisualExportingCollapsedState) && (state != VisualExportingExpandedState))
            {
                // An error state that arrives while an error is already shown is dropped
                // completely, without any GoToState call. The first error stays on screen and
                // PreviousState still holds the state from before the error.
                if (((state == VisualFatalErrorOccurredState) || (state == VisualNonFatalErrorOccurredState)) &&
                    ((_currentState == VisualFatalErrorOccurredState) || (_currentState == VisualNonFatalErrorOccurredState)))
                {
                    return;
                }

                // The previous state is recorded before switching. Recording also happens before a
                // template exists, so OnApplyTemplate can apply _currentState later.
                PreviousState = _currentState;
                _currentState = state;
            }


            // The final false means no visual transitions are played.
            VisualStateManager.GoToState(this, state, false);
        }

        /// <summary>
        /// Local settings means client render settings or a definition that is already loaded. In
        /// design mode only the type of the settings counts, because there is no state machine to
        /// ask.
        /// </summary>
        internal Boolean AreLocalSettingsSpecified()
        {
            if (IsInDesignMode())
                return RenderSettings is ClientRenderSettings;

            return RenderSettings is ClientRenderSettings || ReportDefinition != null;
        }

        /// <summary>
        /// Draws one page. The renderer output must be a FrameworkElement, and anything else is
        /// dropped after the page canvas has already been cleared.
        /// </summary>
        internal void Render(Page page, Report report, bool setLoadedState)
        {
            if (_pageContainer == null)
                return;

            if (setLoadedState)
                SetVisualState(VisualLoadedState);

            // The old page is removed first, so only one rendered page is ever in the page canvas.
            _pageContainer.Children.Clear();

            _renderer.Report = report;
            RenderedObject renderedObject = _renderer.Render(page, null, false);
            FrameworkElement result = renderedObject.Representation as FrameworkElement;
            if (result == null)
                return;

            // The page sits at the page canvas origin. The canvas takes the page's declared Width
            // and Height, which AdjustMargins then uses to size the margin canvas.
            Canvas.SetTop(result, 0);
            Canvas.SetLeft(result, 0);

            _pageContainer.Width = result.Width;
            _pageContainer.Height = result.Height;

            _pageContainer.Children.Add(result);

            // Margins, page fit and viewport are recomputed for each new page, so a page of a
            // different size is fitted again.
            AdjustMargins();
        }

        /// <summary>
        /// Moves to Started before the view model loads the report's parameter definitions.
        /// </summary>
        internal void LoadParametersViewModel(IEnumerable<Infragistics.Reports.Engine.Parameter> parameters)
        {
            SetVisualState(VisualStartedState);
            _parametersViewModel.LoadReportParameters(parameters);
        }

        /// <summary>
        /// The state machine can be null here only in design mode.
        /// </summary>
        internal void ErrorClosed(object sender, EventArgs e)
        {
            if (ViewerStateMachine != null)
            {
                ViewerStateMachine.ErrorClosed(sender, e);
            }
        }

        /// <summary>
        /// Turns the bound Parameters into a name-to-value dictionary. The result is null when the
        /// collection is empty or any check fails, and failures are reported through the state
        /// machine's CheckIfErrorOccurred.
        /// </summary>
        internal IDictionary<string, string> GetParameterValuesFromBinding()
        {
            if (Parameters.Count == 0) return null;

            var parameterNames = Parameters.Select(x => x.ParameterName).Distinct();
            // Duplicate names show up as fewer distinct names than items. Example: names A, B, A
            // give 2 distinct names against 3 items, so an error is reported. This check must come
            // first because ToDictionary would throw on a duplicate key.
            if (parameterNames.Count() < Parameters.Count())
            {
                //the user has not provided unique parameter names
                ViewerStateMachine.CheckIfErrorOccurred(new ReportViewerException(SR.ParameterNamesMustBeUniqueErrorMsg));
                return null;
            }

            // Only the first parameter that fails a check is reported: either a missing name or a
            // missing value.
            foreach (var parameter in Parameters)
            {
                if (!parameter.ParameterNameSet)
                {
                    ViewerStateMachine.CheckIfErrorOccurred(new ReportViewerException(SR.ParameterNameNotSetErrorMsg));
                    return null;
                }

                if (!parameter.ParameterValueSet)
                {
                    ViewerStateMachine.CheckIfErrorOccurred(new ReportViewerException(SR.ParameterValueNotSetErrorMsg));
                    return null;
                }
            }

            // Values are stored as text using ToString. A parameter whose value was set to null
            // keeps null in the dictionary.
            return Parameters.ToDictionary(parameter => parameter.ParameterName,
                                           parameter => parameter.ParameterValue != null ? 
                                                        parameter.ParameterValue.ToString() : null);
        }

        #region Property Changed Members

        /// <summary>
        /// If the template has not supplied a toolbar yet, OnApplyTemplate applies the stored
        /// settings later.
        /// </summary>
        private static void OnToolBarSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewer = (XamReportViewer)d;
            var newToolBarSettings = (ToolBarSettings)e.NewValue;
            var toolbar = viewer._toolBar;
            if (toolbar != null) toolbar.ToolBarSettings = newToolBarSettings;
        }

        /// <summary>
        /// In design mode the change is only stored. Otherwise the state machine receives both the
        /// old and the new page number.
        /// </summary>
        private static void OnCurrentPageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewer = (XamReportViewer) d;
            var previousPage = (int) e.OldValue;
            var currentPage = (int) e.NewValue;

            if (viewer.IsInDesignMode())
                return;

            viewer.ViewerStateMachine.CurrentPageChanged(previousPage, currentPage);
        }

        #endregion

        #region Dependency Property Members

        /// <summary>
        /// Switches the viewer to new render settings. Submitted pane values and page settings are
        /// cleared, the old settings' PropertyChanged and DataReady handlers are removed, and the
        /// new settings' properties are replayed into the state machine.
        /// </summary>
        private static void OnRenderSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewer = (XamReportViewer)d;
            var oldSettings = e.OldValue as ViewerRenderSettings;
            var newSettings = e.NewValue as ViewerRenderSettings;

            if (viewer.IsInDesignMode())
                return;

            // Without this, a later Refresh would reuse parameter values submitted for the
            // previous settings.
            viewer.SubmitClicked = false;

            viewer.ViewerStateMachine.CurrentPageSettingsData = null;

            if (oldSettings != null)
            {
                oldSettings.PropertyChanged -= viewer.RenderSettingsPropertyChanged;
                viewer.UnsubscribeDataReadyNotification(oldSettings);
            }

            if (newSettings != null)
            {
                newSettings.PropertyChanged += viewer.RenderSettingsPropertyChanged;

                // ChangingSettingsDemarcationFlag stays true while the properties are replayed.
                // The finally block clears it even if one of the setters throws.
                lock (viewer._lock)
                {
                    viewer.ViewerStateMachine.ChangingSettingsDemarcationFlag = true;
                    if (viewer._selectedParameterValues != null)
                        viewer._selectedParameterValues.Clear();

                    try
                    {
                        //Check to see whether the new render settings are Client or Server render settings
                        if (newSettings is ClientRenderSettings)
                        {
                            //Initialize the properties required for a background processing with Reports ENGINE,
                            //Report engine will be used for generating the preview in the client side instead of an external service.
                            viewer.RenderSettingsPropertyChanged(viewer, new PropertyChangedEventArgs("DefinitionUri"));
                            viewer.RenderSettingsPropertyChanged(viewer, new PropertyChangedEventArgs("DefinitionStream"));
                            viewer.RenderSettingsPropertyChanged(viewer, new PropertyChangedEventArgs("DataSources"));

                            viewer.ViewerStateMachine.ProcessingMode = ReportProcessingMode.Local;
                        }
                        else if (newSettings is ServerRenderSettings)
                        {
                            //Initialize the properties required for a background processing in the server
                            //Using an external service for generating the preview.
                            viewer.RenderSettingsPropertyChanged(viewer, new PropertyChangedEventArgs("ServiceEndpointUri"));
                            // Server settings copy the service endpoint and the definition Uri,
                            // and processing becomes Remote. Settings of any other type copy
                            // nothing and leave ProcessingMode as it was.
                            viewer.RenderSettingsPropertyChanged(viewer, new PropertyChangedEventArgs("DefinitionUri"));

                            viewer.ViewerStateMachine.ProcessingMode = ReportProcessingMode.Remote;
                        }
                    }
                    finally
                    {
                        viewer.ViewerStateMachine.ChangingSettingsDemarcationFlag = false;
                    }
                }
            }
        }

        /// <summary>
        /// ApplyAutoRender itself checks the new value, so switching AutoRender off never starts a
        /// render.
        /// </summary>
        private static void OnAutoRenderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewer = (XamReportViewer)d;
            viewer.ApplyAutoRender();
        }

        /// <summary>
        /// Takes effect at once. Width and Page set ZoomScale, and ZoomScale keeps the current
        /// zoom.
        /// </summary>
        private static void OnPageFitChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewer = (XamReportViewer)d;
            viewer.ApplyPageFit();
        }

        /// <summary>
        /// AdjustMargins does nothing until the template has built the canvases.
        /// </summary>
        private static void OnPageMarginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var viewer = (XamReportViewer)d;
            viewer.AdjustMargins();
        }

        /// <summary>
        /// Called when the <see cref="ZoomScaleProperty"/> value changes.
        /// </summary>
        /// <param name="d">The object on which the property value has changed.</param>
        /// <param name="e">Information about the change.</param>
        private static void OnZoomScaleChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Scroll offsets and report panel size are captured before rescaling, so the old
            // scroll position can be mapped onto the new extent afterwards.
            var viewer = (XamReportViewer)d;
            var oldValue = (int)e.OldValue;
            var newScale = (int)e.NewValue;

            double relativeHorizontalOffset = viewer._scvReportPanel != null ? viewer._scvReportPanel.HorizontalOffset : 0;
            double relativeVerticalOffset = viewer._scvReportPanel != null ? viewer._scvReportPanel.VerticalOffset : 0;
            double previousReportHeight = viewer._scvReportPanel != null ? viewer._reportPanel.ActualHeight : 0;
            double previousReportWidth = viewer._scvReportPanel != null ? viewer._reportPanel.ActualWidth : 0;

            lock (viewer._lock)
            {
                // Out-of-range values are written back as the nearest bound, which runs this
                // callback again with the clamped value. The flag blocks ZoomScaleChanged in that
                // nested call. Example: setting 300 stores 250 and raises no event. An in-range
                // change raises the event with null EventArgs.
                if (oldValue != newScale)
                {
                    //For allowing the preview of the report and avoids throwing an exception when the value is out of the range.
                    if (newScale < MinZoom || newScale > MaxZoom)
                    {
                        viewer._changingZoomDemarcationFlag = true;
                        if (newScale < MinZoom)
                        {
                            viewer.ZoomScale = MinZoom;
                        }
                        else if (newScale > MaxZoom)
                        {
                            viewer.ZoomScale = MaxZoom;
                        }
                        viewer._changingZoomDemarcationFlag = false;
                    }
                    else if (!viewer._changingZoomDemarcationFlag &&
                        viewer.ZoomScaleChanged != null)
                    {
                            viewer.ZoomScaleChanged.Invoke(viewer, null);
                    }
                }
            }
            // Runs for every change, nested clamp calls included, so the scale transform and the
            // scroll extent follow ZoomScale.
            viewer.AdjustViewport();

            //Force the manual restore of the position of Scroll Bar Vertical and Horizontal
            if (viewer._scrollHelperPanel == null || viewer._scvReportPanel == null ||
                Double.IsNaN(viewer._scrollHelperPanel.Width) || Double.IsNaN(viewer._scrollHelperPanel.Height) ||
                previousReportWidth < 1 || previousReportHeight < 1)
            {
                return;
            }

            //Calculate new Horizontal Offset
            viewer._scvReportPanel.ScrollToHorizontalOffset(
                relativeHorizontalOffset*viewer._scrollHelperPanel.Width/previousReportWidth);
            //Calculate new Vertical Offset
            viewer._scvReportPanel.ScrollToVerticalOffset(
                relativeVerticalOffset*viewer._scrollHelperPanel.Height/previousReportHeight);
        }

        /// <summary>
        /// The export panel's cancel event uses the same path as the public CancelExport.
        /// </summary>
        private void OnExportControlCancelClick(object sender, EventArgs e)
        {
            CancelExport();
        }

        /// <summary>
        /// The overload without arguments works on the current settings. OnRenderSettingsChanged
        /// calls the other overload with the outgoing settings.
        /// </summary>
        private void UnsubscribeDataReadyNotification()
        {
            if (RenderSettings != null)
            {
                UnsubscribeDataReadyNotification(RenderSettings);
            }
        }

        /// <summary>
        /// Clearing the flag lets SubscribeDataReadyNotification attach again to whichever settings
        /// are current.
        /// </summary>
        private void UnsubscribeDataReadyNotification(ViewerRenderSettings settings)
        {
            settings.DataReady -= OnDataReadyTriggerAutoRender;
            _subscribedToDataNotificationFlag = false;
        }
        
        /// <summary>
        /// Every ParameterReady event checks the whole collection again. Only when all parameters
        /// have both a name and a value does it unsubscribe from all of them and try to auto
        /// render. Example: with three parameters, the third one becoming ready triggers the
        /// render.
        /// </summary>
        private void ParameterReady(object sender, EventArgs e)
        {
            foreach (var parameter in Parameters)
            {
                if (!parameter.ParameterNameSet || !parameter.ParameterValueSet)
                    return;
            }

            // After validating the parameters, we should unsubscribe from the parameter ready events
            UnsuscribeParameterReadyNotification();

            ApplyAutoRender();
        }

        /// <summary>
        /// Detaches every parameter at once, so ApplyAutoRender is not reached again from later
        /// ParameterReady events.
        /// </summary>
        private void UnsuscribeParameterReadyNotification()
        {
            foreach (var parameter in Parameters)
            {
                parameter.ParameterReady -= ParameterReady;
            }
        }

        #endregion

        /// <summary>
        /// The flag stops a second subscription when HasValidSettings is called again while data is
        /// still pending. The only caller has already checked that RenderSettings is not null.
        /// </summary>
        private void SubscribeDataReadyNotification()
        {
            if (!_subscribedToDataNotificationFlag)
            {
                RenderSettings.DataReady += OnDataReadyTriggerAutoRender;
                _subscribedToDataNotificationFlag = true;
            }
        }

        /// <summary>
        /// Data becoming ready only retries auto render, which is still skipped when AutoRender is
        /// false.
        /// </summary>
        private void OnDataReadyTriggerAutoRender(object sender, EventArgs e)
        {
            ApplyAutoRender();
        }

        /// <summary>
        /// Maps a settings property name to the matching state machine property, according to the
        /// type of the current RenderSettings. Names that are not mapped, and settings of other
        /// types, are ignored.
        /// </summary>
        private void RenderSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var serverRenderSettings = RenderSettings as ServerRenderSettings;
            var clientRenderSettings = RenderSettings as ClientRenderSettings;

            if (IsInDesignMode()) return;

            if (serverRenderSettings != null)
            {
                switch (e.PropertyName)
                {
                    case "DefinitionUri":
                        ViewerStateMachine.DefinitionUri = serverRenderSettings.DefinitionUri;
                        break;
                    case "ServiceEndpointUri":
                        ViewerStateMachine.ServerUri = serverRenderSettings.ServiceEndpointUri;
                        break;
                }
            }
            else if (clientRenderSettings != null)
            {
                switch (e.PropertyName)
                {
                    case "DefinitionStream":
                        ViewerStateMachine.DefinitionStream = clientRenderSettings.DefinitionStream;
                        break;
                    case "DefinitionUri":
                        ViewerStateMachine.DefinitionUri = clientRenderSettings.DefinitionUri;
                        break;
                    case "DataSources":
                        ViewerStateMachine.DataSources = clientRenderSettings.DataSources;
                        break;
                }
            }
        }

        /// <summary>
        /// The unscaled size of page plus margins, taken from the explicit Width and Height set by
        /// AdjustMargins. Before the template it is Size.Empty. Before the first AdjustMargins the
        /// sizes are NaN, and OnZoomScaleChanged checks for that.
        /// </summary>
        private Size ContentSize
        {
            get
            {
                if (_marginContainer != null)
                {
                    return new Size(_marginContainer.Width, _marginContainer.Height);
                }
                return Size.Empty;
            }
        }

        /// <summary>
        /// The ScaleTransform on the margin canvas. It is null until the template has been applied.
        /// </summary>
        private ScaleTransform ContentScaleTransformation
        {
            get { return _marginContainerScale; }
        }

        /// <summary>
        /// Sizes the margin canvas to the page plus PageMargin and moves the page inside it.
        /// Example: an 816 by 1056 page with 20-pixel margins gives 856 by 1096 at offset 20, 20.
        /// </summary>
        private void AdjustMargins()
        {
            if (_marginContainer == null || _reportPanel == null || _pageContainer == null)
                return;

            _marginContainer.Width = _pageContainer.Width + PageMargin.Left + PageMargin.Right;
            _marginContainer.Height = _pageContainer.Height + PageMargin.Top + PageMargin.Bottom;

            Canvas.SetLeft(_pageContainer, PageMargin.Left);
            Canvas.SetTop(_pageContainer, PageMargin.Top);

            // Forces layout now, so FitToWidth and FitToPage read ActualWidth and ActualHeight
            // values that already include the new size.
            _reportPanel.UpdateLayout();

            ApplyPageFit();

            //we need to adjust the viewport anyway if the page fit is none to handle zooms
            if (PageFit == PageFit.ZoomScale)
                AdjustViewport();
        }

        /// <summary>
        /// Only Width and Page compute a zoom. PageFit.ZoomScale keeps whatever ZoomScale is set.
        /// </summary>
        private void ApplyPageFit()
        {
            switch (PageFit)
            {
                case PageFit.Width:
                    FitToWidth();
                    break;
                case PageFit.Page:
                    FitToPage();
                    break;
            }
        }

        /// <summary>
        /// Turns ZoomScale into a scale factor for the transform and sizes the scroll helper to the
        /// scaled content, because render transforms do not change layout size. Example: zoom 150
        /// with 856 by 1096 content gives a 1284 by 1644 helper.
        /// </summary>
        private void AdjustViewport()
        {
            double scaleFactor = ZoomScale/100d;

            if (ContentScaleTransformation != null)
            {
                ContentScaleTransformation.ScaleX = scaleFactor;
                ContentScaleTransformation.ScaleY = scaleFactor;
            }

            if (_scrollHelperPanel != null)
            {
                _scrollHelperPanel.Width = ContentSize.Width*scaleFactor;
                _scrollHelperPanel.Height = ContentSize.Height*scaleFactor;
            }
        }

        /// <summary>
        /// Occurs when the user presses the left mouse button over the report panel.
        /// </summary>
        private void ReportPanelMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Starts a drag-to-pan. The click point is taken relative to the scroll viewer
            // together with the current offsets, and the mouse is captured on the page canvas so
            // move and up events keep arriving when the pointer leaves it.
            _clickPosition = e.GetPosition(_scvReportPanel);

            _pageContainer.CaptureMouse();
            _isMouseCapture = true;

            _currentHorizontalOffset = _scvReportPanel.HorizontalOffset;
            _currentVerticalOffset = _scvReportPanel.VerticalOffset;
        }

        /// <summary>
        /// Occurs when the element is moved within the report panel.
        /// </summary>
        private void ReportPanelMouseMove(object sender, MouseEventArgs e)
        {
            // The offset moves opposite to the pointer. Example: a start offset of 100, a click at
            // x 500 and the pointer at x 470 scroll to 130.
            if (!_isMouseCapture) return;

            Point currentPosition = e.GetPosition(_scvReportPanel);
            Point actualDistance = new Point(_clickPosition.X - currentPosition.X, _clickPosition.Y - currentPosition.Y);

            _scvReportPanel.ScrollToHorizontalOffset(_currentHorizontalOffset + actualDistance.X);
            _scvReportPanel.ScrollToVerticalOffset(_currentVerticalOffset + actualDistance.Y);
        }

        /// <summary>
        /// Occurs when the user releases the left mouse button over the report panel.
        /// </summary>
        private void ReportPanelMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Ends the drag, and later mouse moves are ignored until the next button down.
            _pageContainer.ReleaseMouseCapture();
            _isMouseCapture = false;
        }

        /// <summary>
        /// The report panel's size change resizes the scroll helper from the current content size
        /// and zoom.
        /// </summary>
        private void OnReportPanelSizeChanged(object sender, SizeChangedEventArgs e)
        {
            AdjustViewport();
        }

        /// <summary>
        /// Loaded can fire more than once. The flag ignores repeats until ReportViewerUnloaded
        /// clears it. This is the Loaded half of the handshake described in OnApplyTemplate.
        /// </summary>
        private void ReportViewerLoaded(object sender, RoutedEventArgs e)
        {
            if (_viewerControlLoadedFlag)
                return;

            bool isDesignMode = IsInDesignMode();

            lock (_lock)
            {
                _loadedEventCalled = true;
                if (_templateApplied && !isDesignMode)
                {
                    _viewboxFactory.IsVisualReady = true;
                    ViewerStateMachine.IsVisualReady = true;
                }
            }

            _viewerControlLoadedFlag = true;
        }

        /// <summary>
        /// Clears visual readiness on both the factory and the state machine. _loadedEventCalled
        /// and _templateApplied stay true, so the next Loaded marks them ready again straight away.
        /// </summary>
        private void ReportViewerUnloaded(object sender, RoutedEventArgs e)
        {
            if (IsInDesignMode()) return;

            _viewerControlLoadedFlag = false;

            _viewboxFactory.IsVisualReady = false;
            ViewerStateMachine.IsVisualReady = false;
        }

        /// <summary>
        /// Ctrl plus wheel switches to free zoom and moves the toolbar slider by plus or minus 5,
        /// and nothing zooms when there is no toolbar. Shift plus wheel scrolls 50 pixels
        /// horizontally. A plain wheel scrolls 50 pixels vertically, and a positive delta scrolls
        /// up. The finally block marks the event handled in every case, even if an exception is
        /// thrown.
        /// </summary>
        private void ViewerMouseWheel(object sender, MouseWheelEventArgs e)
        {
            try
            {
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    PageFit = PageFit.ZoomScale;

                    if (_toolBar != null)
                    {
                        _toolBar.SetSliderZoomScale(e.Delta > 0 ? MouseWheelFactor : -MouseWheelFactor);
                    }
                    _reportPanel.UpdateLayout();
                    return;
                }

                if ((Keyboard.Modifiers & ModifierKeys.Shift) == ModifierKeys.Shift)
                {
                    _scvReportPanel.ScrollToHorizontalOffset(e.Delta > 0
                        ? _scvReportPanel.HorizontalOffset + ScrollFactor
                        : _scvReportPanel.HorizontalOffset - ScrollFactor);
                    return;
                }

                _scvReportPanel.ScrollToVerticalOffset(e.Delta > 0
                    ? _scvReportPanel.VerticalOffset - ScrollFactor
                    : _scvReportPanel.VerticalOffset + ScrollFactor);
            }
            finally
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Asks the state machine for parameter values, starting from those the pane currently has
        /// selected.
        /// </summary>
        private void LoadReportParameters()
        {
            if (IsInDesignMode()) return;

            ViewerStateMachine.GetParametersValues(_parametersViewModel.SelectedParameterValues);
        }

        /// <summary>
        /// A reload request from the view model loads values again without resetting the viewer.
        /// </summary>
        private void ParametersViewModelParametersNeedToReload(object sender, EventArgs e)
        {
            if (IsInDesignMode()) return;

            CheckForReportParameters(false);
        }

        /// <summary>
        /// Handles a pane submit. The toolbar is disabled first, and that happens whether or not
        /// validation passes.
        /// </summary>
        private void ParametersViewModelSubmitClicked(object sender, ParametersValidationEventArgs e)
        {
            if (IsInDesignMode()) return;

            var viewModel = sender as ReportParametersViewModel;
            if (viewModel == null) return;

            DisableToolbar();

            // Each validation error becomes one line in the form "display name - message" in a
            // single message box. The submit then stops without saving anything.
            if (e.ValidationErrors.Count() > 0)
            {
                var sb = new StringBuilder();
                foreach (var validationError in e.ValidationErrors)
                {
                    sb.Append(string.Format(CultureInfo.CurrentCulture, "{0} - {1}{2}", 
                                                   validationError.ParameterDisplayName,
                                                   validationError.ValidationError,
                                                   Environment.NewLine));
                }

                MessageBox.Show(sb.ToString(), 
                                      SR.ParametersErrorCaption, MessageBoxButton.OK);
                return;
            }

            // The submitted values are stored for RefreshInternal. SubmitClicked makes Refresh
            // reuse them, the pane collapses, subscribers are told, and the values are passed to
            // the state machine.
            _selectedParameterValues = viewModel.SelectedParameterValues;

            SubmitClicked = true;
            _parametersPane.PanelVisibility = Visibility.Collapsed;
            NotifyReportParametersSubmit();

            ViewerStateMachine.ParametersReady(_selectedParameterValues);
        }

        /// <summary>
        /// Called once parameter definitions are processed. If the report has parameters, the pane
        /// is shown and the method returns to wait for a submit. Otherwise the pane is collapsed
        /// and the view model's values go straight to the state machine.
        /// </summary>
        private void ParametersViewModelParametersProcessingFinished(object sender, ParametersEventArgs e)
        {
            if (IsInDesignMode()) return;

            if (_parametersPane != null)
            {
                if (e.ReportContainsParameters)
                {
                    _parametersPane.Visibility = Visibility.Visible;
                    _parametersPane.PanelVisibility = Visibility.Visible;
                    if (_parametersViewModel != null)
                    {
                        _parametersViewModel.RaiseSubmitCanExecute();
                    }
                    return;
                }

                _parametersPane.Visibility = Visibility.Collapsed;
                _parametersPane.PanelVisibility = Visibility.Collapsed;

            }

            // Also reached before the template supplies the pane. Then no visibility is changed
            // and the values are still passed on.
            _selectedParameterValues = _parametersViewModel.SelectedParameterValues;

            ViewerStateMachine.ParametersReady(_selectedParameterValues);
        }

        /// <summary>
        /// Puts the viewer back to its loaded look, with toolbar buttons enabled and the Loaded
        /// state, before the state machine cancels printing.
        /// </summary>
        private void BtnCancelPrintingClick(object sender, RoutedEventArgs e)
        {
            EnableToolBarNavigationButtons();
            EnableToolBarExportButtons();
            EnableToolBarZoomButtons();
            SetVisualState(VisualLoadedState);
            ViewerStateMachine.CancelPrinting();
        }

        /// <summary>
        /// A null or empty collection counts as valid. Any parameter missing its name or value
        /// makes the whole set invalid.
        /// </summary>
        private bool HasValidParameters()
        {
            if (Parameters == null)
                return true;

            foreach (var parameter in Parameters)
            {
                if (!parameter.ParameterNameSet || !parameter.ParameterValueSet) return false;
            }

            return true;
        }

        /// <summary>
        /// Up or PageUp at the very top of the scroll moves to the previous page and scrolls it to
        /// its bottom, where ScrollViewer clamps the large offset to the end. Down or PageDown at
        /// the very bottom moves to the next page and scrolls to its top. Otherwise the
        /// ScrollViewer scrolls inside the page as usual.
        /// </summary>
        private void ViewerKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up || e.Key == Key.PageUp)
            {
                if (_scvReportPanel != null)
                {
                    if (_scvReportPanel.VerticalOffset == 0 && CurrentPage > 1)
                    {
                        CurrentPage--;
                        _scvReportPanel.ScrollToVerticalOffset(_reportPanel.ActualHeight);
                    }
                }
                else
                {
                    CurrentPage--;
                }
            }
            else if (e.Key == Key.Down || e.Key == Key.PageDown)
            {
                if (_scvReportPanel != null)
                {
                    if (_scvReportPanel.ScrollableHeight == _scvReportPanel.VerticalOffset && ViewerStateMachine.TotalPages > CurrentPage)
                    {
                        CurrentPage++;
                        _scvReportPanel.ScrollToVerticalOffset(0);
                    }
                }
                else
                {
                    CurrentPage++;
                }
            }
        }

        /// <summary>
        /// Hooks ParameterReady on the first added item only, so ParameterReady can trigger auto
        /// render once every parameter is complete. Removed items are not unhooked here.
        /// </summary>
        private void ParametersCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null || e.NewItems.Count <= 0) return;
            var parameter = e.NewItems[0] as Parameter;
            if (parameter == null) return;
            parameter.ParameterReady += ParameterReady;
        }

        #region Internal Members

        /// <summary>
        /// Passes the converted page settings to the state machine, which handles repagination.
        /// </summary>
        internal void Repaginate(PageSettingsData pageSettingsData)
        {
            ViewerStateMachine.Repaginate(pageSettingsData);
        }

        /// <summary>
        /// Renders with the values last submitted or completed through the pane. The first argument
        /// is false here, where RenderReport passes true.
        /// </summary>
        internal void RefreshInternal()
        {
            ViewerStateMachine.Render(false, _selectedParameterValues);
        }

        #endregion

        /// <summary>
        /// Identifies the XamReportViewer.ChildWindowStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ChildWindowStyleProperty =
            DependencyProperty.Register("ChildWindowStyle", typeof(Style), typeof(XamReportViewer),
                                        null);

        /// <summary>
        /// Identifies the XamReportViewer.ConfirmationDialogStyle dependency property.
        /// </summary>
        public static readonly DependencyProperty ConfirmationDialogStyleProperty =
            DependencyProperty.Register("ConfirmationDialogStyle", typeof(Style), typeof(XamReportViewer),
                                        null);

        /// <summary>
        /// Gets or sets the ChildWindow style. When displayed it's using inside the information dialog, this should be
        /// appropiate for showing text.
        /// </summary>
        /// <value>A <see cref="Style"/> for a <see cref="System.Windows.Controls.ChildWindow"/>.</value>
        [LocalizedCategory("SettingsCategory")]
        [Browsable(true)]
        [LocalizedDescription("ChildWindowStyleDescription")]
        public Style ChildWindowStyle
        {
            // Only stored by this class. It has no change callback.
            get { return (Style)GetValue(ChildWindowStyleProperty); }
            set { SetValue(ChildWindowStyleProperty, value); }
        }

        /// <summary>
        /// Gets or sets the ChildWindow style to display a message box into it. This is used
        /// for displaying a message box for printing task confirmation.
        /// </summary>
        /// <value>A <see cref="Style"/> for a <see cref="System.Windows.Controls.ChildWindow"/>.</value>
        [LocalizedCategory("SettingsCategory")]
        [Browsable(true)]
        [LocalizedDescription("ConfirmationDialogStyleDescription")]
        public Style ConfirmationDialogStyle
        {
            // Only stored by this class. It has no change callback.
            get { return (Style)GetValue(ConfirmationDialogStyleProperty); }
            set { SetValue(ConfirmationDialogStyleProperty, value); }
        }

        #region Private methods

        /// <summary>
        /// Static and registered on the report panel. It marks wheel events handled so ordinary
        /// handlers further along the route ignore them, while ViewerMouseWheel, registered with
        /// handledEventsToo, still acts on them.
        /// </summary>
        private static void ReportPanelMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Runs on every layout pass. It resizes the named clipping rectangle to the control's
        /// actual size once the main panel has a size, and does nothing when the template has no
        /// such geometry.
        /// </summary>
        private void MainPanelLayoutUpdated(object sender, EventArgs e)
        {
            if (_mainPanel.ActualWidth <= 0 || _mainPanel.ActualHeight <= 0)
                return;

            var rectGeom = _mainPanel.FindName(ClippingGeometry) as RectangleGeometry;
            if (rectGeom == null)
                return;

            // The rectangle uses the control's size, not the main panel's, although the check
            // above uses the main panel.
            rectGeom.Rect = new Rect(0, 0, ActualWidth, ActualHeight);
        }

        /// <summary>
        /// Records the zoom at the start of a pinch as a factor, for example 80 percent becomes
        /// 0.8, so each Scale event is relative to the start of the gesture rather than to the last
        /// step.
        /// </summary>
        private void TouchManagerManipulationStarted(object sender, EventArgs e)
        {
            _originalScale = ZoomScale / 100d;
        }

        /// <summary>
        /// Example: 0.8 times a pinch scale of 1.5 gives 120. 0.8 times 4 gives 320, which is
        /// clamped to 250. The cast drops any fraction.
        /// </summary>
        private void TouchManagerScale(object sender, ScaleEventArgs e)
        {
            var newScale = _originalScale * e.Scale;
            var newZoom = newScale * 100d;

            if (newZoom >= MaxZoom)
                newZoom = MaxZoom;
            else if (newZoom <= MinZoom)
                newZoom = MinZoom;
            
            ZoomScale = (int)newZoom;
        }
        
        /// <summary>
        /// Records whether the content was fully scrolled left or right when the tap happened. The
        /// double negation is an equality test with the scrollable width.
        /// </summary>
        private void TouchManagerTap(object sender, EventArgs e)
        {
            var horizontalOffset = _scvReportPanel.HorizontalOffset;
            _canSwipeLeft = horizontalOffset <= 0;
            _canSwipeRight = !(horizontalOffset < _scvReportPanel.ScrollableWidth) && 
                             !(horizontalOffset > _scvReportPanel.ScrollableWidth);
        }

        /// <summary>
        /// A left swipe goes to the previous page and a right swipe to the next, each only when the
        /// content is at that edge both now and at the last tap, and only within 1 to TotalPages.
        /// </summary>
        private void TouchManagerSwipe(object sender, SwipeEventArgs e)
        {
            switch (e.Direction)
            {
                case SwipeDirection.Left:
                    if (_scvReportPanel.HorizontalOffset <= 0 && _canSwipeLeft && CurrentPage > 1)
                    {
                        CurrentPage--;
                    }
                    break;

                case SwipeDirection.Right:
                    if (!(_scvReportPanel.HorizontalOffset < _scvReportPanel.ScrollableWidth) &&
                        !(_scvReportPanel.HorizontalOffset > _scvReportPanel.ScrollableWidth) && _canSwipeRight &&
                        CurrentPage < ViewerStateMachine.TotalPages)
                    {
                        CurrentPage++;
                    }
                    break;
            }
        }

        /// <summary>
        /// Toggles the fit. When PageFit is already Page, zoom returns to 100 while PageFit stays
        /// Page, so the next AdjustMargins, for example on the next rendered page, fits the page
        /// again. Otherwise the viewer switches to page fit through OnPageFitChanged.
        /// </summary>
        private void TouchManagerDoubleTap(object sender, EventArgs e)
        {
            if (PageFit == PageFit.Page)
            {
                ZoomScale = 100;
                return;
            }

            PageFit = PageFit.Page;
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Parameters and DefaultStyleKey are set even in design mode, so bindings and the default
        /// style work in a designer. Everything from the state machine on exists only at run time.
        /// </summary>
        public XamReportViewer()
        {
            SetValue(ParametersProperty, new ParameterCollection());
            DefaultStyleKey = typeof(XamReportViewer);

            if (IsInDesignMode())
                return;

            // The state machine is given this viewer before the parameters view model exists.
            // _parametersViewModel is assigned last in the constructor.
            ViewerStateMachine = new ViewerStateMachine(this);

            EmbeddedFonts = new System.Collections.ObjectModel.ObservableCollection<EmbeddedFont>();
            
            Parameters.CollectionChanged += ParametersCollectionChanged;

            // Viewer mappings are registered before the page renderer is created and given the
            // viewer's data type styles.
            RegisterMappings.RegisterViewerMappings();
            _renderer = new ViewerBindings.PageRenderer();
            _renderer.AddStyles(ViewerBindings.DataTypeInstance);

            // The Loaded and Unloaded handlers drive the readiness handshake and its reset.
            Loaded += ReportViewerLoaded;
            Unloaded += ReportViewerUnloaded;

            //Initialize the viewer with default events
            _parametersViewModel = new ReportParametersViewModel();
            // The view model events connect the pane to the viewer: finishing parameter
            // processing, asking for a reload and submitting values.
            _parametersViewModel.ParametersProcessingFinished += ParametersViewModelParametersProcessingFinished;
            _parametersViewModel.ParametersNeedToReload += ParametersViewModelParametersNeedToReload;
            _parametersViewModel.SubmitClicked += ParametersViewModelSubmitClicked;
        }

        #endregion

        #region Delegates

        internal delegate void GoToErrorStateDelegate(bool hideReport);

        internal delegate void LoadErrorStateDelegate(ErrorState errorState);

        #endregion

        #region Private members

        /// <summary>
        /// One renderer shared by on-screen rendering and printing. Each call sets Report before
        /// rendering.
        /// </summary>
        private readonly ViewerBindings.PageRenderer _renderer;
        /// <summary>
        /// True only while OnZoomScaleChanged writes a clamped value back. It suppresses
        /// ZoomScaleChanged for the nested change.
        /// </summary>
        private bool _changingZoomDemarcationFlag;
        /// <summary>
        /// True between mouse down and mouse up. It gates panning in ReportPanelMouseMove.
        /// </summary>
        private bool _isMouseCapture;
        /// <summary>
        /// Set while the current settings' DataReady is subscribed, so that event is hooked at most
        /// once at a time.
        /// </summary>
        private bool _subscribedToDataNotificationFlag;
        /// <summary>
        /// Set by the first Loaded and cleared by Unloaded, so repeated Loaded events are ignored.
        /// </summary>
        private bool _viewerControlLoadedFlag;
        /// <summary>
        /// _templateApplied and _loadedEventCalled are the two halves of the readiness handshake.
        /// Both are read and written under _lock.
        /// </summary>
        private bool _templateApplied;
        private bool _loadedEventCalled;

        private ScaleTransform _marginContainerScale;
        private Grid _mainPanel;
        private ReportParametersPaneControl _parametersPane;
        private Grid _reportPanel;
        private Viewbox _renderingViewbox;
        private ScrollViewer _scvReportPanel;
        /// <summary>
        /// The three canvases outlive template changes. The scroll helper gives the scroll extent,
        /// the margin canvas carries the zoom transform, and the page canvas holds the rendered
        /// page.
        /// </summary>
        private Canvas _scrollHelperPanel;
        private Canvas _pageContainer;
        private Canvas _marginContainer;
        private ReportViewerToolBar _toolBar;
        /// <summary>
        /// Click point and starting scroll offsets of the current drag-to-pan.
        /// </summary>
        private Point _clickPosition;
        private double _currentVerticalOffset;
        private double _currentHorizontalOffset;
        /// <summary>
        /// Values from the last pane submit or parameter completion. They are cleared when
        /// RenderSettings changes and reused by RefreshInternal.
        /// </summary>
        private IDictionary<string, string> _selectedParameterValues;
        private ReportViewerError _errorControl;
        private ExportProgressControl _exportControl;
        private TextBlock _tbkPreparingToPrint;
        private Button _btnCancelPrinting;
        private ErrorState _errorState;
        private TextBox _focusableTextBox;

        // Touch management
        private TouchManager _touchManager;
        /// <summary>
        /// Edge flags recorded by TouchManagerTap and checked by TouchManagerSwipe.
        /// </summary>
        private Boolean _canSwipeLeft;
        private Boolean _canSwipeRight;
        /// <summary>
        /// Zoom factor at the start of the current pinch. Each Scale event multiplies this value.
        /// </summary>
        private Double _originalScale;

        #endregion
    }
}
