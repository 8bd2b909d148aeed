using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Shell;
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

        [Fact]
        public void SavingANewScreenIntoAFolderWhoseProjectFileDoesNotOpenReportsAnError()
        {
            // A folder whose project file is not a project.
            var session = ShellSession.Start();
            var folder = Path.Combine(AppConfig.DefaultProjectsFolder, "Broken");
            Directory.CreateDirectory(folder);
            System.IO.File.WriteAllText(Path.Combine(folder, "Broken" + Project.FileExtension), "not a project");
            Assert.False(SaveNewScreenInto(session, folder, out _).Succeeded);
        }

        [Fact]
        public void ANewScreenSavedIntoAnotherProjectIsClosedAndListedInThatProject()
        {
            var session = ShellSession.Start();
            var other = session.NewSavedProject(out _);
            Assert.True(SaveNewScreenInto(session, other.ProjectFile.ParentFolder.ToString(), out var item).Succeeded);
            Assert.DoesNotContain(item, session.Environment.OpenDocuments);
            Assert.Contains(item.File, other.GetAllFiles());
        }

        /// <summary>
        /// A new project's new screen in its folder Ideas, saved with the unsaved-documents window answered with the
        /// folder given. The save waits for a project there to open, so it runs off the thread that pumps the UI's posts.
        /// </summary>
        private static AsyncResult<SaveResult> SaveNewScreenInto(ShellSession session, string folder, out OpenItem item)
        {
            AsyncResult<SaveResult> saved = null;
            lock (session.SaveInto)
            {
                var project = session.Environment.CreateNewProject();
                session.Environment.OpenAndActivate(project.ProjectFile, null);
                var file = session.NewDocument(session.Environment.CreateNewFolder(project, Path.DirectorySeparatorChar + "Ideas"), DocumentType.View);
                var screen = item = session.Environment.OpenDocuments.Single(o => o.File == file);
                session.SaveInto[project] = folder;
                try
                {
                    Task.Run(() =>
                    {
                        SynchronizationContext.SetSynchronizationContext(session);
                        session.Environment.Save(screen, r => saved = r);
                    });
                    session.Run(() => saved != null);
                }
                finally
                {
                    session.SaveInto.Remove(project);
                }
            }
            return saved;
        }
    }
}
