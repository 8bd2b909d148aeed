using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Infragistics.Documents.Reports.Report;
using Infragistics.Prototypes.Services.Export;
using Xunit;

namespace Infragistics.Prototypes.Services.Tests
{
    public class PdfExportTests
    {
        [Fact]
        public void TheShellsPdfExportFontsWriteTheTitleScreenAndStateNames()
        {
            // As PdfExporter writes its table of contents: the project's name in the title style, a screen in the root
            // state style, a state in the entry style, each a font PdfStyles names only (Verdana), published as PDF. Its
            // state pages need WPF (each screenshot is read on the UI thread through Dispatcher.Invoke<T>, which Mono's
            // WindowsBase lacks, and encoded by PngBitmapEncoder), so the report is laid out here.
            var styles = new PdfStyles(false);
            var report = new Report();
            var band = report.AddSection().AddBand();
            band.AddText().AddContent("GARDEN PLANNER", styles.TitleStyle);
            band.AddText().AddContent("Home", styles.TocEntryRootStateNameStyle);
            band.AddText().AddContent("Watered state", styles.TocEntryStyle);
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".pdf");
            report.Publish(file, FileFormat.PDF);

            // The text read back: the streams inflated (past zlib's two header bytes), the page's shown strings mapped to
            // characters through the font's ToUnicode map.
            var latin1 = Encoding.GetEncoding(28591);
            var pdf = System.IO.File.ReadAllBytes(file);
            var streams = Regex.Matches(latin1.GetString(pdf), @"/Length (\d+)\s*/Filter /FlateDecode\s*>>\s*stream\r?\n").Cast<Match>()
                .Select(m => new StreamReader(new DeflateStream(new MemoryStream(pdf, m.Index + m.Length + 2, int.Parse(m.Groups[1].Value) - 2), CompressionMode.Decompress), latin1).ReadToEnd()).ToList();
            var map = Regex.Matches(streams.Single(s => s.Contains("beginbfchar")), @"<(\w\w)><(\w{4})>").Cast<Match>()
                .ToDictionary(m => (char)Convert.ToInt32(m.Groups[1].Value, 16), m => (char)Convert.ToInt32(m.Groups[2].Value, 16));
            var shown = Regex.Matches(streams.Single(s => s.Contains(" Tj")), @"\((.*?)\) Tj").Cast<Match>().Select(m => new string(m.Groups[1].Value.Select(c => map[c]).ToArray()));
            Assert.Equal(new[] { "GARDEN PLANNER", "Home", "Watered state" }, shown);
            System.IO.File.Delete(file);
        }
    }
}
