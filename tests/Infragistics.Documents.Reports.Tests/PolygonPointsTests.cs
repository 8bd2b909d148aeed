/*
 * Saves a report whose header holds a polygon, loads it into a new report, saves again, and looks
 * for the point list in the second XML.
 */
using System.IO;
using System.Text;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report;
using Xunit;

public class PolygonPointsTests
{
    // A polygon with negative coordinates keeps their signs through the report XML.
    [Fact]
    public void NegativeCoordinatesSurviveLoad()
    {
        Report report = new Report();
        Infragistics.Documents.Reports.Report.Shapes.IPolygon polygon = report.AddSection().AddHeader().AddPolygon();
        // The assert expects each point as "x, y" with single spaces between points; -3.5 checks a
        // fractional negative value.
        polygon.Points = new[] { new Point(-5, 10), new Point(20, -3.5f), new Point(0, 0) };
        polygon.Pen = Pens.Black;
        polygon.Brush = Brushes.Black;
        MemoryStream saved = new MemoryStream();
        report.Save(saved);

        Report loaded = new Report();
        loaded.Load(new MemoryStream(saved.ToArray()));
        MemoryStream again = new MemoryStream();
        loaded.Save(again);

        Assert.Contains("Points=\"-5, 10 20, -3.5 0, 0\"", Encoding.UTF8.GetString(again.ToArray()));
    }
}
