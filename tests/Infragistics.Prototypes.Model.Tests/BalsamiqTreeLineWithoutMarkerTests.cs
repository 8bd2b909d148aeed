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
		public void ImportABalsamiqTreeWhoseLineHasNoMarker()
		{
			// As ImportBalsamiqTreesThatStepBackMoreThanOneLevelOrStartIndented: "f Documents / Reviews", the second line
			// without a marker (its 'v' is inside the word), so it stays at the root.
			var factory = new DependenciesFactory();
			factory.Bind<IFormatServices>().To<FormatServices>().AsSingleton();
			factory.Bind<IImageServices>().To(null);
			factory.Bind<IEnvironmentServices>().To(null);
			Formats.Balsamiq.Module.RegisterModule(factory);
			var mockup = "<mockup version=\"1.0\" skin=\"sketch\" measuredW=\"200\" measuredH=\"140\" mockupW=\"180\" mockupH=\"120\"><controls>" +
				"<control controlID=\"0\" controlTypeID=\"com.balsamiq.mockups::Tree\" x=\"20\" y=\"20\" w=\"150\" h=\"100\" measuredW=\"150\" measuredH=\"100\" zOrder=\"0\">" +
				"<controlProperties><text>f%20Documents%0AReviews</text></controlProperties></control></controls></mockup>";
			var fileName = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bmml");
			File.WriteAllText(fileName, mockup);

			var tree = factory.Get<IFormatServices>().GetMatching(mockup).First().LoadFromFile(fileName, new Dimensions(800, 600)).OfType<Tree>().Single();

			Assert.Equal(2, tree.Items.Count);
			Assert.Empty(tree.Items[0].Children);
		}
	}
}
