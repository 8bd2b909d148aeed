/*
 * Builds one report with text in two styles, a two-by-two table and a generated image. It then
 * publishes the report as PDF and XPS, and saves and reloads its XML, checking the structure of
 * each output. Every test calls BuildReport afresh, so no report is shared between tests. FindFont
 * supplies the TrueType file the fonts need and is also used by the layout tests.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Text;
using Xunit;
using Font = Infragistics.Documents.Reports.Graphics.Font;
using Image = Infragistics.Documents.Reports.Graphics.Image;

public class ReportJobsTests
{
    // A report with a section, a band of text in two styles, a table and an image. The fonts carry
    // their TrueType data, so the library measures with its own TTF metrics.
    private static Report BuildReport()
    {
        // Throws before any report object is made when no .ttf file can be found.
        string fontFile = FindFont();
        Report report = new Report();
        IBand band = report.AddSection().AddBand();
        Style body = new Style(new Font("Body", 12, fontFile), Brushes.Black);
        Style title = new Style(new Font("Title", 20, FontStyle.Bold, fontFile), new SolidColorBrush(new Color(200, 0, 0)));
        IText text = band.AddText();
        text.Style = body;
        text.AddContent("Quarterly report ", title);
        text.AddContent("written by the report library.", body);
        Infragistics.Documents.Reports.Report.Table.ITable table = band.AddTable();
        for (int r = 0; r < 2; r++)
        {
            Infragistics.Documents.Reports.Report.Table.ITableRow row = table.AddRow();
            for (int c = 0; c < 2; c++)
            {
                IText cell = row.AddCell().AddText();
                cell.Style = body;
                cell.AddContent("R" + r + "C" + c);
            }
        }
        System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(40, 30);
        for (int x = 0; x < 40; x++)
            for (int y = 0; y < 30; y++)
                bitmap.SetPixel(x, y, System.Drawing.Color.FromArgb(0, x * 6, 200));
        MemoryStream png = new MemoryStream();
        bitmap.Save(png, System.Drawing.Imaging.ImageFormat.Png);
        // Rewinds after writing so the Image reads the PNG from its first byte.
        png.Position = 0;
        band.AddImage(new Image(png));
        return report;
    }

    /// <summary>
    /// Looks in /usr/share/fonts and then the system fonts folder, searching subfolders too. In
    /// each it prefers DejaVuSans.ttf and otherwise takes the first .ttf listed.
    /// </summary>
    internal static string FindFont()
    {
        foreach (string dir in new[] { "/usr/share/fonts", Environment.GetFolderPath(Environment.SpecialFolder.Fonts) })
        {
            // GetFolderPath returns an empty string where the platform has no such folder, so
            // empty and missing folders are both skipped.
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) continue;
            string[] fonts = Directory.GetFiles(dir, "*.ttf", SearchOption.AllDirectories);
            string font = fonts.FirstOrDefault(f => System.IO.Path.GetFileName(f) == "DejaVuSans.ttf") ?? fonts.FirstOrDefault();
            if (font != null) return font;
        }
        throw new InvalidOperationException("No TrueType font found.");
    }

    [Fact]
    public void PublishesPdf()
    {
        MemoryStream stream = new MemoryStream();
        BuildReport().Publish(stream, FileFormat.PDF);
        string pdf = Encoding.ASCII.GetString(stream.ToArray());
        Assert.StartsWith("%PDF-1.", pdf);
        Assert.Contains("%%EOF", pdf);
        // \b keeps /Type /Pages from matching, so exactly one page object must exist; /Count 1
        // checks that the page tree agrees.
        Assert.Single(Regex.Matches(pdf, @"/Type /Page\b"));
        Assert.Contains("/Count 1", pdf);
    }

    [Fact]
    public void PublishesXps()
    {
        MemoryStream stream = new MemoryStream();
        BuildReport().Publish(stream, FileFormat.XPS);
        // An XPS document is a zip package, so its parts are checked by entry name.
        using (ZipArchive package = new ZipArchive(new MemoryStream(stream.ToArray())))
        {
            string[] parts = package.Entries.Select(e => e.FullName).ToArray();
            Assert.Contains("[Content_Types].xml", parts);
            Assert.Contains("FixedDocumentSequence.fdseq", parts);
            Assert.Contains("Documents/1/FixedDocument.fdoc", parts);
            Assert.Contains("Documents/1/Pages/1.fpage", parts);
            Assert.Contains(parts, p => p.StartsWith("Documents/1/Resources/Fonts/"));
            Assert.Contains(parts, p => p.StartsWith("Documents/1/Resources/Images/"));
            using (StreamReader page = new StreamReader(package.GetEntry("Documents/1/Pages/1.fpage").Open()))
                Assert.Contains("UnicodeString=\"Quarterly report\"", page.ReadToEnd());
        }
    }

    [Fact]
    public void SavesAndLoadsReportXml()
    {
        MemoryStream saved = new MemoryStream();
        BuildReport().Save(saved);
        Report loaded = new Report();
        loaded.Load(new MemoryStream(saved.ToArray()));
        MemoryStream again = new MemoryStream();
        loaded.Save(again);

        string first = Encoding.UTF8.GetString(saved.ToArray()), second = Encoding.UTF8.GetString(again.ToArray());
        // Each element name must occur equally often before and after the reload; the space after
        // <Style keeps longer names that begin with it from counting.
        foreach (string element in new[] { "<Section", "<Band", "<Text", "<Table", "<Row", "<Cell", "<Image", "<Style " })
            Assert.Equal(Regex.Matches(first, element).Count, Regex.Matches(second, element).Count);
        // The title run is saved as a closed Block, while the body run, in the Text's own style,
        // follows as bare text.
        Assert.Contains("Quarterly report </Block>written by the report library.</Text>", second);
        Assert.Contains(">R1C1</Text>", second);

        MemoryStream pdf = new MemoryStream();
        loaded.Publish(pdf, FileFormat.PDF);
        Assert.StartsWith("%PDF-1.", Encoding.ASCII.GetString(pdf.ToArray(), 0, 8));
    }
}
