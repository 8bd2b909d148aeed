using System.Linq;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Services;
using Xunit;

namespace Infragistics.Prototypes.Formats.Balsamiq.Tests
{
	public class TabBarConverterTests
	{
		[Fact]
		public void ATabBarWhoseSelectedIndexIsPastItsTabsIsStillImported()
		{
			var factory = new DependenciesFactory();
			factory.Bind<DependenciesFactory>().To(factory);
			DataConverterCatalog.Clear();
			factory.Bind<IFormatServices>().To<FormatServices>().AsSingleton();
			factory.Bind<IImageServices>().To(null);
			factory.Bind<IEnvironmentServices>().To(null);
			Model.Module.RegisterModule(factory);
			Model.Views.Module.RegisterModule(factory);
			Module.RegisterModule(factory);

			// Two tabs, the third one selected: the tab bar still comes in, with both its tabs.
			const string mockup =
				"<mockup version=\"1.0\" skin=\"sketch\" measuredW=\"200\" measuredH=\"30\" mockupW=\"200\" mockupH=\"30\"><controls>" +
				"<control controlID=\"0\" controlTypeID=\"com.balsamiq.mockups::TabBar\" x=\"0\" y=\"0\" w=\"200\" h=\"30\" measuredW=\"200\" measuredH=\"30\" zOrder=\"0\"><controlProperties><text>One%2C%20Two</text><selectedIndex>2</selectedIndex></controlProperties></control>" +
				"</controls></mockup>";
			var reader = factory.Get<IFormatServices>().GetMatching(mockup).Single();
			var tabs = reader.LoadFromString(mockup, new Dimensions(800, 600)).OfType<Model.Views.Controls.Tabs>().Single();

			Assert.Equal(new[] { "One", "Two" }, tabs.Items.Select(i => i.Header));
		}
	}
}
