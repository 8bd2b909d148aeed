using System.IO;
using System.Text;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Report.Flow;
using Xunit;

public class FlowKeepSolidPageBreakTests
{
    // A keep-solid flow (rows, no columns) ending with a page break, below other content: its reset
    // loop must stop at the last element instead of reading past it.
    [Fact]
    public void PublishesKeepSolidFlowEndingWithPageBreak()
    {
        Report report = new Report();
        Infragistics.Documents.Reports.Report.Section.ISection section = report.AddSection();
        section.AddText().AddContent("Before the flow");
        IFlow flow = section.AddFlow();
        flow.KeepSolid = true;
        flow.AddText().AddContent("In the flow");
        flow.AddPageBreak();
        section.AddText().AddContent("After the flow");

        MemoryStream stream = new MemoryStream();
        report.Publish(stream, FileFormat.PDF);
        Assert.Contains("%%EOF", Encoding.ASCII.GetString(stream.ToArray()));
    }
}
