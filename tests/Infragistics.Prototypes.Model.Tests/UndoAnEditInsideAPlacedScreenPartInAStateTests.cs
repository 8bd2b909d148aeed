using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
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
			// undone and redone, then all undone and redone, then both set back to the first state's values (the Sets dropped),
			// undone and redone; back in the first state the label's text and font size edited, the part reset (as
			// ResetScreenPartInstanceAction does), Paid entered and left, then all undone and redone, the canvas showing at each
			// step what the Player shows in that state; the same in the screen saved after the Paid edits and reopened.
			var editor = EditorWithAPart("Card", new DataObject[] { new Label { Text = "Total 12.40" }, new Button { Text = "Pay" } }, out var partRef, out var page, out var viewContext);
			var go = new Button { Text = "Go" };
			InTransaction(editor)(() =>
			{
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef });
				editor.SceneView.Content.Layers[0].Add(go);
			});
			Func<SceneEditor, ScreenPartInstance> part = e => e.SceneView.Content.GetObjects().OfType<ScreenPartInstance>().Last();
			Func<SceneEditor, Label> label = e => part(e).Instance.GetObjects().OfType<Label>().Single();
			Func<IEnumerable<DataObject>, object[]> shown = objects => objects.OfType<ScreenPartInstance>().SelectMany(i => i.Instance.GetObjects().OfType<Label>()).SelectMany(l => new object[] { l.Text, l.FontSize }).ToArray();
			Action<SceneEditor, Page> played = (e, p) =>
			{
				var preview = p.Clone(true);
				ViewHost.Attach(preview, viewContext);
				SceneManager.GoTo(preview.Scenes[p.Scenes.IndexOf(e.CurrentScene)].Id, preview, false, true);
				Assert.Equal(shown(preview.Content.GetObjects()), shown(e.SceneView.Content.GetObjects()));
			};
			InTransaction(editor)(() => label(editor).Text = "Total 9.99");
			InTransaction(editor)(() => label(editor).Text = "Total 8.88");
			AddStateOn(editor, go, "Paid");
			Assert.Equal("Total 8.88", label(editor).Text);
			Action<SceneEditor, Page, double, string> editPaid = (e, p, size, text) =>
			{
				var before = new object[] { label(e).FontSize, label(e).Text };
				Action<object, object> holds = (s, t) =>
				{
					// The canvas shows s and t, and so do the key frame's Sets (or, without a Set, the values from before).
					var sets = new[] { "FontSize", "Text" }.Select((p, i) => e.CurrentKeyFrame.Operations.OfType<Set>().Where(x => x.Property.Name == p).Select(x => x.GetValue()).DefaultIfEmpty(before[i]).Single());
					Assert.Equal(new[] { s, t, s, t }, new object[] { label(e).FontSize, label(e).Text }.Concat(sets));
					played(e, p);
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
				InTransaction(e)(() => label(e).Text = (string)before[1]);
				InTransaction(e)(() => label(e).FontSize = (double)before[0]);
				holds(before[0], before[1]);
				e.DataUndoManager.Undo();
				holds(size, before[1]);
				e.DataUndoManager.Undo();
				holds(size, text);
				e.DataUndoManager.Redo();
				e.DataUndoManager.Redo();
				holds(before[0], before[1]);
			};
			Action<SceneEditor, Page> resetAndUndo = (e, p) =>
			{
				e.EditScene(p.Scenes[0]);
				InTransaction(e)(() => label(e).Text = "Total 5.55");
				InTransaction(e)(() => label(e).FontSize = 20);
				InTransaction(e)(() =>
				{
					e.ResetTemplate(part(e));
					var bounds = BoundsHelper.GetBounds(part(e));
					BoundsHelper.SetBounds(part(e), Bounds.CreateAutoSize(bounds.Left, bounds.Top, 0, 0));
				});
				e.EditScene(p.Scenes[1]);
				e.EditScene(p.Scenes[0]);
				played(e, p);
				while (e.DataUndoManager.CanUndo) { e.DataUndoManager.Undo(); played(e, p); }
				while (e.DataUndoManager.CanRedo) { e.DataUndoManager.Redo(); played(e, p); }
			};
			editPaid(editor, page, 30, "Total 0.00");

			// Saved after the Paid edits, before the Reset; reopened, the same edits made again are merged into the Sets saved.
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			resetAndUndo(editor, page);
			var document = new DataDocument(copy);
			var undo = DataTransactions.CreateUndoManager();
			var reopened = SceneEditor.WithUndoSupport(document, DocumentTransactionManager.ManageDocument(document, true), undo, new SceneGraph(document, undo, viewContext), viewContext);
			reopened.EditScene(copy.Scenes[1]);
			editPaid(reopened, copy, 40, "Total 1.00");
			resetAndUndo(reopened, copy);
		}
	}
}
