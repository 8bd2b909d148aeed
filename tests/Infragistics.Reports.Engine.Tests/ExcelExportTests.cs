namespace Infragistics.Reports.Engine.Tests
{
    using System;
    using System.ComponentModel.Composition.Hosting;
    using System.IO;
    using System.Linq;
    using Infragistics.Documents.Excel;
    using Xunit;

    public class ExcelExportTests
    {
        [Fact]
        public void ExportsTheProcessedReportToExcel()
        {
            var processor = ReportProcessorTests.ProcessOrdersReport();
            int pageCount = 0;
            processor.PageCount(new AsyncReportProcessorAction<int> { Result = count => pageCount = count });

            // The exporter finds the Excel surface and its renderers among the parts of the Excel exporter's assembly; the
            // image renderer, whose methods take WPF bitmaps (not there under Mono), is left out.
            var exporters = new TypeCatalog(System.Reflection.Assembly.Load("Infragistics.Reports.Excel").GetTypes()
                .Where(type => !(type.DeclaringType ?? type).Name.StartsWith("ExcelImageRenderer")));
            var stream = new MemoryStream();
            new ReportExporter(processor, exporters).Export(null, stream, "XLSX", Enumerable.Empty<EmbeddedFont>(), pageCount);

            var sheet = Workbook.Load(new MemoryStream(stream.ToArray())).Worksheets[0];
            var values = sheet.Rows.SelectMany(row => row.Cells).Select(cell => cell.Value as string).Where(value => value != null).ToList();
            Assert.Equal("Orders", values.First());
            Assert.Contains("Customer 60: 60", values);
            Assert.Equal("Total 1830", values.Last());
            Assert.Contains("Page 2 of 3", values);
            Assert.Contains("South", values);
            Assert.Equal(70, values.Count);
        }
    }
}
