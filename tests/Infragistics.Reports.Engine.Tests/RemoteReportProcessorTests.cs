/*
 * Compares a report processed through a report server with the same report processed by the local
 * engine. The expected pages come from a local run of the sales report. A ReportServerHost then
 * starts on a free loopback port and publishes the definition with the same data, and a remote
 * engine is driven through parameters, processing, page reads and closing. A request for an
 * unpublished definition must fail with a ReportServerException that names it.
 */
namespace Infragistics.Reports.Engine.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Net.Sockets;
    using Infragistics.Controls.Reports;
    using Infragistics.Reports.Client;
    using ReportServer;
    using Xunit;

    public class RemoteReportProcessorTests
    {
        // The page count and the texts of all pages, in order.
        private static Tuple<int, string[]> Pages(IReportProcessor processor)
        {
            int count = 0;
            processor.PageCount(new AsyncReportProcessorAction<int> { Result = pages => count = pages });
            IEnumerable<Instance.Page> range = null;
            processor.GetPageRange("1-" + count, new AsyncReportProcessorAction<IEnumerable<Instance.Page>> { Result = pages => range = pages });
            var labels = range.SelectMany(p => p.Sections).SelectMany(s => s.Items.Concat(s.Items.OfType<Instance.Table>().SelectMany(t => t.Records).SelectMany(r => r.Fields).Select(f => f.Item)));
            return Tuple.Create(count, labels.OfType<Instance.Label>().Select(l => l.Text).ToArray());
        }

        [Fact]
        public void AReportProcessedOnTheReportServerGivesTheLocalEnginesPages()
        {
            // Zip pairs each name with an amount: the three Harbour orders 20, 18 and 23 give the
            // group total 61, and all seven orders sum to 156.
            var rentals = new[] { "Harbour", "Harbour", "Harbour", "Market", "Market", "Station Sq", "Station Sq" }.Zip(new[] { 20, 18, 23, 15, 24, 30, 26 }, (s, a) => new ReportProcessorTests.Order { Customer = s, Amount = a });
            var dataSources = new[] { new ReportProcessorTests.Orders { Data = rentals.ToList() } };
            var expected = Pages(ReportProcessorTests.Process(ReportProcessorTests.SalesReport(120), dataSources));
            // Binding port 0 lets the OS pick a free port; the listener is stopped so that the
            // server can take that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            using (var server = new ReportServerHost(port))
            {
                // A definition published as its host publishes it: not processed before.
                var definitionUri = new Uri("http://localhost/Reports/Rentals.igr");
                var report = ReportProcessorTests.SalesReport(120);
                // Only the published copy gains the Count parameter, yet its pages must still
                // match the local run, which has none.
                report.Parameters.Add(new Reports.Parameter { Name = "Count", DataType = typeof(int), DefaultValue = "3" });
                server.Publish(definitionUri, report, dataSources);
                var remote = new RenderingEngineFactory().CreateRemoteEngine(new ReportSource { DefinitionUri = definitionUri }, server.ServiceUri);

                // A parameter keeps its type over the wire, which the parameters pane checks a typed value against.
                IEnumerable<Engine.Parameter> parameters = null;
                remote.GetParametersValues(new Dictionary<string, string>(), new AsyncReportProcessorAction<IEnumerable<Engine.Parameter>> { Result = p => parameters = p });
                Assert.Equal(typeof(int), parameters.Single().ParameterType);
                // The page settings match those in ReportProcessorTests.Process, so the two runs
                // paginate alike.
                remote.ProcessReport(new Dictionary<string, string>(), new PageSettingsData { Width = 12240, Height = 15840, LeftMargin = 720, TopMargin = 720, RightMargin = 720, BottomMargin = 720 });

                var actual = Pages(remote);
                // It starts as a non-null value so the null assertion shows that the callback ran
                // and gave null for a page past the end.
                object pastTheLast = string.Empty;
                remote.GetPage(actual.Item1 + 1, new AsyncReportProcessorAction<Instance.Page> { Result = page => pastTheLast = page });
                remote.CloseProcessor();
                // With 120-pixel detail lines, the seven orders take two pages.
                Assert.Equal(2, actual.Item1);
                Assert.Equal(expected.Item1, actual.Item1);
                Assert.Equal(expected.Item2, actual.Item2);
                Assert.Equal(new[] { "Harbour", "20", "18", "23", "Total 61", "Market", "15", "24", "Total 39", "Station Sq", "30", "26", "Total 56", "All 156" }, actual.Item2);
                Assert.Null(pastTheLast);

                // A report the server doesn't serve: its error comes back as a report server error.
                var unknown = new RenderingEngineFactory().CreateRemoteEngine(new ReportSource { DefinitionUri = new Uri("http://localhost/Reports/None.igr") }, server.ServiceUri);
                // Null for both arguments is enough, because the failure comes from the unknown
                // definition.
                var error = Assert.Throws<ReportServerException>(() => unknown.ProcessReport(null, null));
                Assert.Contains("None.igr", error.Message);
            }
        }
    }
}
