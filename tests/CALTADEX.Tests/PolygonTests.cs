using CALTADEX.Data;
using Xunit;

public class PolygonTests
{
    static Polygon Area(params double[] LatLon)
    {
        var Area = new Polygon();
        for (int i = 0; i < LatLon.Length; i += 2) Area.Points.Add(new GeoPoint(LatLon[i], LatLon[i + 1]));
        Area.CalcBoundingBox();
        return Area;
    }

    // A point level with a vertex where the outline crosses counts that vertex once, the last vertex too.
    [Fact]
    public void VertexOnTheTestLineIsCountedOnce()
    {
        Assert.True(Area(0, 1, 1, 2, 2, 1, 1, 0).ContainsPoint(new GeoPoint(1, 1)));
        Assert.False(Area(3, 0, 2, 5, 6, 4, 4, 4).ContainsPoint(new GeoPoint(4, 2.5)));
    }
}
