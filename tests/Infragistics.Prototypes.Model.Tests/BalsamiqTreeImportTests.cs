using System;
using System.IO;
using System.Linq;
using Infragistics.Models.Data.Adapters;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Services;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void ImportBalsamiqTreesThatStepBackMoreThanOneLevelOrStartIndented()
		{
			// As ImportABalsamiqMockupIntoANewScreen...: the format services bound and the mockup reader registered.
			var factory = new DependenciesFactory();
			factory.Bind<IFormatServices>().To<FormatServices>().AsSingleton();
			factory.Bind<IImageServices>().To(null);
			factory.Bind<IEnvironmentServices>().To(null);
			Formats.Balsamiq.Module.RegisterModule(factory);
			// Three trees: "f Documents / f Reports / - Q1 / f Pictures", whose last line steps back two levels to the root,
			// "  - Notes / - Todo", whose first line is indented, and "f Documents / Reviews", whose second line has no marker
			// (its 'v' is inside the word), so it stays at the root.
			Func<int, string, string> tree = (id, text) => "<control controlID=\"" + id + "\" controlTypeID=\"com.balsamiq.mockups::Tree\" x=\"20\" y=\"" + (20 + 120 * id) +
				"\" w=\"150\" h=\"100\" measuredW=\"150\" measuredH=\"100\" zOrder=\"" + id + "\"><controlProperties><text>" + text + "</text></controlProperties></control>";
			var mockup = "<mockup version=\"1.0\" skin=\"sketch\" measuredW=\"200\" measuredH=\"380\" mockupW=\"180\" mockupH=\"360\"><controls>" +
				tree(0, "f%20Documents%0A%20%20f%20Reports%0A%20%20%20%20-%20Q1%0Af%20Pictures") + tree(1, "%20%20-%20Notes%0A-%20Todo") +
				tree(2, "f%20Documents%0AReviews") + "</controls></mockup>";
			var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bmml");
			File.WriteAllText(fileName, mockup);

			var trees = factory.Get<IFormatServices>().GetMatching(mockup).First().LoadFromFile(fileName, new Dimensions(800, 600)).OfType<Tree>().ToList();

			Assert.Equal(3, trees.Count);
			Assert.Equal(new[] { "Documents", "Pictures" }, trees[0].Items.Select(i => i.Text));
			Assert.Equal("Q1", trees[0].Items[0].Children.Single().Children.Single().Text);
			Assert.Equal(new[] { "Notes", "Todo" }, trees[1].Items.Select(i => i.Text));
			Assert.Equal(2, trees[2].Items.Count);
			Assert.Empty(trees[2].Items[0].Children);
		}
	}
}
