using System.IO;
using System.IO.Compression;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.XPS;
using Xunit;

public class XpsTextWithoutBrushTests
{
    // Text drawn before any brush is set is dropped; the text drawn after a brush is set must still
    // be written to the page.
    [Fact]
    public void WritesTextDrawnAfterTextWithoutBrush()
    {
        XpsDocument document = new XpsDocument();
        IXpsGraphics graphics = document.AddPage().Graphics;
        // The font carries its TrueType data (README: fonts-dejavu-core), as in ReportJobsTests.
        graphics.Font = new Font("Body", 12, ReportJobsTests.FindFont());
        graphics.DrawString(10, 10, "Unbrushed");
        graphics.Brush = Brushes.Black;
        graphics.DrawString(10, 50, "Shown");
        graphics.Flush();

        MemoryStream stream = new MemoryStream();
        document.Generate(stream);
        using (ZipArchive package = new ZipArchive(new MemoryStream(stream.ToArray())))
        using (StreamReader page = new StreamReader(package.GetEntry("Documents/1/Pages/1.fpage").Open()))
            Assert.Contains("UnicodeString=\"Shown\"", page.ReadToEnd());
    }
}
