using System.IO;
using System.Linq;
using Infragistics.Compression;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Ide;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Player;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void PlayASharedScreenThatPlacesAScreenPart()
		{
			// The screen "Home" places the part "Cart" (its default scene's Add, as the designer saves it); both are packed as
			// SharingServices packs a share (the project file at the root, each document in its folder, the parts it uses too).
			var part = ScreenPartEditor.Create(new CreateScreenPartOptions { InitialContent = new DataObject[] { new Label { Text = "3 items" } } });
			var page = NewPage();
			page.Scenes[0].KeyFrames[0].Operations.Add(OperationFactory.Add(page, page.Content.Layers[0].Children, new ScreenPartInstance { TemplateReference = new DocRef("/Screen Parts/Cart.screenpart") }, null));
			var zip = new ZipFile();
			zip.Entries.Add(ZipEntry.CreateFile("Demo.proj", "", DataXmlWriter.SaveToString(new Project { StartScreens = { new DocRef("/Home.screen") } }, new DataXmlWriterSettings())));
			zip.Entries.Add(ZipEntry.CreateFile("Home.screen", "", DataXmlWriter.SaveToString(page, new DataXmlWriterSettings())));
			zip.Entries.Add(ZipEntry.CreateFile("Cart.screenpart", "Screen Parts", DataXmlWriter.SaveToString(part, new DataXmlWriterSettings())));
			var archive = new MemoryStream();
			zip.Save(archive);
			archive.Position = 0;

			// Opened by the Player's loader into its memory repository, then its home screen loaded and played as MainPage's
			// preview plays it (its host loads the part from the repository).
			var repository = new MemoryRepositoryServices(null);
			// The Player's environment as its loader uses it: the workspace that takes the user root, and the project's opening.
			var workspace = new Workspace();
			var environment = new ServiceCalls<IEnvironmentServices>(call =>
			{
				Assert.Contains(call.MethodName, new[] { "get_Workspace", "OpenAndActivate" });
				return call.MethodName == "get_Workspace" ? workspace : null;
			}).Services;
			DocRef home;
			new PlayerProjectLoader(environment, repository).OpenProject(archive, "", out home);
			Page played = null;
			repository.Load(home, RepositoryOptions.Detached, result => played = (Page)result.Data.DataObject);
			ViewHost.Attach(played, new RepositoryViewContext(repository));
			SceneManager.GoTo(played.DefaultScene.Id, played, false, true);
			Assert.Equal("3 items", played.Content.GetObjects().OfType<ScreenPartInstance>().Single().Instance.GetObjects().OfType<Label>().Single().Text);
		}

		[Fact]
		public void PlayASharedScreenBesideItsThumbnail()
		{
			// The archive holds the screen's thumbnail (a PNG's first bytes) in the screen's folder beside the screen.
			var zip = new ZipFile();
			zip.Entries.Add(ZipEntry.CreateFile("Demo.proj", "", DataXmlWriter.SaveToString(new Project { StartScreens = { new DocRef("/Screens/Home.screen") } }, new DataXmlWriterSettings())));
			zip.Entries.Add(ZipEntry.CreateFile("Home.screen", "Screens", DataXmlWriter.SaveToString(NewPage(), new DataXmlWriterSettings())));
			zip.Entries.Add(ZipEntry.CreateFile("thumb.png", "Screens", new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 0x0D }));
			var archive = new MemoryStream();
			zip.Save(archive);
			archive.Position = 0;

			var repository = new MemoryRepositoryServices(null);
			var workspace = new Workspace();
			var environment = new ServiceCalls<IEnvironmentServices>(call => call.MethodName == "get_Workspace" ? workspace : null).Services;
			DocRef home;
			new PlayerProjectLoader(environment, repository).OpenProject(archive, "", out home);
			Page played = null;
			repository.Load(home, RepositoryOptions.Detached, result => played = (Page)result.Data.DataObject);
			Assert.NotNull(played);
		}
	}
}
