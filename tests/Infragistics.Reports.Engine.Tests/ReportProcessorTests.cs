namespace Infragistics.Reports.Engine.Tests
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Reports.Client;
    using Xunit;

    public class ReportProcessorTests
    {
        internal sealed class Order
        {
            public string Customer { get; set; }

            public decimal Amount { get; set; }
        }

        private sealed class Orders : IExternalDataSource
        {
            public string DataSourceName
            {
                get { return "Orders"; }
            }

            public IEnumerable Data { get; set; }
        }

        // A report listing 60 orders, one 20-pixel detail line each, with a header and a total in the footer.
        internal static ReportProcessor ProcessOrdersReport()
        {
            var report = new Report { Name = "Orders", DataSourceName = "Orders" };
            report.DataSources.Add(new DataSource { Name = "Orders" });
            report.Groups.Add(new Group { Name = "Detail", IsDetail = true });
            var header = new ReportHeaderSection { Height = new Measure(40, Unit.Pixels) };
            header.Children.Add(new Label { Text = "Orders", Width = new Measure(300, Unit.Pixels), Height = new Measure(30, Unit.Pixels) });
            var detail = new DetailSection { GroupName = "Detail", Height = new Measure(20, Unit.Pixels) };
            var line = new Label { Width = new Measure(300, Unit.Pixels), Height = new Measure(20, Unit.Pixels) };
            line.Bindings.Add(new Binding { Target = "Text", Source = "=Fields.Customer & \": \" & Fields.Amount" });
            detail.Children.Add(line);
            var footer = new ReportFooterSection { Height = new Measure(20, Unit.Pixels) };
            var total = new Label { Width = new Measure(300, Unit.Pixels), Height = new Measure(20, Unit.Pixels) };
            total.Bindings.Add(new Binding { Target = "Text", Source = "=\"Total \" & Sum(Fields.Amount)" });
            footer.Children.Add(total);
            report.Sections.Add(header);
            report.Sections.Add(detail);
            report.Sections.Add(footer);

            var data = Enumerable.Range(1, 60).Select(i => new Order { Customer = "Customer " + i, Amount = i }).ToList();
            var configuration = new ServiceModelConfiguration
            {
                SessionId = "test",
                ReportDefinition = report,
                ExternalDataSources = new[] { new Orders { Data = data } },
            };
            var processor = new ReportProcessor(ServiceModelBuilder.Setup(configuration));

            // A letter page (8.5 x 11 in, in twips) with half-inch margins leaves 960 pixels of height: 48 lines.
            processor.ProcessReport(new Dictionary<string, string>(), new PageSettingsData { Width = 12240, Height = 15840, LeftMargin = 720, TopMargin = 720, RightMargin = 720, BottomMargin = 720 });
            return processor;
        }

        [Fact]
        public void ProcessesAReportOverAnInMemoryDataSourceIntoPages()
        {
            var processor = ProcessOrdersReport();

            int pageCount = 0;
            processor.PageCount(new AsyncReportProcessorAction<int> { Result = count => pageCount = count });
            Instance.Page first = null;
            processor.GetPage(1, new AsyncReportProcessorAction<Instance.Page> { Result = page => first = page });
            List<Instance.Page> pages = null;
            processor.GetPageRange("1-" + pageCount, new AsyncReportProcessorAction<IEnumerable<Instance.Page>> { Result = range => pages = range.ToList() });

            var texts = pages.SelectMany(p => p.Sections).SelectMany(s => s.Items).OfType<Instance.Label>().Select(l => l.Text).ToList();
            Assert.Equal(2, pageCount);
            Assert.Equal(1, first.PageNumber);
            Assert.Equal("Orders", texts.First());
            Assert.Contains("Customer 60: 60", texts);
            Assert.Equal("Total 1830", texts.Last());
        }
    }
}
