using System.Runtime.CompilerServices;

// Document, IReportExporterEventsNotifier and the engine's other internals are used by its Excel and PDF exporters, the
// viewer's local processing mode and the report server.
[assembly: InternalsVisibleTo("Infragistics.Reports.Excel")]
[assembly: InternalsVisibleTo("Infragistics.Reports.Pdf")]
[assembly: InternalsVisibleTo("Infragistics.Controls.Reports")]
[assembly: InternalsVisibleTo("ReportServer")]
[assembly: InternalsVisibleTo("Infragistics.Reports.Engine.Tests")]
