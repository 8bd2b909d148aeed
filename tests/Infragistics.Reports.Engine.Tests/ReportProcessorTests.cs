/*
 * Builds report definitions in code, processes them over in-memory data and checks the pages the
 * engine produces. Order and the data-source classes supply rows under a name that a report refers
 * to. RegionsTable, ProcessOrdersReport and SalesReport assemble definitions, and Process runs any
 * definition on one fixed page size; the remote-server tests share it. Pages are read back through
 * PageCount, GetPage and GetPageRange and compared by their label texts. Two tests load a
 * definition from an embedded resource to check a long listing and repagination.
 */
namespace Infragistics.Reports.Engine.Tests
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Reports.Client;
    using Xunit;

    public class ReportProcessorTests
    {
        /// <summary>
        /// One row of the in-memory data; the reports reach Customer and Amount by name through
        /// Fields.
        /// </summary>
        internal sealed class Order
        {
            public string Customer { get; set; }

            public decimal Amount { get; set; }
        }

        /// <summary>
        /// Hands its Data to the data source named by DataSourceName; the subclasses change only
        /// that name, so the same class can feed Regions or Customers.
        /// </summary>
        internal class Orders : IExternalDataSource
        {
            public virtual string DataSourceName
            {
                get { return "Orders"; }
            }

            /// <summary>
            /// Any enumerable serves: the tests pass lists of Order or of anonymous objects with a
            /// single Name property.
            /// </summary>
            public IEnumerable Data { get; set; }
        }

        private sealed class Regions : Orders
        {
            public override string DataSourceName
            {
                get { return "Regions"; }
            }
        }

        private sealed class Customers : Orders
        {
            public override string DataSourceName
            {
                get { return "Customers"; }
            }
        }

        // A table of two columns over the regions: a header row and a detail row repeated for every region (its group).
        private static Table RegionsTable()
        {
            // Height 40 holds the two 20-pixel rows, and Top 40 places the table below the
            // 30-pixel title label inside the 80-pixel header.
            var table = new Table { DataSourceName = "Regions", Top = new Measure(40, Unit.Pixels), Width = new Measure(200, Unit.Pixels), Height = new Measure(40, Unit.Pixels) };
            table.ColumnsDefinition.Items.Add(new TabularColumn { ColumnNumber = 0, Width = new Measure(100, Unit.Pixels) });
            table.ColumnsDefinition.Items.Add(new TabularColumn { ColumnNumber = 1, Width = new Measure(100, Unit.Pixels) });
            table.RowsDefinition.Items.Add(new HeaderRow { RowNumber = 0, Height = new Measure(20, Unit.Pixels) });
            table.RowsDefinition.Groups.Add(new Group { Name = "Region", IsDetail = true });
            table.RowsDefinition.Items.Add(new DetailRow { RowNumber = 1, Height = new Measure(20, Unit.Pixels), GroupName = "Region" });
            // The first two cells are fixed header texts; the last two take their text from the
            // current region's fields.
            var cells = new[] { new Label { Text = "Region" }, new Label { Text = "Amount" }, new Label(), new Label() };
            cells[2].Bindings.Add(new Binding { Target = "Text", Source = "=Fields.Customer" });
            cells[3].Bindings.Add(new Binding { Target = "Text", Source = "=Fields.Amount" });
            for (int i = 0; i < cells.Length; i++)
            {
                // Cells are placed row by row: cell i goes to row i / 2 and column i % 2, so
                // cells[3], bound to the amount, lands in row 1, column 1.
                Cell.Set(cells[i], i / 2, i % 2);
                table.Cells.Add(cells[i]);
            }

            return table;
        }

        // A report listing 60 orders, one 20-pixel detail line each, with a header, a total in the footer, and a page header and
        // footer (the page number, evaluated once the pages are known) on the pages between them.
        internal static ReportProcessor ProcessOrdersReport()
        {
            // The report reads Orders; Regions is declared as well so that the header's table can
            // bind to it.
            var report = new Report { Name = "Orders", DataSourceName = "Orders" };
            report.DataSources.Add(new DataSource { Name = "Orders" });
            report.DataSources.Add(new DataSource { Name = "Regions" });
            report.Groups.Add(new Group { Name = "Detail", IsDetail = true });
            var header = new ReportHeaderSection { Height = new Measure(80, Unit.Pixels) };
            header.Children.Add(new Label { Text = "Orders", Width = new Measure(300, Unit.Pixels), Height = new Measure(30, Unit.Pixels) });
            header.Children.Add(RegionsTable());
            var detail = new DetailSection { GroupName = "Detail", Height = new Measure(20, Unit.Pixels) };
            var line = new Label { Width = new Measure(300, Unit.Pixels), Height = new Measure(20, Unit.Pixels) };
            // Joins the customer and the amount, so the 60th order prints "Customer 60: 60".
            line.Bindings.Add(new Binding { Target = "Text", Source = "=Fields.Customer & \": \" & Fields.Amount" });
            detail.Children.Add(line);
            var footer = new ReportFooterSection { Height = new Measure(20, Unit.Pixels) };
            var total = new Label { Width = new Measure(300, Unit.Pixels), Height = new Measure(20, Unit.Pixels) };
            // Sums all 60 orders: 1 + 2 + ... + 60 = 60 * 61 / 2 = 1830, which the test expects as
            // the last text.
            total.Bindings.Add(new Binding { Target = "Text", Source = "=\"Total \" & Sum(Fields.Amount)" });
            footer.Children.Add(total);
            report.Sections.Add(header);
            report.Sections.Add(detail);
            report.Sections.Add(footer);
            var pageHeader = new PageHeaderSection { Height = new Measure(20, Unit.Pixels) };
            pageHeader.Children.Add(new Label { Text = "Order list", Width = new Measure(300, Unit.Pixels), Height = new Measure(20, Unit.Pixels) });
            report.Sections.Add(pageHeader);
            var pageFooter = new PageFooterSection { Height = new Measure(20, Unit.Pixels) };
            var pageNumber = new Label { Width = new Measure(300, Unit.Pixels), Height = new Measure(20, Unit.Pixels) };
            // TotalPages is known only once paging is done; with three pages, the second page's
            // footer reads "Page 2 of 3".
            pageNumber.Bindings.Add(new Binding { Target = "Text", Source = "=\"Page \" & Globals.PageNumber & \" of \" & Globals.TotalPages" });
            pageFooter.Children.Add(pageNumber);
            report.Sections.Add(pageFooter);

            // Amounts 10 and 20, which the table prints next to North and South.
            var regions = new[] { new Order { Customer = "North", Amount = 10 }, new Order { Customer = "South", Amount = 20 } };
            // Each amount equals the customer's number, which makes every line's text and the
            // total predictable.
            var data = Enumerable.Range(1, 60).Select(i => new Order { Customer = "Customer " + i, Amount = i }).ToList();
            return Process(report, new Orders { Data = data }, new Regions { Data = regions });
        }

        /// <summary>
        /// Builds the service model for the report with the given data sources and processes it at
        /// once with no parameter values, so the processor returned is ready for page reads.
        /// </summary>
        internal static ReportProcessor Process(Report report, params IExternalDataSource[] dataSources)
        {
            var configuration = new ServiceModelConfiguration { SessionId = "test", ReportDefinition = report, ExternalDataSources = dataSources };
            var processor = new ReportProcessor(ServiceModelBuilder.Setup(configuration));

            // A letter page (8.5 x 11 in, in twips) with half-inch margins leaves 960 pixels of height.
            processor.ProcessReport(new Dictionary<string, string>(), new PageSettingsData { Width = 12240, Height = 15840, LeftMargin = 720, TopMargin = 720, RightMargin = 720, BottomMargin = 720 });
            return processor;
        }

        [Fact]
        public void ListsTheCustomersOfTheDeliveryClientsReportDefinition()
        {
            // The definition file that the delivery client's report viewer loads (085 Reports/Customers.igr), over customers
            // named as its CustomersSource names them.
            var report = new ReportLoader(typeof(ReportProcessorTests).Assembly.GetManifestResourceStream("Customers.igr")).LoadReport();
            // The customers carry only a Name, as anonymous objects.
            var names = Enumerable.Range(0, 500).Select(i => "Customer " + i).ToList();
            var processor = Process(report, new Customers { Data = names.Select(name => new { Name = name }).ToList() });

            int pageCount = 0;
            processor.PageCount(new AsyncReportProcessorAction<int> { Result = count => pageCount = count });
            List<Instance.Page> pages = null;
            processor.GetPageRange("1-" + pageCount, new AsyncReportProcessorAction<IEnumerable<Instance.Page>> { Result = range => pages = range.ToList() });
            var texts = pages.SelectMany(p => p.Sections).SelectMany(s => s.Items).OfType<Instance.Label>().Select(l => l.Text).ToList();
            // All pages' labels in order must be the title once and then every name, so no page
            // header or footer label may appear anywhere.
            Assert.Equal(new[] { "Customers" }.Concat(names), texts);
        }

        [Fact]
        public void TheViewerRepaginatesAProcessedReportToTheEnginesPageCountForTheNewSize()
        {
            // Landscape page settings, as the viewer's page settings dialog hands them on to its state machine.
            var report = new ReportLoader(typeof(ReportProcessorTests).Assembly.GetManifestResourceStream("Customers.igr")).LoadReport();
            var customers = new Customers { Data = Enumerable.Range(0, 500).Select(i => new { Name = "Customer " + i }).ToList() };
            // Same margins as in Process, with width and height swapped.
            var landscape = new PageSettingsData { Width = 15840, Height = 12240, LeftMargin = 720, TopMargin = 720, RightMargin = 720, BottomMargin = 720 };
            var portrait = Process(report, customers);
            int portraitPages = Infragistics.Controls.Reports.ClientExporter.CountPages(portrait);

            // ProcessPages runs on the processor already laid out in portrait; the count it
            // returns must equal that of a new processor run directly in landscape.
            int repaginated = Infragistics.Controls.Reports.ClientExporter.ProcessPages(portrait, new Dictionary<string, string>(), landscape, true);

            var fresh = new ReportProcessor(ServiceModelBuilder.Setup(new ServiceModelConfiguration { SessionId = "fresh", ReportDefinition = report, ExternalDataSources = new[] { customers } }));
            fresh.ProcessReport(new Dictionary<string, string>(), landscape);
            Assert.Equal(Infragistics.Controls.Reports.ClientExporter.CountPages(fresh), repaginated);
            // At 15 twips per pixel, the usable height drops from 960 pixels (15840 - 1440 = 14400
            // twips) to 720 (12240 - 1440 = 10800), so the same rows need more pages.
            Assert.True(repaginated > portraitPages);
        }

        [Fact]
        public void ProcessesAReportOverAnInMemoryDataSourceIntoPages()
        {
            var processor = ProcessOrdersReport();

            int pageCount = 0;
            // The page count is read first because the range string for GetPageRange is built from
            // it.
            processor.PageCount(new AsyncReportProcessorAction<int> { Result = count => pageCount = count });
            Instance.Page first = null;
            processor.GetPage(1, new AsyncReportProcessorAction<Instance.Page> { Result = page => first = page });
            List<Instance.Page> pages = null;
            processor.GetPageRange("1-" + pageCount, new AsyncReportProcessorAction<IEnumerable<Instance.Page>> { Result = range => pages = range.ToList() });

            var texts = pages.SelectMany(p => p.Sections).SelectMany(s => s.Items).OfType<Instance.Label>().Select(l => l.Text).ToList();
            Assert.Equal(3, pageCount);
            Assert.Equal(1, first.PageNumber);
            Assert.Equal("Orders", texts.First());
            Assert.Contains("Customer 60: 60", texts);
            Assert.Contains("Order list", texts);
            Assert.Contains("Page 2 of 3", texts);
            // Single requires exactly one table on the first page, the one from the report header.
            var table = first.Sections.SelectMany(s => s.Items).OfType<Instance.Table>().Single();
            // Each record joins its fields' label texts with "|", so the header row reads
            // "Region|Amount".
            var cells = table.Records.Select(r => string.Join("|", r.Fields.Select(f => ((Instance.Label)f.Item).Text)));
            Assert.Equal(new[] { "Region|Amount", "North|10", "South|20" }, cells);
            // The total must be the very last label, so no page footer label follows it on the
            // last page.
            Assert.Equal("Total 1830", texts.Last());
        }

        // Orders grouped by customer: a header, the amounts (on lines of the height given) and a total for each customer, and
        // the report's total.
        internal static Report SalesReport(double detailHeight)
        {
            var report = new Report { Name = "Sales", DataSourceName = "Orders" };
            report.DataSources.Add(new DataSource { Name = "Orders" });
            // Customer groups the orders by Fields.Customer, and the Detail group inside it stands
            // for each single order.
            var customer = new Group { Name = "Customer" };
            customer.GroupExpressions.Add(new GroupExpression { Expression = "=Fields.Customer" });
            customer.Children.Add(new Group { Name = "Detail", IsDetail = true });
            report.Groups.Add(customer);
            var sections = new ReportSection[] { new GroupHeaderSection { GroupName = "Customer" }, new DetailSection { GroupName = "Detail" }, new GroupFooterSection { GroupName = "Customer" }, new ReportFooterSection() };
            var texts = new[] { "=Fields.Customer", "=Fields.Amount", "=\"Total \" & Sum(Fields.Amount)", "=\"All \" & Sum(Fields.Amount)" };
            // sections[i] pairs with texts[i]: the group header shows the customer, the detail the
            // amount, the group footer the customer's total and the report footer the grand total.
            for (int i = 0; i < sections.Length; i++)
            {
                var label = new Label { Width = new Measure(300, Unit.Pixels), Height = new Measure(20, Unit.Pixels) };
                label.Bindings.Add(new Binding { Target = "Text", Source = texts[i] });
                // Only the detail section takes detailHeight; this file passes 20, while the
                // remote test passes 120 and expects two pages for seven orders.
                sections[i].Height = new Measure(i == 1 ? detailHeight : 20, Unit.Pixels);
                sections[i].Children.Add(label);
                report.Sections.Add(sections[i]);
            }

            return report;
        }

        [Fact]
        public void PrintsEveryGroupWithItsHeaderAndTotal()
        {
            // Amount is the index plus one, so North gets 1 and 2 (total 3), South 3 and 4 (7),
            // West 5 and 6 (11), and all of them together 21.
            var data = new[] { "North", "North", "South", "South", "West", "West" }.Select((c, i) => new Order { Customer = c, Amount = i + 1 }).ToList();
            var processor = Process(SalesReport(20), new Orders { Data = data });

            Instance.Page page = null;
            processor.GetPage(1, new AsyncReportProcessorAction<Instance.Page> { Result = p => page = p });
            var printed = page.Sections.SelectMany(s => s.Items).OfType<Instance.Label>().Select(l => l.Text);
            // Everything fits on page 1, so the headers, amounts and totals are read in print
            // order from that page alone.
            Assert.Equal(new[] { "North", "1", "2", "Total 3", "South", "3", "4", "Total 7", "West", "5", "6", "Total 11", "All 21" }, printed);
        }
    }
}
