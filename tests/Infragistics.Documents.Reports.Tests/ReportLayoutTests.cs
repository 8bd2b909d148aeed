/*
 * Publishes text too long for one page and counts the glyphs shown by the text operators in the
 * PDF's compressed content streams. A long word split across pages must therefore appear exactly
 * once. The file also compares page counts for CRLF and LF line ends. Publish decodes the PDF as
 * Latin-1 so every byte becomes one character and string offsets equal byte offsets.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Report.Text;
using Xunit;
using Font = Infragistics.Documents.Reports.Graphics.Font;

public class ReportLayoutTests
{
    private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

    // A word with no spaces, too long for one page, so it is split line by line across the page end.
    private static readonly string LongWord = string.Concat(Enumerable.Repeat("0123456789", 600));

    private static Font BodyFont()
    {
        return new Font("Body", 12, ReportJobsTests.FindFont());
    }

    private static string Publish(Report report)
    {
        MemoryStream stream = new MemoryStream();
        report.Publish(stream, FileFormat.PDF);
        return Latin1.GetString(stream.ToArray());
    }

    // Counts the glyphs shown by the text operators of every page's content stream.
    private static int Glyphs(string pdf)
    {
        int glyphs = 0;
        foreach (Match m in Regex.Matches(pdf, @"/Length (\d+)\s*/Filter /FlateDecode\s*>>\s*stream\r\n"))
        {
            // The zlib header (2 bytes) is skipped for DeflateStream.
            byte[] data = Latin1.GetBytes(pdf.Substring(m.Index + m.Length + 2, int.Parse(m.Groups[1].Value) - 2));
            string content;
            try { content = new StreamReader(new DeflateStream(new MemoryStream(data), CompressionMode.Decompress), Latin1).ReadToEnd(); }
            catch (InvalidDataException) { continue; }
            foreach (Match text in Regex.Matches(content, "<([0-9A-F]*)> Tj"))
                glyphs += text.Groups[1].Length / 4;
        }
        return glyphs;
    }

    private static string QuickText(string content)
    {
        Report report = new Report();
        IQuickText text = report.AddSection().AddQuickText(content);
        text.Font = BodyFont();
        return Publish(report);
    }

    [Fact]
    public void QuickTextPrintsALongWordOnceAcrossPages()
    {
        // LongWord is 6,000 characters, so 6,000 glyphs means none were dropped or repeated at the
        // page breaks.
        Assert.Equal(LongWord.Length, Glyphs(QuickText(LongWord)));
    }

    [Fact]
    public void QuickTextTakesCrLfAsOneLineEnd()
    {
        string lines = string.Concat(Enumerable.Repeat("line\r\n", 80));
        // 80 lines: if CR and LF each ended a line, the CRLF text would run to more pages than the
        // LF text.
        Assert.Equal(Regex.Matches(QuickText(lines.Replace("\r\n", "\n")), @"/Type /Page\b").Count,
            Regex.Matches(QuickText(lines), @"/Type /Page\b").Count);
    }

    [Fact]
    public void TextPrintsALongWordOnceAcrossPages()
    {
        Report report = new Report();
        IText text = report.AddSection().AddText();
        text.Style = new Style(BodyFont(), Brushes.Black);
        text.AddContent(LongWord);
        Assert.Equal(LongWord.Length, Glyphs(Publish(report)));
    }
}
