using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Services.Tests
{
    public partial class LocalRepositoryServicesTests
    {
        static LocalRepositoryServicesTests()
        {
            // As 034's App and AppInitializer: the path gateway, then the model modules.
            Infragistics.UX.Portable.Module.Configure();
            var factory = new DependenciesFactory();
            factory.Bind<DependenciesFactory>().To(factory);
            DataConverterCatalog.Clear();
            Infragistics.Prototypes.Model.Module.RegisterModule(factory);
            Infragistics.Prototypes.Model.Views.Module.RegisterModule(factory);
        }

        // As EnvironmentServices.CreateNewProject, then a screen created in the project and both saved.
        static LocalRepositoryServices CreateSavedProject(string root, string projectFolder, out Project project, out File projectFile, out File screen)
        {
            // DocumentTypeServices and ImageServices hold WPF types, which Mono lacks; creating and saving needs neither.
            var repository = new LocalRepositoryServices(root, null,
                new AutoRecoverServices(new EventAggregator(), null, Path.Combine(root, "Projects")), null, false);
            repository.GetUserRoot(null, r => Assert.True(r.Succeeded));
            projectFile = new File(new Folder { Name = projectFolder }, "Garden Planner" + Project.FileExtension);
            project = Project.CreateProject("1.0");
            project.IsNew = true;
            projectFile.Content = repository.Create(projectFile, RepositoryOptions.Tracked, project);
            screen = new File(project, "Home.screen");
            var page = new Page();
            screen.Content = repository.Create(screen, RepositoryOptions.Tracked, page);
            repository.Save(screen, page, false, r => Assert.True(r.Succeeded));
            repository.Save(projectFile, project, false, r => Assert.True(r.Succeeded));
            return repository;
        }

        [Fact]
        public void ANewProjectsScreenIsSavedInTheProjectFolder()
        {
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var projectFolder = Path.Combine(root, "Projects", "Garden Planner");
            CreateSavedProject(root, projectFolder, out _, out _, out var screen);

            // The project file keeps no list of its documents (they are gathered from the folder when it opens).
            var content = screen.Content.FullName;
            Assert.Equal(Path.Combine(projectFolder, "Home.screen"), content);
            Assert.True(System.IO.File.Exists(content));
            Directory.Delete(root, true);
        }

        [Fact]
        public void ADeletedScreenIsRestoredThroughTheFileUndoServices()
        {
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var projectFolder = Path.Combine(root, "Projects", "Garden Planner");
            var repository = CreateSavedProject(root, projectFolder, out var project, out _, out var screen);
            var undoServices = new FileUndoServices(new EventAggregator());
            var path = Path.Combine(projectFolder, "Home.screen");

            // As EnvironmentServices.DeleteFiles: archived and taken out of the project, then recorded for undo as
            // (relative folder, name).
            repository.PrepareForArchive(project);
            repository.Archive(screen).Wait();
            project.RemoveFile(screen);
            Assert.False(System.IO.File.Exists(path));
            undoServices.UpdateDeletedFiles(project, new List<Tuple<string, string>> { Tuple.Create(screen.RelativeFolder, screen.Name) });

            // As EnvironmentServices.UndoDelete: the first recorded file comes back from the archive.
            var deleted = undoServices.GetDeletedFiles(project).Single();
            Assert.True(repository.UndoArchive(project, deleted.Item1, deleted.Item2).Result.Success);
            Assert.True(System.IO.File.Exists(path));
            Directory.Delete(root, true);
        }
    }
}
