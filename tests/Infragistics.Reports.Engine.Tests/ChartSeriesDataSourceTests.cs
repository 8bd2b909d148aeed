/*
 * Checks that a chart series with no data source of its own is planned against its chart's data
 * source and not against the report's. The report reads Orders while the chart reads Regions. The
 * test builds the service model for the report, asks the control model manager for the chart's
 * planner, and expects the single child processing item to use Regions.
 */
namespace Infragistics.Reports.Engine.Tests
{
    using System.Linq;
    using Xunit;

    public class ChartSeriesDataSourceTests
    {
        [Fact]
        public void ASeriesNamingNoDataSourceReadsItsCharts()
        {
            // The report lists the orders; its chart, and so its series, draws the regions.
            var report = new Report { Name = "Sales", DataSourceName = "Orders" };
            report.DataSources.Add(new DataSource { Name = "Orders" });
            report.DataSources.Add(new DataSource { Name = "Regions" });
            report.Groups.Add(new Group { Name = "Detail", IsDetail = true });
            var chart = new Chart { DataSourceName = "Regions", Width = new Measure(300, Unit.Pixels), Height = new Measure(200, Unit.Pixels) };
            // The series sets no DataSourceName, so it has to take one from elsewhere.
            chart.ChartSeries.Add(new Series());
            var header = new ReportHeaderSection { Height = new Measure(200, Unit.Pixels) };
            header.Children.Add(chart);
            report.Sections.Add(header);
            var serviceModel = ServiceModelBuilder.Setup(new ServiceModelConfiguration { SessionId = "chart", ReportDefinition = report });

            var plan = serviceModel.GetService<IControlModelManager, ChartSeriesDataSourceTests>().GetPlanner(chart).GetProcessingPlan();

            Assert.Equal("Regions", plan.ChildDataProcessingItems.Single().ReportDataSource.Name);
        }
    }
}
