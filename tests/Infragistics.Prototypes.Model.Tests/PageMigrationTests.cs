using System.Linq;
using System.Xml.Linq;
using Infragistics.Prototypes.Model.Views.Migration;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void AVersion16GridWithItsColumnLinesHiddenKeepsThemHidden()
		{
			// A table of a version 16 screen whose column lines the user hid: only its vertical attribute was stored.
			var ns = (XNamespace)"http://prototypes.infragistics.com/";
			var document = new XDocument(new XElement(ns + "Page", new XElement(ns + "Grid", new XAttribute("VerticalGridLinesVisible", "False"))));

			var grid = new Page16To17().Migrate(document, null).Descendants(ns + "Grid").Single();

			// The hidden setting stays, and the row lines that version 16 did not show are hidden too.
			Assert.Equal("False", (string)grid.Attribute("VerticalGridLinesVisible"));
			Assert.Equal("False", (string)grid.Attribute("HorizontalGridLinesVisible"));
		}

		[Fact]
		public void AVersion13ClickSetHoldingACommandListKeepsEveryCommand()
		{
			// A version 13 screen with a button whose Click, set in a state, runs a list of two commands.
			var ns = (XNamespace)"http://prototypes.infragistics.com/";
			var document = new XDocument(new XElement(ns + "Page",
				new XElement(ns + "Button", new XAttribute("Id", "button1")),
				new XElement(ns + "Page.Scenes", new XElement(ns + "Scene", new XElement(ns + "KeyFrame",
					new XElement(ns + "Set", new XAttribute("Target", "button1"), new XAttribute("Property", "Click"),
						new XElement(ns + "Set.Value", new XElement(ns + "CommandList",
							new XElement(ns + "CommandNextScene", new XAttribute("Scene", "Two")),
							new XElement(ns + "CommandNextScene", new XAttribute("Scene", "Three"))))))))));

			var migrated = new Page13To14().Migrate(document, null);

			// Each command becomes an Add of its own on the button's Click, in the list's order.
			var adds = migrated.Descendants(ns + "Add").ToArray();
			Assert.Equal(new[] { "Button.Click", "Button.Click" }, adds.Select(a => (string)a.Attribute("Property")));
			Assert.Equal(new[] { "Two", "Three" }, adds.Select(a => (string)a.Element(ns + "Add.Item").Elements().Single().Attribute("Scene")));
			Assert.Empty(migrated.Descendants(ns + "Set"));
		}

		[Fact]
		public void AVersion8PageWithTwoNestedContainersPointsItsStatesAtBothLiftedContainers()
		{
			// A version 8 screen with two layers, each holding a container nested in another one, and a state that
			// changes the outer container of the second layer.
			var ns = (XNamespace)"http://prototypes.infragistics.com/";
			var document = new XDocument(new XElement(ns + "Page",
				new XElement(ns + "Layer", new XElement(ns + "Container", new XAttribute("Id", "outer1"),
					new XElement(ns + "Container", new XAttribute("Id", "inner1"), new XElement(ns + "Label")))),
				new XElement(ns + "Layer", new XElement(ns + "Container", new XAttribute("Id", "outer2"),
					new XElement(ns + "Container", new XAttribute("Id", "inner2"), new XElement(ns + "Label")))),
				new XElement(ns + "KeyFrame", new XElement(ns + "Set", new XAttribute("Target", "outer2")))));

			var migrated = new Page8To9().Migrate(document, null);

			// Each inner container replaces its outer one, and the state now changes the second inner container.
			Assert.Equal(new[] { "inner1", "inner2" }, migrated.Descendants(ns + "Container").Select(c => (string)c.Attribute("Id")));
			Assert.Equal("inner2", (string)migrated.Descendants(ns + "Set").Single().Attribute("Target"));
		}

		[Fact]
		public void AVersion20NoteMovedInAStateStaysInTheAnnotationsLayer()
		{
			// A version 20 screen with a note added to its first layer, and a state that moves the note into that layer.
			var ns = (XNamespace)"http://prototypes.infragistics.com/";
			var document = new XDocument(new XElement(ns + "Page",
				new XElement(ns + "Content", new XElement(ns + "Layer", new XAttribute("Id", "layer1"))),
				new XElement(ns + "KeyFrame",
					new XElement(ns + "Add", new XAttribute("Target", "layer1"), new XElement(ns + "Note", new XAttribute("Id", "note1"))),
					new XElement(ns + "Move", new XAttribute("Target", "note1"), new XAttribute("At", "layer1")))));

			var migrated = new Page20To21().Migrate(document, null);

			// The note goes to the new annotations layer, and the state's move no longer takes it out of there.
			Assert.Equal((string)migrated.Descendants(ns + "AnnotationsLayer").Single().Attribute("Id"), (string)migrated.Descendants(ns + "Add").Single().Attribute("Target"));
			Assert.Null(migrated.Descendants(ns + "Move").Single().Attribute("At"));
		}

		[Fact]
		public void AVersion22RefreshIconAndAStateSettingItBothShowTheRenamedRefreshIcon()
		{
			// A version 22 screen with the refresh icon, and a state that sets an icon to it, both by the stored catalog id.
			var ns = (XNamespace)"http://prototypes.infragistics.com/";
			var document = new XDocument(new XElement(ns + "Page",
				new XElement(ns + "Icon", new XAttribute("CatalogId", "refresh")),
				new XElement(ns + "KeyFrame", new XElement(ns + "Set", new XAttribute("Property", "Icon.CatalogId"), new XAttribute("Value", "refresh")))));

			var migrated = new Page22To23().Migrate(document, null);

			Assert.Equal("Refresh2", (string)migrated.Descendants(ns + "Icon").Single().Attribute("CatalogId"));
			Assert.Equal("Refresh2", (string)migrated.Descendants(ns + "Set").Single().Attribute("Value"));
		}
	}
}
