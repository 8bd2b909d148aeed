using System;
using System.IO;
using System.Linq;
using Infragistics.Compression;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Analytics;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Services.Impl.Repository;
using Infragistics.Prototypes.Services.ScreenpartLibraries;
using Xunit;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		// As the application starts (the path gateway, the analytics tracker, here with no log) and binds its repository.
		private static LocalRepositoryServices CreateRepository(string root, DocumentTypeServices documentTypes)
		{
			Infragistics.UX.Portable.Module.Configure();
			AnalyticsTracker.ConfigureTracker(null);
			var repository = new LocalRepositoryServices(root, documentTypes, new AutoRecoverServices(new EventAggregator(), documentTypes, Path.Combine(root, "Projects")), null, false);
			repository.GetUserRoot(null, r => Assert.True(r.Succeeded));
			return repository;
		}

		// As EnvironmentServices.CreateNewProject and SaveProject: a project saved in its folder under the projects folder.
		private static Project SaveProject(LocalRepositoryServices repository, string folder, string name)
		{
			var projectFile = new File(new Folder { Name = folder }, name + Project.FileExtension);
			var project = Project.CreateProject("1.0");
			projectFile.Content = repository.Create(projectFile, RepositoryOptions.Tracked, project);
			repository.Save(projectFile, project, false, r => Assert.True(r.Succeeded));
			project.IsNew = false;
			return project;
		}

		[Fact]
		public void ImportAScreenPartLibraryPlaceItsPartOnAScreenThenUndoTheImport()
		{
			// The designer's module registers the screen part's document services, by which a project's parts are found.
			var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			var projects = Path.Combine(root, "Projects");
			var documentTypes = new DocumentTypeServices();
			documentTypes.RegisterService(new ScreenPartDocumentServices(null));
			var repository = CreateRepository(root, documentTypes);

			// "Shop" holds the screen part "Header", made from a label; its project and part are packed as the library
			// "ShopParts" as SharingServices packs a library share (the project file at the root, each part in its folder).
			var shop = SaveProject(repository, Path.Combine(projects, "Shop"), "Shop");
			var header = new File((Folder)shop.CreateScreenPartsFolder(), "Header.screenpart");
			var part = ScreenPartEditor.Create(new CreateScreenPartOptions { InitialContent = new DataObject[] { new Label { Text = "Shop" } } });
			header.Content = repository.Create(header, RepositoryOptions.Tracked, part);
			repository.Save(header, part, false, r => Assert.True(r.Succeeded));
			var library = Path.Combine(root, "Libraries", "ShopParts.library");
			Directory.CreateDirectory(Path.GetDirectoryName(library));
			var zip = new ZipFile();
			zip.Entries.Add(ZipEntry.CreateFile(shop.ProjectFile.Name, "", System.IO.File.ReadAllBytes(shop.ProjectFile.FullName)));
			zip.Entries.Add(ZipEntry.CreateFile(header.Name, Project.ScreenPartsFolderName, System.IO.File.ReadAllBytes(header.FullName)));
			using (var file = System.IO.File.Create(library)) zip.Save(file);

			// Imported into "Garden" as the libraries panel's Absorb has ScreenpartLibraryServices.Import do it (its
			// EnvironmentServices needs ImageServices, whose bitmaps Mono lacks), into the folder the new-library section suggests.
			var garden = SaveProject(repository, Path.Combine(projects, "Garden"), "Garden");
			var target = new Folder { Name = Path.Combine(garden.ScreenPartsFolderPath, "ShopParts.library") };
			var process = new ImportScreenpartLibraryProcess(repository, new ReferenceRefactorServices(repository, null, null, null), garden, File.Create(library), target,
				Path.Combine(projects, ScreenpartLibraryServices.UnpackTemporalFolderName));
			var imported = process.Import().Result;
			Assert.Equal(ImportResultStatus.Success, imported.Status);
			Assert.Equal("ShopParts.library", garden.GetLibraryFolders().Single().Name);

			// Its part placed on a screen of "Garden" in one transaction shows the label.
			var importedPart = garden.GetLibraryFolders().Single().GetFiles().Single();
			var viewContext = new RepositoryViewContext(repository);
			var page = new Page { Content = new Content { Layers = { new Layer(), new AnnotationsLayer() } }, Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
			var editor = SceneEditor.WithUndoSupport(page, () => new ViewHost(viewContext, ViewHost.DefaultErrorHandler));
			var placing = editor.DataUndoManager.BeginTransaction("Insert", editor.TransactionManager);
			editor.SceneView.Content.RootLayer.Children.Add(new ScreenPartInstance { TemplateReference = importedPart.Content });
			placing.CommitChanges();
			Assert.Equal("Shop", editor.SceneView.GetObjects().OfType<ScreenPartInstance>().Single().Instance.GetObjects().OfType<Label>().Single().Text);

			// The panel's undo takes the library out of the project and its part off the disk.
			Assert.True(imported.Undo.TryUndoImport());
			Assert.Empty(garden.GetLibraryFolders());
			Assert.False(System.IO.File.Exists(importedPart.FullName));
			Directory.Delete(root, true);
		}
	}
}
