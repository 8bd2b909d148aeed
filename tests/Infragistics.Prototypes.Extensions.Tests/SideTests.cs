/*
 * Checks Side as a flags value: Top with Left excludes Right, and All holds both Right and Bottom.
 */
using Xunit;

namespace Infragistics.Prototypes.Extensions.Tests
{
    public class SideTests
    {
        [Fact]
        public void TopPlusLeftDoesNotHoldRightAndAllHoldsEverySide()
        {
            Side topLeft = Side.Top | Side.Left;

            Assert.False(topLeft.HasFlag(Side.Right));
            Assert.True(Side.All.HasFlag(Side.Right | Side.Bottom));
        }
    }
}
