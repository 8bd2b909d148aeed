/*
 * Processes a sales report whose last section is a page footer and checks, through the fragments
 * manager, that the final fragment is empty and has a safe height of zero.
 */
namespace Infragistics.Reports.Engine.Tests
{
    using System.Collections.Generic;
    using System.Linq;
    using Infragistics.Reports.Client;
    using Xunit;

    public class FragmentsManagerTests
    {
        [Fact]
        public void TheEmptyFragmentThatFinishingLeavesTakesNoSafeHeightFromThePageFooterBeforeIt()
        {
            // Without a report footer the page footer is the last section and closes its own fragment, so the one that
            // finishing closes has no sections.
            var report = ReportProcessorTests.SalesReport(20);
            report.Sections.Remove(report.Sections.OfType<ReportFooterSection>().Single());
            var pageFooter = new PageFooterSection { Height = new Measure(20, Unit.Pixels) };
            pageFooter.Children.Add(new Label { Text = "Sales", Width = new Measure(300, Unit.Pixels), Height = new Measure(20, Unit.Pixels) });
            report.Sections.Add(pageFooter);
            // Two orders, North with Amount 1 and South with Amount 2, each amount being its index
            // plus one.
            var data = new[] { "North", "South" }.Select((c, i) => new ReportProcessorTests.Order { Customer = c, Amount = i + 1 }).ToList();
            var serviceModel = ServiceModelBuilder.Setup(new ServiceModelConfiguration { SessionId = "fragments", ReportDefinition = report, ExternalDataSources = new[] { new ReportProcessorTests.Orders { Data = data } } });
            // With these margins the content area is 12240 − 1440 = 10800 wide and 15840 − 1440 =
            // 14400 high, in the settings' own units.
            new ReportProcessor(serviceModel).ProcessReport(new Dictionary<string, string>(), new PageSettingsData { Width = 12240, Height = 15840, LeftMargin = 720, TopMargin = 720, RightMargin = 720, BottomMargin = 720 });

            var fragments = serviceModel.GetService<IFragmentsManager, FragmentsManagerTests>().AllFragments.ToList();
            // AllFragments is read in its own order, so the last entry is the fragment that
            // finishing closes.
            var last = fragments.Last();

            Assert.Empty(last.Items);
            Assert.Equal(0, last.SafeHeight);
        }
    }
}
