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
	}
}
