/*
 * Tests reading Balsamiq mockup XML through the format services. RegisterFormats builds a
 * dependency factory and registers the model, view and Balsamiq modules, then returns the format
 * services. The first test checks which input the Balsamiq reader matches and how control text is
 * cleaned. The second test loads a tab bar whose selected index is past its tabs.
 */
using System.Linq;
using Infragistics.Models.Data.Adapters;
using Infragistics.Models.Data.Bindings;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Services;
using Xunit;

namespace Infragistics.Prototypes.Formats.Balsamiq.Tests
{
	public class BalsamiqTests
	{
		/// <summary>
		/// Each control's text is url-escaped and wrapped in markup: "*Sign%20in*" and "_Name_".
		/// </summary>
		private const string Mockup =
			"<mockup version=\"1.0\" skin=\"sketch\" measuredW=\"230\" measuredH=\"77\" mockupW=\"210\" mockupH=\"47\"><controls>" +
			"<control controlID=\"0\" controlTypeID=\"com.balsamiq.mockups::Button\" x=\"20\" y=\"50\" w=\"80\" h=\"27\" measuredW=\"80\" measuredH=\"27\" zOrder=\"0\"><controlProperties><text>*Sign%20in*</text></controlProperties></control>" +
			"<control controlID=\"1\" controlTypeID=\"com.balsamiq.mockups::TextInput\" x=\"120\" y=\"50\" w=\"110\" h=\"27\" measuredW=\"110\" measuredH=\"27\" zOrder=\"1\"><controlProperties><text>_Name_</text></controlProperties></control>" +
			"</controls></mockup>";

		// As 034's AppInitializer: the format services bound, the modules registered. A mockup without images
		// needs neither the image nor the environment services.
		private static IFormatServices RegisterFormats()
		{
			var factory = new DependenciesFactory();
			// The factory is bound to itself, so anything resolving DependenciesFactory gets this
			// same instance.
			factory.Bind<DependenciesFactory>().To(factory);
			// Both tests call this method, so each call clears the converter catalog before the
			// modules register again.
			DataConverterCatalog.Clear();
			// A singleton, so the instance returned below is the one the modules registered with.
			factory.Bind<IFormatServices>().To<FormatServices>().AsSingleton();
			factory.Bind<IImageServices>().To(null);
			factory.Bind<IEnvironmentServices>().To(null);
			Model.Module.RegisterModule(factory);
			Model.Views.Module.RegisterModule(factory);
			// The unqualified Module here is this namespace's Balsamiq module.
			Module.RegisterModule(factory);
			return factory.Get<IFormatServices>();
		}

		[Fact]
		public void ImportABalsamiqMockup()
		{
			var formats = RegisterFormats();
			// Leading whitespace before the mockup still gives exactly one match.
			Assert.IsType<BalsamiqReader>(formats.GetMatching("  " + Mockup).Single());
			// XML that is not a mockup matches no reader.
			Assert.Empty(formats.GetMatching("<Screen />"));

			// The control text as the reader reads it (url-decoded, the mockup markup removed).
			var texts = System.Xml.Linq.XDocument.Parse(Mockup).Descendants("text").Select(t => new MarkupRemover().RemoveAll(t.Value.UrlDecode()));
			// "*Sign%20in*" decodes to "*Sign in*" and loses its asterisks; "_Name_" loses its
			// underscores.
			Assert.Equal(new[] { "Sign in", "Name" }, texts);
		}

		[Fact]
		public void ATabBarWhoseSelectedIndexIsPastItsTabsIsStillImported()
		{
			// Two tabs, the third one selected: the tab bar still comes in, with both its tabs.
			const string mockup =
				"<mockup version=\"1.0\" skin=\"sketch\" measuredW=\"200\" measuredH=\"30\" mockupW=\"200\" mockupH=\"30\"><controls>" +
				"<control controlID=\"0\" controlTypeID=\"com.balsamiq.mockups::TabBar\" x=\"0\" y=\"0\" w=\"200\" h=\"30\" measuredW=\"200\" measuredH=\"30\" zOrder=\"0\"><controlProperties><text>One%2C%20Two</text><selectedIndex>2</selectedIndex></controlProperties></control>" +
				"</controls></mockup>";
			var reader = RegisterFormats().GetMatching(mockup).Single();
			var tabs = reader.LoadFromString(mockup, new Dimensions(800, 600)).OfType<Model.Views.Controls.Tabs>().Single();

			// "One%2C%20Two" decodes to "One, Two" and gives two headers, even though
			// selectedIndex 2 is past the last tab's index of 1.
			Assert.Equal(new[] { "One", "Two" }, tabs.Items.Select(i => i.Header));
		}
	}
}
