// Stands in for Infragistics.Reports.Pdf's assembly attributes: the report viewer (Infragistics.Controls.Reports) names the PDF rendering surface to register this assembly's exporter parts.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Infragistics.Controls.Reports")]
