using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Visitors;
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
		public void EditTheLabelInsideOnePlacedScreenPartInstance()
		{
			// A part "Cart" made from a label (its default scene's Add) placed twice on a screen; the second instance's label
			// edited in place in one transaction, as EditInPlaceAdorner's "InlineTextEdit" has LabelEditor set the canvas label.
			var editor = EditorWithAPart("Cart", new DataObject[] { new Label { Text = "3 items" } }, out var partRef, out var page, out var viewContext);
			Action<Action> inTransaction = InTransaction(editor);
			inTransaction(() =>
			{
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
			});
			Func<View, string[]> shown = view => view.Content.GetObjects().OfType<ScreenPartInstance>().Select(i => i.Instance.GetObjects().OfType<Label>().Single().Text).ToArray();
			inTransaction(() => editor.SceneView.Content.GetObjects().OfType<ScreenPartInstance>().Last().Instance.GetObjects().OfType<Label>().Single().Text = "7 items");
			Assert.Equal(new[] { "3 items", "7 items" }, shown(editor.SceneView));
			Assert.Equal(new[] { 0, 1 }, page.GetObjects().OfType<ScreenPartInstance>().Select(i => i.Customizations.Count));
			editor.DataUndoManager.Undo();
			Assert.Equal(new[] { "3 items", "3 items" }, shown(editor.SceneView));
			editor.DataUndoManager.Redo();
			Assert.Equal(new[] { "3 items", "7 items" }, shown(editor.SceneView));

			// Undone, redone, saved and loaded back, then played as the Preview plays a screen.
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			ViewHost.Attach(copy, viewContext);
			SceneManager.GoTo(copy.DefaultScene.Id, copy, false, true);
			Assert.Equal(new[] { "3 items", "7 items" }, shown(copy));
		}
	}
}
