namespace Infragistics.Controls.Reports
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Infragistics.Reports;
    using Infragistics.Reports.Client;

    /// <summary>
    /// Drives the viewer through loading, asking for parameters, processing, paging, exporting and printing a report.
    /// </summary>
    internal interface IViewerStateMachine : IErrorNotifier
    {
        Report ReportDefinition { get; set; }

        PageSettingsData CurrentPageSettingsData { get; set; }

        IRenderingEngineFactory RenderingEngineFactory { get; }

        ReportProcessingMode ProcessingMode { get; set; }

        Uri DefinitionUri { get; set; }

        Stream DefinitionStream { get; set; }

        Uri ServerUri { get; set; }

        IEnumerable<IExternalDataSource> DataSources { get; set; }

        /// <summary>
        /// Set while the viewer changes several settings at once; the render waits until it is cleared.
        /// </summary>
        bool ChangingSettingsDemarcationFlag { get; set; }

        bool IsVisualReady { get; set; }

        bool IsExporting { get; }

        bool IsPrinting { get; }

        int TotalPages { get; }

        bool CanNavigate();

        /// <summary>
        /// Renders the report: with reset, from the start (loading the definition and its parameters); else processing it
        /// again with the given parameter values.
        /// </summary>
        void Render(bool reset, IDictionary<string, string> parameterValues);

        void ApplyAutoRender();

        void GetParametersValues(IDictionary<string, string> selectedValues);

        void ParametersReady(IDictionary<string, string> parameterValues);

        void CurrentPageChanged(int previousPage, int currentPage);

        void Repaginate(PageSettingsData pageSettingsData);

        void Cancel();

        void Export(Stream targetStream, string renderingFormat, IViewboxFactory viewboxFactory, IEnumerable<EmbeddedFont> embeddedFonts);

        void CancelExport();

        void PrintWithDialog();

        void CancelPrinting();

        void ClosePreview();

        void ErrorClosed(object sender, EventArgs e);
    }
}
