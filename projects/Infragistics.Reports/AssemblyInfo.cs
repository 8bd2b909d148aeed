using System.Runtime.CompilerServices;

// DataContract, ErrorManager, the validators and the internal engine errors are shared with the engine, its
// Excel exporter and the viewer.
[assembly: InternalsVisibleTo("Infragistics.Reports.Engine")]
[assembly: InternalsVisibleTo("Infragistics.Reports.Excel")]
[assembly: InternalsVisibleTo("Infragistics.Controls.Reports")]
[assembly: InternalsVisibleTo("Infragistics.Reports.Engine.Tests")]
