using Xunit;

namespace Infragistics.Prototypes.Extensions.Tests
{
    public class LogPathTests
    {
        [Fact]
        public void LogTextKeepsOnlyFileNamesExceptAllowedPaths()
        {
            var text = @"Saved C:\Users\me\secret\plan.txt, /home/me/notes/a.md and C:\p\Assets\a.png from http://host/a/b";

            var stripped = text.RemovePaths(new[] { ".screen", "Assets" });

            Assert.Equal(@"Saved plan.txt, a.md and C:\p\Assets\a.png from http://host/a/b", stripped);
        }
    }
}
