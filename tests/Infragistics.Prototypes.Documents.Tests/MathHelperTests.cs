/*
 * Checks MathHelper's angle for left and down-left vectors and that DoIntersect leaves the
 * caller's vertex array unchanged.
 */
using System.Windows;
using Infragistics.Designers;
using Xunit;

namespace Infragistics.Prototypes.Documents.Tests
{
    // The designers' angle of a vector, measured clockwise from straight up in screen coordinates.
    public class MathHelperTests
    {
        [Fact]
        public void AVectorPointingLeftOrDownLeftHasAnAngleBetween180And270()
        {
            // (-1, 0) points left: 270 clockwise from up; (-1, 1) is down-left on screen, 225,
            // compared to 9 decimal places.
            Assert.Equal(270, MathHelper.CalculateAngle(-1, 0));
            Assert.Equal(225, MathHelper.CalculateAngle(-1, 1), 9);
        }

        [Fact]
        public void IntersectingVerticesWithARegionAwayFromTheOriginLeavesTheCallersPoints()
        {
            // Both points lie inside the rectangle spanning 10 to 30 on each axis, away from the
            // origin.
            var vertices = new[] { new Point(15, 15), new Point(25, 25) };

            Assert.True(MathHelper.DoIntersect(vertices, new Rect(10, 10, 20, 20)));
            Assert.Equal(new Point(15, 15), vertices[0]);
        }
    }
}
