/*
 * Builds the toolbar control that drives a report viewer. After its template loads, it finds named
 * parts inside the template's main panel and hooks their click, key and value events to calls on
 * the bound viewer: paging, zoom, fit modes, export, print and page settings. It also mirrors the
 * viewer's zoom and page numbers back into those parts. Setting Viewer stores this toolbar on the
 * viewer and moves the zoom-change subscription to it, and setting ToolBarSettings moves a
 * property-change subscription and re-applies visibility to each group of parts. Enabling and
 * disabling a group of parts is queued on the dispatcher and recorded in a status object that can
 * be read and assigned back. Each export gets its own handler object, which detaches itself and
 * closes the stream when the export ends, and deletes the file if the export is canceled.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Infragistics.Controls.Reports.Primitives
{
    /// <summary>
    /// The template must supply a Panel named MainPanel, or OnApplyTemplate throws. Every other
    /// part is optional and is looked up by name inside that panel.
    /// </summary>
    [TemplatePart(Name = "MainPanel", Type = typeof(FrameworkElement))]
    public sealed class ReportViewerToolBar : Control
    {
        /// <summary>
        /// Name of the required root part. The constants below are FindName keys, and a part that
        /// is missing or of another type is left as a null field.
        /// </summary>
        private const string DocumentPlaceHolder = "MainPanel";
        private const string BtnFirst = "BtnFirst";
        private const string BtnPrevious = "BtnPrevious";
        private const string BtnNext = "BtnNext";
        private const string BtnLast = "BtnLast";
        private const string BtnExport = "BtnExport";
        private const string BtnRefresh = "BtnRefresh";
        private const string BtnFitToPage = "BtnFitToPage";
        private const string BtnFitToWidth = "BtnFitToWidth";
        private const string SlrZoomScale = "SlrZoomScale";
        private const string TbxPageNumber = "TbxPageNumber";
        private const string TbkTotalPages = "TbkTotalPages";
        private const string TbkOf = "TbkOf";
        private const string CbxExportFormat = "CbxExportFormat";
        private const string BtnZoomOut = "BtnZoomOut";
        private const string BtnZoomIn = "BtnZoomIn";
        private const string BtnPrintReport = "BtnPrintReport";
        private const string BtnPageSettings = "BtnPageSettings";
        private const string OverflowControlsContainer = "OverflowControlsContainer";
        private const string BtnExpandButton = "BtnExpandButton";
        private const string ButtonsContainerPanel = "ButtonsContainerPanel";

        /// <summary>
        /// A change of Viewer runs OnViewerChanged, which moves the zoom-scale subscription from
        /// the old viewer to the new one.
        /// </summary>
        public static readonly DependencyProperty ViewerProperty = DependencyProperty.Register(
            "Viewer", typeof(XamReportViewer), typeof(ReportViewerToolBar), new PropertyMetadata(OnViewerChanged));

        /// <summary>
        /// A change of ToolBarSettings runs OnToolBarSettingsChanged, which re-subscribes to the
        /// new settings object and applies its visibilities at once.
        /// </summary>
        public static readonly DependencyProperty ToolBarSettingsProperty = DependencyProperty.Register(
            "ToolBarSettings", typeof(ToolBarSettings), typeof(ReportViewerToolBar), new PropertyMetadata(OnToolBarSettingsChanged));

        /// <summary>
        /// Static, so one lock is shared by all toolbar instances. It guards attaching export
        /// handlers to a viewer in BtnExportClick and detaching them in ExportCompletedInternal,
        /// which runs from the viewer's export events.
        /// </summary>
        private static readonly object Lock = new object();

        public static readonly DependencyProperty PageSettingsDialogStyleProperty = DependencyProperty.Register(
            "PageSettingsDialogStyle", typeof(Style), typeof(XamReportViewer), null);

        /// <summary>
        /// These fields are filled by OnApplyTemplate and stay null for parts the template lacks.
        /// Most uses check for null first, but SetSliderZoomScale, the zoom buttons and export use
        /// the slider or the format combo directly.
        /// </summary>
        private Button _btnFirst;
        private Button _btnPrevious;
        private Button _btnNext;
        private Button _btnLast;
        private Button _btnExport;
        private Button _btnFitToPage;
        private Button _btnFitToWidth;
        private Button _btnRefresh;
        private Button _btnZoomIn;
        private Button _btnZoomOut;
        private Button _btnPrintReport;
        private Button _btnPageSettings;
        private Button _btnExpandButton;
        private TextBox _tbxPageNumber;
        private TextBlock _tbkTotalPages;
        private TextBlock _tbkOf;
        private Slider _slrZoomScale;
        private ComboBox _cbxExportFormat;
        private OverflowDialog _overflowDialog;
        private ExpandableStackPanel _buttonsContainerPanel;

        /// <summary>
        /// Holds the last enable flags and page counters. The toggle helpers and
        /// UpdatePageNumber/UpdateTotalPages write into it, so a value read from ToolBarStatus can
        /// later be assigned back to restore the same state.
        /// </summary>
        private ReportViewerToolBarStatus _toolBarStatus = new ReportViewerToolBarStatus();

        public ReportViewerToolBar()
        {
            // Makes the theme's style keyed on this type supply the control template that
            // OnApplyTemplate searches.
            DefaultStyleKey = typeof(ReportViewerToolBar);
        }

        /// <summary>
        /// Lets a toggle helper and its single bool argument be queued through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        private delegate void EnableButtonsDelegate(bool enable);

        public XamReportViewer Viewer
        {
            get { return (XamReportViewer)GetValue(ViewerProperty); }
            set { SetValue(ViewerProperty, value); }
        }

        public ToolBarSettings ToolBarSettings
        {
            get { return (ToolBarSettings)GetValue(ToolBarSettingsProperty); }
            set { SetValue(ToolBarSettingsProperty, value); }
        }

        /// <summary>
        /// When set, this style is applied to the page settings dialog created in
        /// BtnPageSettingsClick. When null, the dialog keeps its default style.
        /// </summary>
        public Style PageSettingsDialogStyle
        {
            get { return (Style)GetValue(PageSettingsDialogStyleProperty); }
            set { SetValue(PageSettingsDialogStyleProperty, value); }
        }

        internal ReportViewerToolBarStatus ToolBarStatus
        {
            get
            {
                return _toolBarStatus;
            }
            set
            {
                // Null is replaced by a fresh status with all flags false and both counters 0.
                // Assigning null therefore disables all three groups and shows 0 for the page and
                // the total.
                _toolBarStatus = value ?? new ReportViewerToolBarStatus();

                // The enable and disable calls below only queue work, so the parts change later.
                // When the queued helpers run, they write the same flags back into _toolBarStatus.
                if (_toolBarStatus.IsNavigationEnabled)
                {
                    EnableNavigationButtons();
                }
                else
                {
                    DisableNavigationButtons();
                }

                if (_toolBarStatus.IsExportEnabled)
                {
                    EnableExportButtons();
                }
                else
                {
                    DisableExportButtons();
                }

                if (_toolBarStatus.IsZoomEnabled)
                {
                    EnableZoomButtons();
                }
                else
                {
                    DisableZoomButtons();
                }

                // The page counters, unlike the button states, are written at once on the calling
                // thread.
                UpdatePageNumber(_toolBarStatus.PageNumber);
                UpdateTotalPages(_toolBarStatus.TotalPages);
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The part is resolved as a Panel, and the other parts are found through its FindName.
            var mainPanel = GetTemplateChild(DocumentPlaceHolder) as Panel;
            if (mainPanel == null)
            {
                throw new InvalidOperationException(SR.MissingMainPanelErrorMsg);
            }

            _btnFirst = mainPanel.FindName(BtnFirst) as Button;
            if (_btnFirst != null)
            {
                _btnFirst.Click += BtnFirstClick;
            }

            _btnPrevious = mainPanel.FindName(BtnPrevious) as Button;
            if (_btnPrevious != null)
            {
                _btnPrevious.Click += BtnPreviousClick;
            }

            _btnNext = mainPanel.FindName(BtnNext) as Button;
            if (_btnNext != null)
            {
                _btnNext.Click += BtnNextClick;
            }

            _btnLast = mainPanel.FindName(BtnLast) as Button;
            if (_btnLast != null)
            {
                _btnLast.Click += BtnLastClick;
            }

            _btnExport = mainPanel.FindName(BtnExport) as Button;
            if (_btnExport != null)
            {
                _btnExport.Click += BtnExportClick;
            }

            _btnFitToPage = mainPanel.FindName(BtnFitToPage) as Button;
            if (_btnFitToPage != null)
            {
                _btnFitToPage.Click += BtnFitToPageClick;
            }

            _btnFitToWidth = mainPanel.FindName(BtnFitToWidth) as Button;
            if (_btnFitToWidth != null)
            {
                _btnFitToWidth.Click += BtnFitToWidthClick;
            }

            _btnRefresh = mainPanel.FindName(BtnRefresh) as Button;
            if (_btnRefresh != null)
            {
                _btnRefresh.Click += BtnRefreshClick;
            }

            _tbxPageNumber = mainPanel.FindName(TbxPageNumber) as TextBox;
            if (_tbxPageNumber != null)
            {
                // Shows zero until the viewer reports a page. Enter commits typed text and losing
                // focus restores the viewer's page.
                _tbxPageNumber.Text = SR.Zero;
                _tbxPageNumber.KeyDown += TbxPageNumberKeyDown;
                _tbxPageNumber.LostFocus += TbxPageNumberLostFocus;
            }

            _slrZoomScale = mainPanel.FindName(SlrZoomScale) as Slider;
            if (_slrZoomScale != null)
            {
                _slrZoomScale.ValueChanged += SlrZoomScaleValueChanged;
                // Copies the viewer's current zoom into the slider. If Viewer is not set yet, this
                // does nothing, and OnViewerChanged syncs the slider later.
                NotifyViewerZoomScaleChanged(this, null);
            }

            _btnZoomIn = mainPanel.FindName(BtnZoomIn) as Button;
            if (_btnZoomIn != null)
            {
                _btnZoomIn.Click += BtnZoomInClick;
            }

            _btnZoomOut = mainPanel.FindName(BtnZoomOut) as Button;
            if (_btnZoomOut != null)
            {
                _btnZoomOut.Click += BtnZoomOutClick;
            }

            _btnPrintReport = mainPanel.FindName(BtnPrintReport) as Button;
            if (_btnPrintReport != null)
            {
                _btnPrintReport.Click += BtnPrintReportClick;
            }

            _btnPageSettings = mainPanel.FindName(BtnPageSettings) as Button;
            if (_btnPageSettings != null)
            {
                _btnPageSettings.Click += BtnPageSettingsClick;
            }

            _btnExpandButton = mainPanel.FindName(BtnExpandButton) as Button;
            if (_btnExpandButton != null)
            {
                _btnExpandButton.Click += BtnExpandButtonClick;
                // The docking only has an effect when the button's parent is a DockPanel.
                DockPanel.SetDock(_btnExpandButton, Dock.Right);
            }

            _cbxExportFormat = mainPanel.FindName(CbxExportFormat) as ComboBox;
            _tbkTotalPages = mainPanel.FindName(TbkTotalPages) as TextBlock;
            _tbkOf = mainPanel.FindName(TbkOf) as TextBlock;

            _overflowDialog = mainPanel.FindName(OverflowControlsContainer) as OverflowDialog;
            // The overflow popup is wired only when both the popup and the expand button exist. It
            // is targeted at the viewer and positioned relative to the expand button.
            if (_overflowDialog != null && _btnExpandButton != null)
            {
                _overflowDialog.PlacementTarget = Viewer;
                _overflowDialog.SetRelativePositionedElement(_btnExpandButton);
                _overflowDialog.Closing += OverflowDialogClosing;
                _overflowDialog.Opening += OverflowDialogOpening;
            }

            _buttonsContainerPanel = mainPanel.FindName(ButtonsContainerPanel) as ExpandableStackPanel;

            // Runs synchronously rather than through the dispatcher. All three groups start
            // disabled, and the status flags are reset to false.
            ToggleZoomButtonsStatusHelper(false);
            ToggleToolbarExportButtonsStatusHelper(false);
            ToggleToolbarNavigationButtonsStatusHelper(false);

            // Settings are applied again here because OnToolBarSettingsChanged may have run before
            // the template existed, when every part field was still null.
            if (ToolBarSettings != null)
            {
                ApplyToolBarSettingsPropertyChanges(this, ToolBarSettings);
            }
        }

        /// <summary>
        /// Needs the slider part. The slider clamps the sum to its own range, and its ValueChanged
        /// event then passes the new value to the viewer.
        /// </summary>
        internal void SetSliderZoomScale(double mouseWheelFactor)
        {
            _slrZoomScale.Value = _slrZoomScale.Value + mouseWheelFactor;
        }

        /// <summary>
        /// The status keeps the number even when the template has no page textbox.
        /// </summary>
        internal void UpdatePageNumber(int pageNumber)
        {
            ToolBarStatus.PageNumber = pageNumber;
            if (_tbxPageNumber == null)
            {
                return;
            }

            _tbxPageNumber.Text = pageNumber.ToString(CultureInfo.CurrentCulture);
        }

        internal void UpdateTotalPages(int totalPages)
        {
            ToolBarStatus.TotalPages = totalPages;
            if (_tbkTotalPages == null)
            {
                return;
            }

            _tbkTotalPages.Text = totalPages.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Dispatcher.BeginInvoke runs the helper later on the control's UI thread, so these
        /// methods can be called from any thread but return before the buttons change.
        /// </summary>
        internal void EnableNavigationButtons()
        {
            Dispatcher.BeginInvoke(new EnableButtonsDelegate(ToggleToolbarNavigationButtonsStatusHelper), true);
        }

        internal void EnableExportButtons()
        {
            Dispatcher.BeginInvoke(new EnableButtonsDelegate(ToggleToolbarExportButtonsStatusHelper), true);
        }

        internal void EnableZoomButtons()
        {
            Dispatcher.BeginInvoke(new EnableButtonsDelegate(ToggleZoomButtonsStatusHelper), true);
        }

        internal void DisableNavigationButtons()
        {
            Dispatcher.BeginInvoke(new EnableButtonsDelegate(ToggleToolbarNavigationButtonsStatusHelper), false);
        }

        internal void DisableZoomButtons()
        {
            Dispatcher.BeginInvoke(new EnableButtonsDelegate(ToggleZoomButtonsStatusHelper), false);
        }

        /// <summary>
        /// Queued like the toggles. It clears only the displayed text and leaves the counters in
        /// ToolBarStatus unchanged.
        /// </summary>
        internal void ResetPageCounters()
        {
            Action resetAction = () =>
            {
                if (_tbxPageNumber != null)
                {
                    _tbxPageNumber.Text = SR.Zero;
                }

                if (_tbkTotalPages != null)
                {
                    _tbkTotalPages.Text = SR.Zero;
                }
            };
            Dispatcher.BeginInvoke(resetAction);
        }

        internal void DisableExportButtons()
        {
            Dispatcher.BeginInvoke(new EnableButtonsDelegate(ToggleToolbarExportButtonsStatusHelper), false);
        }

        /// <summary>
        /// Moves the PropertyChanged subscription from the old settings to the new ones, so any
        /// later edit to the current settings object re-applies all visibilities.
        /// </summary>
        private static void OnToolBarSettingsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toolbar = (ReportViewerToolBar)d;
            var oldSettings = (ToolBarSettings)e.OldValue;
            var newSettings = (ToolBarSettings)e.NewValue;

            if (oldSettings != null)
            {
                oldSettings.PropertyChanged -= toolbar.ToolBarSettingsPropertyChanged;
            }

            if (newSettings != null)
            {
                newSettings.PropertyChanged += toolbar.ToolBarSettingsPropertyChanged;
            }

            ApplyToolBarSettingsPropertyChanges(toolbar, newSettings);
        }

        /// <summary>
        /// When the settings are null, every group and the toolbar itself are made Visible.
        /// </summary>
        private static void ApplyToolBarSettingsPropertyChanges(ReportViewerToolBar toolbar, ToolBarSettings toolBarSettings)
        {
            if (toolbar == null)
            {
                return;
            }

            toolbar.Visibility = toolBarSettings == null ? Visibility.Visible : toolBarSettings.ToolBarVisibility;

            ApplyJumpToPageVisibility(toolbar, toolBarSettings);
            ApplyPagerVisibility(toolbar, toolBarSettings);
            ApplyRefreshVisibility(toolbar, toolBarSettings);
            ApplyExportVisibility(toolbar, toolBarSettings);
            ApplyZoomScaleVisibility(toolbar, toolBarSettings);
            ApplyFitToPageVisibility(toolbar, toolBarSettings);
            ApplyFitToWidthVisibility(toolbar, toolBarSettings);
            ApplyPrintVisibility(toolbar, toolBarSettings);
            ApplyPageSettingsVisibility(toolbar, toolBarSettings);

            // Sets Expanded to true and then to false, so the panel ends collapsed after the
            // visibilities above have changed.
            if (toolbar._buttonsContainerPanel != null)
            {
                toolbar._buttonsContainerPanel.Expanded = true;
                toolbar._buttonsContainerPanel.Expanded = false;
            }
        }

        /// <summary>
        /// Sets both Visibility and the panel's Hidden flag. OverflowDialogOpening uses that flag
        /// to tell parts hidden by settings from parts the panel could not fit. Missing parts are
        /// skipped.
        /// </summary>
        private static void ApplyVisibility(UIElement element, Visibility visibility)
        {
            if (element == null)
            {
                return;
            }

            element.Visibility = visibility;
            ExpandableStackPanel.SetHidden(element, visibility != Visibility.Visible);
        }

        /// <summary>
        /// The jump-to-page group is the page textbox plus the "of" and total-pages texts.
        /// </summary>
        private static void ApplyJumpToPageVisibility(ReportViewerToolBar toolbar, ToolBarSettings toolBarSettings)
        {
            var visibility = toolBarSettings == null ? Visibility.Visible : toolBarSettings.JumpToPageVisibility;
            ApplyVisibility(toolbar._tbxPageNumber, visibility);
            ApplyVisibility(toolbar._tbkOf, visibility);
            ApplyVisibility(toolbar._tbkTotalPages, visibility);
        }

        private static void ApplyPagerVisibility(ReportViewerToolBar toolbar, ToolBarSettings toolBarSettings)
        {
            var visibility = toolBarSettings == null ? Visibility.Visible : toolBarSettings.PagerVisibility;
            ApplyVisibility(toolbar._btnNext, visibility);
            ApplyVisibility(toolbar._btnPrevious, visibility);
            ApplyVisibility(toolbar._btnFirst, visibility);
            ApplyVisibility(toolbar._btnLast, visibility);
        }

        private static void ApplyRefreshVisibility(ReportViewerToolBar toolbar, ToolBarSettings toolBarSettings)
        {
            var visibility = toolBarSettings == null ? Visibility.Visible : toolBarSettings.RefreshVisibility;
            ApplyVisibility(toolbar._btnRefresh, visibility);
        }

        private static void ApplyExportVisibility(ReportViewerToolBar toolbar, ToolBarSettings toolBarSettings)
        {
            var visibility = toolBarSettings == null ? Visibility.Visible : toolBarSettings.ExportVisibility;
            ApplyVisibility(toolbar._cbxExportFormat, visibility);
            ApplyVisibility(toolbar._btnExport, visibility);
        }

        private static void ApplyZoomScaleVisibility(ReportViewerToolBar toolbar, ToolBarSettings toolBarSettings)
        {
            var visibility = toolBarSettings == null ? Visibility.Visible : toolBarSettings.ZoomScaleVisibility;
            ApplyVisibility(toolbar._btnZoomIn, visibility);
            ApplyVisibility(toolbar._btnZoomOut, visibility);
            ApplyVisibility(toolbar._slrZoomScale, visibility);
        }

        private static void ApplyFitToPageVisibility(ReportViewerToolBar toolbar, ToolBarSettings toolBarSettings)
        {
            var visibility = toolBarSettings == null ? Visibility.Visible : toolBarSettings.FitToPageVisibility;
            ApplyVisibility(toolbar._btnFitToPage, visibility);
        }

        private static void ApplyFitToWidthVisibility(ReportViewerToolBar toolbar, ToolBarSettings toolBarSettings)
        {
            var visibility = toolBarSettings == null ? Visibility.Visible : toolBarSettings.FitToWidthVisibility;
            ApplyVisibility(toolbar._btnFitToWidth, visibility);
        }

        private static void ApplyPrintVisibility(ReportViewerToolBar toolbar, ToolBarSettings toolBarSettings)
        {
            var visibility = toolBarSettings == null ? Visibility.Visible : toolBarSettings.PrintVisibility;
            ApplyVisibility(toolbar._btnPrintReport, visibility);
        }

        private static void ApplyPageSettingsVisibility(ReportViewerToolBar toolbar, ToolBarSettings toolBarSettings)
        {
            var visibility = toolBarSettings == null ? Visibility.Visible : toolBarSettings.PageSettingsVisibility;
            ApplyVisibility(toolbar._btnPageSettings, visibility);
        }

        /// <summary>
        /// Unhooks the old viewer's zoom event. For a new viewer it stores this toolbar on it,
        /// hooks its zoom event and copies its current zoom into the slider.
        /// </summary>
        private static void OnViewerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var toolbar = (ReportViewerToolBar)d;

            if (e.OldValue != null)
            {
                var oldViewer = (XamReportViewer)e.OldValue;
                oldViewer.ZoomScaleChanged -= toolbar.NotifyViewerZoomScaleChanged;
            }

            if (e.NewValue != null)
            {
                var newViewer = (XamReportViewer)e.NewValue;
                newViewer.ToolBar = toolbar;
                newViewer.ZoomScaleChanged += toolbar.NotifyViewerZoomScaleChanged;
                toolbar.NotifyViewerZoomScaleChanged(d, null);
            }
        }

        /// <summary>
        /// Counts only an explicit true result. False, or null when the dialog is dismissed,
        /// cancels the export.
        /// </summary>
        private static bool ShowDialog(SaveFileDialog dialog)
        {
            bool? result = dialog.ShowDialog();
            return result.HasValue && result.Value;
        }

        /// <summary>
        /// Re-applies every visibility whichever property changed, because the property name is not
        /// inspected.
        /// </summary>
        private void ToolBarSettingsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            ApplyToolBarSettingsPropertyChanges(this, ToolBarSettings);
        }

        /// <summary>
        /// Setting the slider raises its ValueChanged event when the value differs, which runs
        /// SlrZoomScaleValueChanged. For example, viewer zoom 150 becomes slider 150, and if the
        /// viewer is not fitting, that handler writes ZoomScale 150 back.
        /// </summary>
        private void NotifyViewerZoomScaleChanged(object sender, EventArgs eventArgs)
        {
            if (Viewer != null && _slrZoomScale != null)
            {
                _slrZoomScale.Value = (double)Viewer.ZoomScale;
            }
        }

        /// <summary>
        /// The export group also covers the print and page-settings buttons.
        /// </summary>
        private void ToggleToolbarExportButtonsStatusHelper(bool enabled)
        {
            ToolBarStatus.IsExportEnabled = enabled;

            if (_cbxExportFormat != null)
            {
                _cbxExportFormat.IsEnabled = enabled;
            }

            if (_btnExport != null)
            {
                _btnExport.IsEnabled = enabled;
            }

            if (_btnPrintReport != null)
            {
                _btnPrintReport.IsEnabled = enabled;
            }

            if (_btnPageSettings != null)
            {
                _btnPageSettings.IsEnabled = enabled;
            }
        }

        private void ToggleZoomButtonsStatusHelper(bool enabled)
        {
            ToolBarStatus.IsZoomEnabled = enabled;

            if (_slrZoomScale != null)
            {
                _slrZoomScale.IsEnabled = enabled;
            }

            if (_btnZoomIn != null)
            {
                _btnZoomIn.IsEnabled = enabled;
            }

            if (_btnZoomOut != null)
            {
                _btnZoomOut.IsEnabled = enabled;
            }

            if (_btnFitToPage != null)
            {
                _btnFitToPage.IsEnabled = enabled;
            }

            if (_btnFitToWidth != null)
            {
                _btnFitToWidth.IsEnabled = enabled;
            }
        }

        /// <summary>
        /// The navigation group also covers the page-number textbox.
        /// </summary>
        private void ToggleToolbarNavigationButtonsStatusHelper(bool enabled)
        {
            ToolBarStatus.IsNavigationEnabled = enabled;

            if (_btnFirst != null)
            {
                _btnFirst.IsEnabled = enabled;
            }

            if (_btnPrevious != null)
            {
                _btnPrevious.IsEnabled = enabled;
            }

            if (_btnNext != null)
            {
                _btnNext.IsEnabled = enabled;
            }

            if (_btnLast != null)
            {
                _btnLast.IsEnabled = enabled;
            }

            if (_btnRefresh != null)
            {
                _btnRefresh.IsEnabled = true;
            }

            if (_tbxPageNumber != null)
            {
                _tbxPageNumber.IsEnabled = enabled;
            }
        }

        private void SlrZoomScaleValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            if (Viewer == null)
            {
                return;
            }

            // When neither fit flag is set, the slider switches the viewer to explicit zoom. A
            // slider value of 123.7 is truncated to 123.
            if (!Viewer.FittingPage && !Viewer.FittingWidth)
            {
                Viewer.PageFit = PageFit.ZoomScale;
                Viewer.ZoomScale = (int)e.NewValue;
                return;
            }

            // When a fit flag is set, the slider change only clears both flags and leaves PageFit
            // and ZoomScale alone. This keeps a zoom echoed during a fit from switching the viewer
            // back to zoom mode.
            Viewer.FittingPage = false;
            Viewer.FittingWidth = false;
        }

        private void BtnFitToWidthClick(object sender, RoutedEventArgs e)
        {
            if (Viewer == null)
            {
                return;
            }

            Viewer.PageFit = PageFit.Width;
        }

        private void BtnFitToPageClick(object sender, RoutedEventArgs e)
        {
            if (Viewer == null)
            {
                return;
            }

            Viewer.PageFit = PageFit.Page;
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "document", Justification = "Needed by MEF, will be revisited")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Infragistics.Reports.Pdf.PdfDocument", Justification = "Needed by MEF, to be revisited")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Visual Studio would crash otherwise")]
        [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "Infragistics.Reports.Excel.ExcelDocument", Justification = "Needed by MEF, to be revisited")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Will be refactored.")]
        private void BtnExportClick(object sender, RoutedEventArgs e)
        {
            // Does nothing at design time, whether the toolbar or the viewer reports design mode,
            // or when no viewer is bound.
            if (DesignerProperties.GetIsInDesignMode(this) || Viewer == null || Viewer.IsInDesignMode())
            {
                return;
            }

            try
            {
                var dialog = new SaveFileDialog();
                string format;

                // Combo indexes 0, 1 and 2 choose PDF, XLS and XLSX. Canceling the save dialog
                // returns before any file is opened. Any other index leaves the format empty.
                switch (_cbxExportFormat.SelectedIndex)
                {
                    case 0:
                        dialog.DefaultExt = ".pdf";
                        dialog.Filter = SR.PdfFilesFilter;
                        if (!ShowDialog(dialog))
                        {
                            return;
                        }

                        new Infragistics.Reports.Pdf.PdfDocument();
                        format = "PDF";
                        break;
                    case 1:
                        dialog.DefaultExt = ".xls";
                        dialog.Filter = SR.Excel2003FilesFilter;
                        if (!ShowDialog(dialog))
                        {
                            return;
                        }

                        new Infragistics.Reports.Excel.ExcelDocument();
                        format = "XLS";
                        break;
                    case 2:
                        dialog.DefaultExt = ".xlsx";
                        dialog.Filter = SR.Excel2007FilesFilter;
                        if (!ShowDialog(dialog))
                        {
                            return;
                        }

                        new Infragistics.Reports.Excel.ExcelDocument();
                        format = "XLSX";
                        break;
                    default:
                        format = string.Empty;
                        break;
                }

                // Opens the chosen file. The stream passes to the viewer's export and is closed by
                // the handler object on completion or cancel.
                Stream stream = dialog.OpenFile();

                lock (Lock)
                {
                    // A new handler object is made for each export and carries the file name used
                    // to delete the file on cancel. The lock keeps this attach step from
                    // interleaving with a detach in ExportCompletedInternal.
                    var exportEvents = new ReportViewerToolBarExportEvents(dialog.SafeFileName);
                    Viewer.ExportCompleted += exportEvents.ViewerExportCompleted;
                    Viewer.ExportCanceled += exportEvents.ViewerExportCanceled;
                    Viewer.Export(stream, format);
                }
            }
            catch (Exception ex)
            {
                // Failures, including those from the dialog or file, are passed to the viewer's
                // state machine instead of propagating out of the click handler.
                Viewer.ViewerStateMachine.CheckIfErrorOccurred(ex, false);
            }
        }

        private void BtnLastClick(object sender, RoutedEventArgs e)
        {
            if (Viewer == null)
            {
                return;
            }

            // Asks for int.MaxValue instead of a page count. The viewer's CurrentPage setter
            // decides which page is shown.
            Viewer.CurrentPage = int.MaxValue;
        }

        private void BtnNextClick(object sender, RoutedEventArgs e)
        {
            if (Viewer == null)
            {
                return;
            }

            // Reads and then writes CurrentPage, leaving range handling to the viewer. Previous
            // does the same with -1.
            Viewer.CurrentPage += 1;
        }

        private void BtnPreviousClick(object sender, RoutedEventArgs e)
        {
            if (Viewer == null)
            {
                return;
            }

            Viewer.CurrentPage -= 1;
        }

        private void BtnFirstClick(object sender, RoutedEventArgs e)
        {
            if (Viewer == null)
            {
                return;
            }

            Viewer.CurrentPage = 1;
        }

        private void BtnRefreshClick(object sender, RoutedEventArgs e)
        {
            if (Viewer == null)
            {
                return;
            }

            Viewer.Refresh();
        }

        private void TbxPageNumberLostFocus(object sender, RoutedEventArgs e)
        {
            if (Viewer == null)
            {
                return;
            }

            // Leaving the box discards text that was not committed with Enter and shows the
            // viewer's current page again.
            _tbxPageNumber.Text = Viewer.CurrentPage.ToString(CultureInfo.CurrentCulture);
        }

        private void TbxPageNumberKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Enter || Viewer == null)
            {
                return;
            }

            int pageNumber;
            // Parses with the current culture. Text that fails to parse, such as "abc", leaves the
            // page unchanged.
            if (int.TryParse(_tbxPageNumber.Text, out pageNumber))
            {
                Viewer.CurrentPage = pageNumber;
            }

            // Rewrites the box with the page the viewer reports after the assignment, so it shows
            // what was actually applied.
            _tbxPageNumber.Text = Viewer.CurrentPage.ToString(CultureInfo.CurrentCulture);
        }

        private void BtnZoomInClick(object sender, RoutedEventArgs e)
        {
            if (Viewer == null)
            {
                return;
            }

            // Rounds up to the next multiple of 10. For example, 150 becomes 160 and 153 becomes
            // 160. The result is capped at MaxZoom.
            int zoom = Convert.ToInt32(Viewer.ZoomScale);
            if (zoom % 10 == 0)
            {
                zoom += 10;
            }
            else
            {
                while (zoom % 10 != 0)
                {
                    zoom++;
                }
            }

            Viewer.PageFit = PageFit.ZoomScale;
            Viewer.ZoomScale = zoom > XamReportViewer.MaxZoom ? XamReportViewer.MaxZoom : zoom;
            // Needs the slider part. The new slider value raises ValueChanged, which repeats the
            // same ZoomScale assignment when no fit flag is set.
            _slrZoomScale.Value = (double)Viewer.ZoomScale;
        }

        private void BtnZoomOutClick(object sender, RoutedEventArgs e)
        {
            if (Viewer == null)
            {
                return;
            }

            // Rounds down to the previous multiple of 10. For example, 150 becomes 140 and 153
            // becomes 150. The result is floored at MinZoom.
            int zoom = Convert.ToInt32(Viewer.ZoomScale);
            if (zoom % 10 == 0)
            {
                zoom -= 10;
            }
            else
            {
                while (zoom % 10 != 0)
                {
                    zoom--;
                }
            }

            Viewer.PageFit = PageFit.ZoomScale;
            Viewer.ZoomScale = zoom < XamReportViewer.MinZoom ? XamReportViewer.MinZoom : zoom;
            _slrZoomScale.Value = (double)Viewer.ZoomScale;
        }

        private void BtnExpandButtonClick(object sender, RoutedEventArgs e)
        {
            if (_overflowDialog == null)
            {
                return;
            }

            // Each click flips the popup between open and closed.
            _overflowDialog.IsOpen = !_overflowDialog.IsOpen;
        }

        private void OverflowDialogClosing(object sender, ClosingEventArgs e)
        {
            var innerPanel = _overflowDialog.InnerElement as Panel;
            if (innerPanel == null)
            {
                return;
            }

            // Empties the popup's panel so the parts moved in on opening are no longer its
            // children. The next opening refills it from the container's current list.
            innerPanel.Children.Clear();
        }

        private void OverflowDialogOpening(object sender, EventArgs e)
        {
            var innerPanel = _overflowDialog.InnerElement as Panel;
            if (innerPanel == null)
            {
                return;
            }

            // Moves into the popup each element the panel could not fit, made Visible again. It
            // skips the popup itself and anything hidden by settings.
            foreach (UIElement element in _buttonsContainerPanel.InvisibleElements)
            {
                // Parts hidden by settings stay out, and so does the popup itself if the container
                // lists it.
                if (element != _overflowDialog && !ExpandableStackPanel.IsHidden(element))
                {
                    element.Visibility = Visibility.Visible;
                    innerPanel.Children.Add(element);
                }
            }

            // Measures with unlimited space so the popup's panel sizes to its content before it is
            // shown.
            innerPanel.Measure(new Size(double.PositiveInfinity, double.PositiveInfinity));
            innerPanel.UpdateLayout();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Visual Studio would crash otherwise")]
        private void BtnPrintReportClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Ignores clicks while a print is already running. Before printing, it closes any
                // open overflow dialogs, including this toolbar's popup.
                if (Viewer.ViewerStateMachine.IsPrinting)
                {
                    return;
                }

                OverflowDialog.CloseAllOpenedDialogs();
                Viewer.PrintWithDialog();
            }
            catch (Exception ex)
            {
                Viewer.ViewerStateMachine.CheckIfErrorOccurred(ex, false);
            }
        }

        private void BtnPageSettingsClick(object sender, RoutedEventArgs e)
        {
            // The child window uses the viewer's ChildWindowStyle when one is set.
            var childWindow = new ChildWindow { Title = SR.PageSettingsTitle };
            if (Viewer.ChildWindowStyle != null)
            {
                childWindow.Style = Viewer.ChildWindowStyle;
            }

            // The view model gets the viewer's current page settings, Repaginate as the callback
            // that applies new settings, the window's Close as the close callback, and the
            // viewer's region info.
            var dialog = new PageSettingsDialog
            {
                ViewModel = new PageSettingsViewModel(
                    Viewer.CurrentPageSettingsData,
                    new Action<Infragistics.Reports.Client.PageSettingsData>(Viewer.Repaginate),
                    new Action(childWindow.Close),
                    Viewer.RegionInfo)
            };

            if (PageSettingsDialogStyle != null)
            {
                dialog.Style = PageSettingsDialogStyle;
            }

            childWindow.Content = dialog;
            childWindow.Show();
        }

        /// <summary>
        /// Plain holder for the toolbar state. It has no logic and raises no change notifications.
        /// </summary>
        internal class ReportViewerToolBarStatus
        {
            internal bool IsNavigationEnabled { get; set; }

            internal bool IsExportEnabled { get; set; }

            internal bool IsZoomEnabled { get; set; }

            internal int PageNumber { get; set; }

            internal int TotalPages { get; set; }
        }

        /// <summary>
        /// One instance serves one export. It remembers the file name so the file can be deleted if
        /// the export is canceled.
        /// </summary>
        private class ReportViewerToolBarExportEvents
        {
            private readonly string _fileName;

            public ReportViewerToolBarExportEvents(string fileName)
            {
                _fileName = fileName;
            }

            internal void ViewerExportCompleted(object sender, Infragistics.Reports.ExportCompletedEventArgs e)
            {
                var viewer = (XamReportViewer)sender;
                // Completion only detaches the handlers and closes the stream.
                ExportCompletedInternal(viewer, e.Stream);
            }

            [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch generic exception here.")]
            internal void ViewerExportCanceled(object sender, Infragistics.Reports.ExportCanceledEventArgs e)
            {
                var viewer = (XamReportViewer)sender;
                // Detaches and closes the stream before deleting the file. A failed delete is
                // logged rather than thrown, and the export error is then passed to the viewer's
                // state machine.
                ExportCompletedInternal(viewer, e.Stream);

                try
                {
                    File.Delete(_fileName);
                }
                catch (Exception ex)
                {
                    Infragistics.Reports.Logging.ILogger logger = Infragistics.Reports.Logging.LogManager.GetLogger(new string[] { "Viewer", "Export" });
                    logger.Error(Infragistics.Reports.Logging.LogSR.ReportViewerToolbar_UnableToDeleteFile, ex);
                }

                viewer.ViewerStateMachine.CheckIfErrorOccurred(e.Error, false);
            }

            /// <summary>
            /// Detaches both handlers under the shared lock so this instance receives no further
            /// events. The finally block closes the stream even if detaching throws.
            /// </summary>
            private void ExportCompletedInternal(XamReportViewer viewer, Stream stream)
            {
                try
                {
                    lock (Lock)
                    {
                        viewer.ExportCanceled -= ViewerExportCanceled;
                        viewer.ExportCompleted -= ViewerExportCompleted;
                    }
                }
                finally
                {
                    try
                    {
                        // The close runs through the UI-thread helper. Its failure is wrapped as a
                        // ReportViewerException, which is caught and logged. A null stream is
                        // skipped.
                        Infragistics.Reports.Engine.UiThreadHelper.DoInUiThread(
                            new Action(() =>
                            {
                                if (stream != null)
                                {
                                    stream.Close();
                                }
                            }),
                            new Func<Exception, Exception>(ex => new ReportViewerException(SR.CannotCloseStreamErrorMsg, ex)));
                    }
                    catch (ReportViewerException ex)
                    {
                        Infragistics.Reports.Logging.ILogger logger = Infragistics.Reports.Logging.LogManager.GetLogger(new string[] { "Viewer", "Export" });
                        logger.Error(Infragistics.Reports.Logging.LogSR.ReportViewerToolbar_UnableToCloseStream, ex);
                    }
                }
            }
        }
    }
}
