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
            Assert.Equal(270, MathHelper.CalculateAngle(-1, 0));
            Assert.Equal(225, MathHelper.CalculateAngle(-1, 1), 9);
        }
    }
}
