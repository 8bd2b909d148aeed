/*
 * Checks that cloning each of the three gradient brush types gives the copy a blend of its own, so
 * a stop added through the clone leaves the original's blend as it was.
 */
using Infragistics.Documents.Reports.Graphics;
using Xunit;

public class GradientBrushCloneTests
{
    // A stop added to a clone's blend stays out of the original's blend.
    [Fact]
    public void LinearGradientCloneHasItsOwnBlend()
    {
        // The test expects the original to hold two stops after the clone gains a third, so a
        // count of 2 shows the added stop stayed in the copy.
        LinearGradientBrush brush = new LinearGradientBrush(Colors.Black, Colors.Black);
        ((LinearGradientBrush)brush.Clone()).Blend.Add(Colors.Black, 0.5f);
        Assert.Equal(2, brush.Blend.Count);
    }

    [Fact]
    public void RadialGradientCloneHasItsOwnBlend()
    {
        // Built over an empty blend, so any stop seen here afterwards could only have come through
        // the clone.
        RadialGradientBrush brush = new RadialGradientBrush(new ColorBlend(), 0);
        ((RadialGradientBrush)brush.Clone()).Blend.Add(Colors.Black, 0.5f);
        Assert.Empty(brush.Blend);
    }

    [Fact]
    public void RadialGradientDirectCloneHasItsOwnBlend()
    {
        RadialGradientDirectBrush brush = new RadialGradientDirectBrush(new ColorBlend(), new Point(0, 0), 1, 1, new Point(0, 0), new Matrix());
        ((RadialGradientDirectBrush)brush.Clone()).Blend.Add(Colors.Black, 0.5f);
        Assert.Empty(brush.Blend);
    }
}
