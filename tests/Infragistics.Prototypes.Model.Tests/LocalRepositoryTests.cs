/*
 * Writes a project with a screen part, a screen that references the part, and a flow into a fresh
 * temporary folder through a local repository. It then closes everything and reads it back from
 * disk. The project and its documents are each created and saved with a success-asserting
 * callback. The project is saved last, after its documents have been created in it. Closing the
 * documents and then the project comes before the tracked reloads. The folder is deleted once the
 * checks pass.
 */
using System;
using System.IO;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Extensions.Events;
using Infragistics.Prototypes.Model.Files;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;
using File = Infragistics.Prototypes.Model.Files.File;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void SaveAProjectCloseItAndOpenItsDocumentsFromDisk()
		{
			// As 034's App (the path gateway, the analytics tracker, which stays disabled, the document types as the designers'
			// modules register them, by which an opened project's documents are found on disk) and
			// EnvironmentServices.CreateNewProject: a local repository and a project in which a screen part, a screen holding
			// several controls and an instance of the part, and a flow are each created and saved.
			Infragistics.UX.Portable.Module.Configure();
			Infragistics.Prototypes.Services.Analytics.AnalyticsTracker.ConfigureTracker(null);
			// The "N" format gives a GUID without hyphens, so each run has its own folder name.
			var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			var documentTypes = new DocumentTypeServices();
			// All three document types are registered on the same documentTypes instance that the
			// repository and auto-recover receive.
			documentTypes.RegisterService(new Documents.Views.ViewDocumentServices(null, null, null, null, null));
			documentTypes.RegisterService(new Documents.Views.ScreenPartDocumentServices(null));
			documentTypes.RegisterService(new Documents.Flows.FlowDocumentServices(null, null));
			// Auto-recover is pointed at the Projects folder under the same temporary root.
			var repository = new LocalRepositoryServices(root, documentTypes, new AutoRecoverServices(new EventAggregator(), documentTypes, Path.Combine(root, "Projects")), null, false);
			repository.GetUserRoot(null, r => Assert.True(r.Succeeded));
			// The project file lives in a folder named after the project under root/Projects, with
			// Project.FileExtension appended.
			var projectFile = new File(new Folder { Name = Path.Combine(root, "Projects", "Garden Planner") }, "Garden Planner" + Project.FileExtension);
			var project = Project.CreateProject("1.0");
			project.IsNew = true;
			// Create returns a DocRef, which is kept as the file's Content and later passed to
			// Close.
			projectFile.Content = repository.Create(projectFile, RepositoryOptions.Tracked, project);
			// save adds a file to the project, creates it tracked and saves it. It returns the
			// DocRef so that other documents, such as the screen, can refer to it.
			Func<string, DataObject, DocRef> save = (name, content) =>
			{
				var file = new File(project, name);
				file.Content = repository.Create(file, RepositoryOptions.Tracked, content);
				repository.Save(file, content, false, r => Assert.True(r.Succeeded));
				return file.Content;
			};
			var partRef = save("Header.screenpart", ScreenPartEditor.Create(new CreateScreenPartOptions { InitialContent = new DataObject[] { new Label { Text = "Header" } } }));
			// The part instance points at the saved part's DocRef, and the page has one scene with
			// one key frame.
			var page = new Page { Content = new Content { Layers = { new Layer { Children = { new Button { Text = "Plant" }, new TextBox { Text = "Tomato" }, new Slider { Value = 40 }, new ScreenPartInstance { TemplateReference = partRef } } }, new AnnotationsLayer() } }, Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
			save("Home.screen", page);
			var flow = new Flow { Items = { new Step { Title = "Home", ContentView = new DocRef("Home.screen") }, new Step { Title = "Plant" } } };
			((Step)flow.Items[0]).ConnectTo((Step)flow.Items[1]);
			save("Journey.story", flow);
			// The project is saved after all three documents, so it is written with them.
			repository.Save(projectFile, project, false, r => Assert.True(r.Succeeded));

			// Closed as EnvironmentServices.CloseProject closes it, then opened again as OpenProject opens a project, each of
			// its documents as the designer opens one (a tracked load).
			foreach (var file in project.Files)
				repository.Close(file.Content);
			// The documents are closed first, then the project itself.
			repository.Close(projectFile.Content);
			// open reads opened and content right after each Load, so it depends on the callbacks
			// having run by the time Load returns; otherwise it would use null.
			Func<string, DataObject[]> open = projectPath =>
			{
				Project opened = null;
				repository.Load(new File(new Folder { Name = Path.GetDirectoryName(projectPath) }, Path.GetFileName(projectPath)), RepositoryOptions.Tracked, r => opened = (Project)r.Data.DataObject);
				return opened.Files.Select(file =>
				{
					DataObject content = null;
					repository.Load(file, RepositoryOptions.Tracked, r => content = r.Data.DataObject);
					return content;
				}).ToArray();
			};
			var documents = open(projectFile.FullName);
			Assert.Equal("Header", documents.OfType<ScreenPart>().Single().GetObjects().OfType<Label>().Single().Text);
			var home = documents.OfType<Page>().Single();
			// The page's Id is kept through the save and reload.
			Assert.Equal(page.Id, home.Id);
			var controls = home.Content.Layers[0].Children;
			Assert.Equal(new[] { "Plant", "Tomato" }, new[] { ((Button)controls[0]).Text, ((TextBox)controls[1]).Text });
			Assert.Equal(40, ((Slider)controls[2]).Value);
			// The references are separate objects after loading, so they are compared by FullName.
			Assert.Equal(partRef.FullName, ((ScreenPartInstance)controls[3]).TemplateReference.FullName);
			var steps = documents.OfType<Flow>().Single().Items.OfType<Step>().ToArray();
			Assert.Equal("Home.screen", steps[0].ContentView.FileName);
			Assert.True(steps[0].IsConnectedTo(steps[1]));

			// The whole temporary tree is removed recursively; an earlier failed assertion leaves
			// it on disk.
			Directory.Delete(root, true);
		}
	}
}
