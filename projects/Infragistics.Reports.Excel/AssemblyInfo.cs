using System.Runtime.CompilerServices;

// The report viewer (Infragistics.Controls.Reports) names the Excel rendering surface to register this assembly's exporter parts.
[assembly: InternalsVisibleTo("Infragistics.Controls.Reports")]
