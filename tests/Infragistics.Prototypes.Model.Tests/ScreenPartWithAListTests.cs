using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Services;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void PlaceAndPlayAScreenPartHoldingAListWithAnItem()
		{
			// A List with an item as ListCellManager.CreateItem makes one (a shared part whose customization adds a label to
			// the empty template), made into a part from the selection and placed on a screen in one transaction.
			var list = new List();
			var item = new SharedPart();
			item.Customizations.Add(OperationFactory.Add(item, ((IContainer)list.Template.Content).Children, new Label { Text = "Item" }, null));
			list.Items.Add(new ListItem { Content = item });
			var editor = EditorWithAPart("Cart", new DataObject[] { list }, out var partRef, out var page, out var viewContext);
			InTransaction(editor)(() => editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef }));
			Func<View, string> shown = view => view.Content.GetObjects().OfType<ScreenPartInstance>().Single().Instance.GetObjects().OfType<SharedPart>().Single().Instance.GetObjects().OfType<Label>().Single().Text;
			Assert.Equal("Item", shown(editor.SceneView));

			// Saved, loaded back and played as the Preview plays a screen.
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			ViewHost.Attach(copy, viewContext);
			SceneManager.GoTo(copy.DefaultScene.Id, copy, false, true);
			Assert.Equal("Item", shown(copy));
		}
	}
}
