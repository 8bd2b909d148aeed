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
    using Parameter = Infragistics.Reports.Engine.Parameter;

    public class ReportServerParametersTests
    {
        [Fact]
        public void TheReportServersParametersKeepTheirTypeForThePanesCheck()
        {
            var report = ReportProcessorTests.SalesReport(20);
            report.Parameters.Add(new Infragistics.Reports.Parameter { Name = "Count", DataType = typeof(int), DefaultValue = "3" });
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            using (var server = new ReportServerHost(port))
            {
                var definitionUri = new Uri("http://localhost/Reports/Sales.igr");
                server.Publish(definitionUri, report, new[] { new ReportProcessorTests.Orders { Data = new List<ReportProcessorTests.Order>() } });
                var remote = new RenderingEngineFactory().CreateRemoteEngine(new ReportSource { DefinitionUri = definitionUri }, server.ServiceUri);
                IEnumerable<Parameter> parameters = null;
                remote.GetParametersValues(new Dictionary<string, string>(), new AsyncReportProcessorAction<IEnumerable<Parameter>> { Result = p => parameters = p });

                // The parameters pane's Submit reads the value as this type: "abc" is refused there with its message.
                var count = parameters.Single();
                Assert.Equal(typeof(int), count.ParameterType);
                Assert.Throws<FormatException>(() => Parameter.GetParameterSelectedValuesList(count.ParameterType, "abc"));
            }
        }
    }
}
