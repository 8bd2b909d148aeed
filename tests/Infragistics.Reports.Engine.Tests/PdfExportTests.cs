namespace Infragistics.Reports.Engine.Tests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition.Hosting;
    using System.IO;
    using System.IO.Compression;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using Xunit;

    public class PdfExportTests
    {
        private static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        [Fact]
        public void ExportsTheProcessedReportToPdf()
        {
            var processor = ReportProcessorTests.ProcessOrdersReport();
            int pageCount = 0;
            processor.PageCount(new AsyncReportProcessorAction<int> { Result = count => pageCount = count });

            // The exporter finds the PDF surface and its renderers among the parts of the PDF exporter's assembly.
            var stream = new MemoryStream();
            new ReportExporter(processor, new AssemblyCatalog(System.Reflection.Assembly.Load("Infragistics.Reports.Pdf"))).Export(null, stream, "PDF", Enumerable.Empty<EmbeddedFont>(), pageCount);

            // Its text is written in the font it carries: the font's descriptor holds the TrueType file.
            Assert.Contains("/FontFile2 ", Latin1.GetString(stream.ToArray()));
            var pages = PageTexts(stream.ToArray());
            Assert.Equal(3, pages.Count);
            Assert.StartsWith("Orders Region Amount North 10 South 20 Customer 1: 1 Customer 2: 2 ", pages[0]);
            Assert.StartsWith("Order list Customer 41: 41 ", pages[1]);
            Assert.EndsWith(" Customer 60: 60 Page 2 of 3", pages[1]);
            Assert.Equal("Total 1830", pages[2]);
        }

        // The text of every page: its content stream inflated (zlib: two header bytes, the deflated data, the Adler-32 of the
        // data) and its glyphs mapped back to characters through the font's ToUnicode map.
        private static List<string> PageTexts(byte[] pdf)
        {
            var streams = Regex.Matches(Latin1.GetString(pdf), @"/Length (\d+)\s*/Filter /FlateDecode\s*>>\s*stream\r?\n").Cast<Match>()
                .Select(m => Inflate(pdf, m.Index + m.Length, int.Parse(m.Groups[1].Value))).ToList();
            var map = Regex.Matches(streams.Single(s => s.Contains("beginbfchar")), @"<(\w{4})><(\w{4})>").Cast<Match>()
                .ToDictionary(m => m.Groups[1].Value, m => (char)Convert.ToInt32(m.Groups[2].Value, 16));
            return streams.Where(s => s.Contains(" Tj")).Select(s => string.Join(" ", Regex.Matches(s, @"<(\w+)> Tj").Cast<Match>()
                .Select(m => new string(Regex.Matches(m.Groups[1].Value, @"\w{4}").Cast<Match>().Select(g => map[g.Value]).ToArray())))).ToList();
        }

        private static string Inflate(byte[] pdf, int offset, int length)
        {
            var data = new MemoryStream();
            using (var inflater = new DeflateStream(new MemoryStream(pdf, offset + 2, length - 6), CompressionMode.Decompress))
            {
                inflater.CopyTo(data);
            }

            uint a = 1, b = 0;
            foreach (var x in data.ToArray())
            {
                a = (a + x) % 65521;
                b = (b + a) % 65521;
            }

            Assert.Equal((b << 16) | a, (uint)(pdf[offset + length - 4] << 24 | pdf[offset + length - 3] << 16 | pdf[offset + length - 2] << 8 | pdf[offset + length - 1]));
            return Latin1.GetString(data.ToArray());
        }
    }
}
