// Stands in for Infragistics.Reports.Pdf's PdfDocument, the PDF rendering surface: the viewer names it to register the PDF exporter's assembly for MEF. This stand-in exports no surface, so a PDF export ends with the engine's "no exporter for PDF" error.
namespace Infragistics.Reports.Pdf
{
    public class PdfDocument
    {
    }
}
