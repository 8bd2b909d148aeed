using System.Linq;
using Xunit;

namespace Infragistics.Prototypes.Services.Tests
{
    public class SaveAllTests
    {
        [Fact]
        public void ANewProjectsScreensScreenPartAndFlowAreSavedWithSaveAllAndOpenAgain()
        {
            var session = ShellSession.Start();
            var project = session.NewSavedProject(out var saved);

            // Save All answered with Save in the unsaved-documents window: Saved, once, and every document on disk.
            Assert.Equal(SaveResult.Saved, Assert.Single(saved).Data);
            var names = project.GetAllFiles().Select(f => f.FullName).OrderBy(n => n).ToList();
            Assert.Equal(5, names.Count);
            Assert.All(names, name => Assert.True(System.IO.File.Exists(name), name));
            Assert.Equal(names, session.Reopen(project).GetAllFiles().Select(f => f.FullName).Distinct().OrderBy(n => n));

            // A navigation row's and a flow screen's thumbnails, as NavigateViewModel and ScreenViewModel ask for them.
            Assert.Equal(ThumbnailRenderOptions.MediumWidth, new ViewThumbnailRenderOptions("s", null, ThumbnailSize.Large).Width);
            Assert.Equal(ThumbnailRenderOptions.MediumWidth, new ViewThumbnailRenderOptions("s", null, ThumbnailSize.Normal, ImageFormat.Png).Width);
        }
    }
}
