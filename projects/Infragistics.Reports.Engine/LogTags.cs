/*
 * Constant tag strings for logging, one per engine area or output format, covering the viewer,
 * storage and performance through the spreadsheet, PDF, XPS and print outputs.
 */
namespace Infragistics.Reports.Engine
{
    internal static class LogTags
    {
        internal const string Viewer = "Viewer";
        internal const string Engine = "Engine";
        internal const string Storage = "Storage";
        internal const string Performance = "Performance";
        internal const string Export = "Export";
        internal const string Excel2003 = "Excel2003";
        internal const string Excel2007 = "Excel2007";
        internal const string Pdf = "Pdf";
        internal const string Xps = "Xps";
        internal const string Print = "Print";
    }
}
