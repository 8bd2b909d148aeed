using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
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
		public void UndoAnEditInsideAPlacedScreenPartMadeInALaterState()
		{
			// A part "Card" placed twice beside a button "Go", the second instance's label edited in place twice; a state "Paid"
			// added on Go's Click and, while it is edited, that label given a font size and its text edited in place, each
			// undone and redone, then all undone and redone; the same in the screen saved after the Paid edits and reopened.
			var editor = EditorWithAPart("Card", new DataObject[] { new Label { Text = "Total 12.40" }, new Button { Text = "Pay" } }, out var partRef, out var page, out var viewContext);
			var go = new Button { Text = "Go" };
			InTransaction(editor)(() =>
			{
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				editor.SceneView.Content.Layers[0].Add(go);
			});
			Func<SceneEditor, Label> label = e => e.SceneView.Content.GetObjects().OfType<ScreenPartInstance>().Last().Instance.GetObjects().OfType<Label>().Single();
			InTransaction(editor)(() => label(editor).Text = "Total 9.99");
			InTransaction(editor)(() => label(editor).Text = "Total 8.88");
			AddStateOn(editor, go, "Paid");
			Assert.Equal("Total 8.88", label(editor).Text);
			Action<SceneEditor, double, string> editPaid = (e, size, text) =>
			{
				var before = new object[] { label(e).FontSize, label(e).Text };
				Action<object, object> holds = (s, t) =>
				{
					// The canvas shows s and t, and so do the key frame's Sets (or, without a Set, the values from before).
					var sets = new[] { "FontSize", "Text" }.Select((p, i) => e.CurrentKeyFrame.Operations.OfType<Set>().Where(x => x.Property.Name == p).Select(x => x.GetValue()).DefaultIfEmpty(before[i]).Single());
					Assert.Equal(new[] { s, t, s, t }, new object[] { label(e).FontSize, label(e).Text }.Concat(sets));
				};
				InTransaction(e)(() => label(e).FontSize = size);
				InTransaction(e)(() => label(e).Text = text);
				holds(size, text);
				e.DataUndoManager.Undo();
				holds(size, before[1]);
				e.DataUndoManager.Undo();
				holds(before[0], before[1]);
				e.DataUndoManager.Redo();
				holds(size, before[1]);
				e.DataUndoManager.Redo();
				holds(size, text);
				while (e.DataUndoManager.CanUndo) e.DataUndoManager.Undo();
				while (e.DataUndoManager.CanRedo) e.DataUndoManager.Redo();
				holds(size, text);
			};
			editPaid(editor, 30, "Total 0.00");

			// Reopened, the same edits made again are merged into the Sets saved.
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			var document = new DataDocument(copy);
			var undo = DataTransactions.CreateUndoManager();
			var reopened = SceneEditor.WithUndoSupport(document, DocumentTransactionManager.ManageDocument(document, true), undo, new SceneGraph(document, undo, viewContext), viewContext);
			reopened.EditScene(copy.Scenes[1]);
			editPaid(reopened, 40, "Total 1.00");
		}
	}
}
