using System.IO;
using Xunit;

namespace Infragistics.Prototypes.Extensions.Tests
{
    public class FileExtensionsTests
    {
        [Fact]
        public void AFolderRelativeToItselfIsTheSeparator()
        {
            var folder = Path.Combine(Path.GetTempPath(), "Garden Planner");
            Assert.Equal(FileExtensions.Separator, folder.MakeRelativePath(folder + FileExtensions.Separator));
        }
    }
}
