using System.Linq;
using System.Xml.Linq;
using Infragistics.Prototypes.Model.Views.Migration;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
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
	}
}
