namespace Infragistics.Reports.Engine.Tests
{
    using System.Linq;
    using Xunit;
    using Order = ReportProcessorTests.Order;

    public class TableHeaderAggregateTests
    {
        private sealed class Regions : ReportProcessorTests.Orders
        {
            public override string DataSourceName
            {
                get { return "Regions"; }
            }
        }

        [Fact]
        public void ATablesHeaderRowWithoutAGroupTotalsTheTablesRecords()
        {
            // The header row names no group (null, as the table's own rows may); its cell totals the table's records.
            var table = new Table { DataSourceName = "Regions", Width = new Measure(100, Unit.Pixels), Height = new Measure(40, Unit.Pixels) };
            table.ColumnsDefinition.Items.Add(new TabularColumn { ColumnNumber = 0, Width = new Measure(100, Unit.Pixels) });
            table.RowsDefinition.Items.Add(new HeaderRow { RowNumber = 0, Height = new Measure(20, Unit.Pixels), GroupName = null });
            table.RowsDefinition.Groups.Add(new Group { Name = "Region", IsDetail = true });
            table.RowsDefinition.Items.Add(new DetailRow { RowNumber = 1, Height = new Measure(20, Unit.Pixels), GroupName = "Region" });
            var total = new Label();
            total.Bindings.Add(new Binding { Target = "Text", Source = "=\"All \" & Sum(Fields.Amount)" });
            var amount = new Label();
            amount.Bindings.Add(new Binding { Target = "Text", Source = "=Fields.Amount" });
            Cell.Set(total, 0, 0);
            Cell.Set(amount, 1, 0);
            table.Cells.Add(total);
            table.Cells.Add(amount);
            var report = new Report { Name = "Regions" };
            report.DataSources.Add(new DataSource { Name = "Regions" });
            report.Groups.Add(new Group { Name = "Detail", IsDetail = true });
            var header = new ReportHeaderSection { Height = new Measure(60, Unit.Pixels) };
            header.Children.Add(table);
            report.Sections.Add(header);
            var regions = new[] { new Order { Customer = "North", Amount = 10 }, new Order { Customer = "South", Amount = 20 } };

            var processor = ReportProcessorTests.Process(report, new Regions { Data = regions });

            Instance.Page page = null;
            processor.GetPage(1, new AsyncReportProcessorAction<Instance.Page> { Result = p => page = p });
            var records = page.Sections.SelectMany(s => s.Items).OfType<Instance.Table>().Single().Records;
            Assert.Equal(new[] { "All 30", "10", "20" }, records.Select(r => ((Instance.Label)r.Fields.Single().Item).Text));
        }
    }
}
