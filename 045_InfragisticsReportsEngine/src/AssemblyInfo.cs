using System.Runtime.CompilerServices;

// Document, IReportExporterEventsNotifier and the engine's other internals are used by its Excel exporter and the viewer's
// local processing mode.
[assembly: InternalsVisibleTo("Infragistics.Reports.Excel")]
[assembly: InternalsVisibleTo("Infragistics.Controls.Reports")]
[assembly: InternalsVisibleTo("Infragistics.Reports.Engine.Tests")]
