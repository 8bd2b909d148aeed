/*
 * Saves a report whose text runs from a plain part into a red run and then a red hyperlink. It
 * checks that the report XML keeps the red style on a Block nested directly inside the Link.
 */
using System.IO;
using System.Text;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Text;
using Xunit;
using Font = Infragistics.Documents.Reports.Graphics.Font;

public class XmlWriterLinkStyleTests
{
    // A styled run that continues into a hyperlink in the same style keeps that style inside the Link.
    [Fact]
    public void SavesStyleOfRunContinuingIntoLink()
    {
        Report report = new Report();
        IText text = report.AddSection().AddBand().AddText();
        text.Style = new Style(new Font("DejaVu Sans", 12), Brushes.Black);
        Style red = new Style(new Font("DejaVu Sans", 12), new SolidColorBrush(new Color(200, 0, 0)));
        text.AddContent("plain ");
        text.AddContent("red ", red);
        // The link reuses the very Style object of the preceding run, not an equal copy.
        text.AddContent("linked", red, new Hyperlink("http://example.com/"));

        MemoryStream saved = new MemoryStream();
        report.Save(saved);
        Assert.Contains("<Link Reference=\"http://example.com/\"><Block Style=", Encoding.UTF8.GetString(saved.ToArray()));
    }
}
