using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void DeleteCutAndDuplicateInsideAPlacedScreenPartChangeNothing()
		{
			// A part "Cart" (a label and a button) placed twice on a screen, as in EditTheLabelInsideOnePlacedScreenPartInstance.
			var editor = EditorWithAPart("Cart", new DataObject[] { new Label { Text = "3 items" }, new Button { Text = "Checkout" } }, out var partRef, out var page, out _);
			Action<Action> inTransaction = InTransaction(editor);
			inTransaction(() =>
			{
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
			});

			var services = DesignerServices(editor, out _, out var proxy);
			var clipboard = new ViewClipboardServices(services, null, (INativeClipboardServices)proxy(typeof(INativeClipboardServices)));

			// The right part's button selected, as after entering the part and clicking it (ContainerEditTask); then Delete as
			// KeyboardInputTask runs it, Cut and Duplicate, each in its gesture's transaction: each is refused. (Paste and the
			// toolbox drop read the design surface, which doesn't load under Mono.)
			var button = editor.SceneView.Content.GetObjects().OfType<ScreenPartInstance>().Last().Instance.GetObjects().OfType<Button>().Single();
			services.SelectionServices.SelectOnly(button);
			inTransaction(services.DeleteSelectedElements);
			inTransaction(clipboard.Cut);
			inTransaction(() => Assert.Empty(clipboard.Duplicate()));
			Assert.Equal(new DataObject[] { button }, services.SelectionServices.Selection);
			Assert.All(editor.SceneView.Content.GetObjects().OfType<ScreenPartInstance>(), instance => Assert.Single(instance.Instance.GetObjects().OfType<Button>()));
			Assert.All(page.GetObjects().OfType<ScreenPartInstance>(), instance => Assert.Empty(instance.Customizations));
		}
	}
}
