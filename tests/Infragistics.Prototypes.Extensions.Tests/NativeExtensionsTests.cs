/*
 * Checks that, with no host page, the main window handle reads as zero.
 */
using Xunit;

namespace Infragistics.Prototypes.Extensions.Tests
{
    public class NativeExtensionsTests
    {
        [Fact]
        public void MainWindowHandleIsZeroWithoutAHostPage()
        {
            Assert.Equal(0, NativeExtensions.GetMainWindowHandle());
        }
    }
}
