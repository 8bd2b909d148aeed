namespace Infragistics.Controls.Reports
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Infragistics.Reports;

    /// <summary>
    /// Exports a report to PDF or Excel without showing it (XamReportViewer.CreateExporter).
    /// </summary>
    public interface IClientExporter
    {
        event EventHandler<ExportCompletedEventArgs> ExportCompleted;

        event EventHandler<ExportCanceledEventArgs> ExportCanceled;

        /// <summary>
        /// The data of the report's data sources.
        /// </summary>
        ICollection<DataSource> DataSources { get; }

        /// <summary>
        /// The report parameter values, by name.
        /// </summary>
        IDictionary<string, string> Parameters { get; }

        PageSettings PageSettings { get; set; }

        IList<EmbeddedFont> EmbeddedFonts { get; }

        /// <summary>
        /// Processes the report and writes it to the stream in the format ("PDF", "XLS" or "XLSX").
        /// </summary>
        void Export(Stream targetStream, string renderingFormat);

        void CancelExport();
    }
}
