/*
 * Publishes a report with an H1 and an H2 heading and both bookmark levels open, then checks the
 * PDF outline root's Count, which includes the open subheading as well as the heading.
 */
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Text;
using Xunit;

public class OutlineCountTests
{
    // Two open bookmark levels: a heading with one subheading. The outline shows both entries.
    [Fact]
    public void OpenChildCountsItself()
    {
        Report report = new Report();
        report.Bookmarks.AddLevel(true);
        report.Bookmarks.AddLevel(true);
        IBand band = report.AddSection().AddBand();
        IText chapter = band.AddText();
        chapter.Heading = TextHeading.H1;
        chapter.AddContent("Chapter");
        IText part = band.AddText();
        part.Heading = TextHeading.H2;
        part.AddContent("Part");

        MemoryStream stream = new MemoryStream();
        report.Publish(stream, FileFormat.PDF);
        string pdf = Encoding.ASCII.GetString(stream.ToArray());

        // [^>]* keeps the match inside the outline dictionary, and \b stops a larger count such as
        // 20 from passing.
        Assert.Matches(@"/Type /Outlines[^>]*/Count 2\b", pdf);
    }
}
