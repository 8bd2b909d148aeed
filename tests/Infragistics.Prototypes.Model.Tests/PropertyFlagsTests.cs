using System.Linq;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Flows;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void OpenAStoryboardDetachedAsTheExportDoes()
		{
			// A storyboard of two connected steps in the repository, opened as the export and the thumbnails open a
			// document (a detached load, which is a clone): each step holds its one connector.
			var flow = new Flow { Items = { new Step { Title = "Home" }, new Step { Title = "Plant" } } };
			((Step)flow.Items[0]).ConnectTo((Step)flow.Items[1]);
			var repository = new MemoryRepositoryServices(null);
			var reference = repository.Create(new Files.File { Name = "Journey.story", Content = new DocRef("/work/Demo/Journey.story") }, RepositoryOptions.Detached, flow);
			Flow opened = null;
			repository.Load(reference, RepositoryOptions.Detached, result => opened = (Flow)result.Data.DataObject);
			var steps = opened.Items.OfType<Step>().ToArray();
			Assert.Equal(new[] { 1, 1 }, steps.Select(s => s.Connectors.Count));
			Assert.Same(steps[1], steps[0].GetAllNextSteps().Single());
		}

		[Fact]
		public void SaveAScreenWhosePartInstanceCustomizesAPartStateAndOpenItAgain()
		{
			// A screen of an older version whose part instance customizes one of the part's states (the shared part's
			// scene customizations, which Page8To9 carries over), saved by the designer and opened again.
			var instance = new ScreenPartInstance { SceneCustomizations = { new SceneCustomization { Customizes = "Pressed" } } };
			var page = new Page { Content = new Content { Layers = { new Layer { Children = { instance } }, new AnnotationsLayer() } } };
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			var reopened = copy.Content.GetObjects().OfType<ScreenPartInstance>().Single();
			Assert.Same(reopened, reopened.SceneCustomizations.Single(c => c.Customizes == "Pressed").ParentControl);
		}
	}
}
