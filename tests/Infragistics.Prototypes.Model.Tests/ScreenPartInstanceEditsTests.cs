using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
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
		public void CopyPasteCutAndDuplicateAPlacedScreenPartThenUndo()
		{
			// A part placed on a screen in one transaction, as in PlaceACustomizedScreenPart...; then, as ViewClipboardServices
			// does each in one transaction, copied to the clipboard's text and pasted, cut and pasted, and duplicated, each undone.
			var editor = EditorWithAPart("Part", new DataObject[] { new Label { Text = "orig" } }, out var partRef, out var page, out var viewContext);
			Action<Action> inTransaction = InTransaction(editor);
			var layer = editor.SceneView.Content.Layers[0];
			inTransaction(() => layer.Add(new ScreenPartInstance { TemplateReference = partRef }));
			var clipboard = new CopyPasteEditor(editor);
			Func<IEnumerable<Control>, IEnumerable<Control>> viaText = controls => DataXmlReader.LoadFromString<DataCollection<Control>>(
				DataXmlWriter.SaveToString(new DataCollection<Control>(controls), new DataXmlWriterSettings(true, DataXmlFormat.ModelsXml)), new DataXmlReaderSettings(DataXmlFormat.ModelsXml));
			Func<string[]> shown = () => layer.Children.OfType<ScreenPartInstance>().Select(i => i.Instance.GetObjects().OfType<Label>().Single().Text).ToArray();
			Func<List<Control>> all = () => layer.Children.OfType<Control>().ToList();

			var copied = viaText(clipboard.Copy(all()));
			inTransaction(() => clipboard.Paste(copied, layer).ToList());
			Assert.Equal(new[] { "orig", "orig" }, shown());
			editor.DataUndoManager.Undo();
			IEnumerable<Control> cut = null;
			inTransaction(() => cut = clipboard.Cut(all()).ToList());
			Assert.Empty(shown());
			inTransaction(() => clipboard.Paste(viaText(cut), layer).ToList());
			Assert.Equal(new[] { "orig" }, shown());
			editor.DataUndoManager.Undo();
			editor.DataUndoManager.Undo();
			inTransaction(() => clipboard.Duplicate(all()).ToList());
			Assert.Equal(new[] { "orig", "orig" }, shown());
			editor.DataUndoManager.Undo();
			Assert.Equal(new[] { "orig" }, shown());

			// The instance q's label edited in place, in the first state and in a state "Busy" on a button's Click; in each, q
			// pasted (from the clipboard's text) and duplicated, each undone and redone: each copy shows q's values, and an edit
			// of q or of a copy afterwards changes only that one, in the editor and in the screen saved and reopened or played.
			var go = new Button();
			inTransaction(() => layer.Add(go));
			Func<ViewElement, string[]> shownIn = view => view.GetObjects().OfType<ScreenPartInstance>().Select(i => i.Instance.GetObjects().OfType<Label>().Single()).Select(l => l.Text + " " + l.FontSize).ToArray();
			Func<int, Label> label = i => editor.SceneView.GetObjects().OfType<ScreenPartInstance>().ElementAt(i).Instance.GetObjects().OfType<Label>().Single();
			Action<Action> exactly = gesture =>
			{
				Func<object[]> now = () => new object[] { DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()), shownIn(editor.SceneView) };
				var before = now();
				inTransaction(gesture);
				var after = now();
				editor.DataUndoManager.Undo();
				Assert.Equal(before, now());
				editor.DataUndoManager.Redo();
				Assert.Equal(after, now());
			};
			Action<string, double> copyQ = (text, size) =>
			{
				inTransaction(() => { label(0).Text = text; label(0).FontSize = size; });
				var q = (Control)editor.SceneView.GetObjects().OfType<ScreenPartInstance>().First();
				exactly(() => clipboard.Paste(viaText(clipboard.Copy(new[] { q })), editor.SceneView.Content.Layers[0]).ToList());
				exactly(() => clipboard.Duplicate(new[] { q }).ToList());
			};
			copyQ("first", 20);
			inTransaction(() => { label(0).Text = "q"; label(2).Text = "copy"; });
			var first = new[] { "q 20", "first 20", "copy 20" };
			Assert.Equal(first, shownIn(editor.SceneView));
			AddStateOn(editor, go, "Busy");
			copyQ("busy", 24);
			inTransaction(() => { label(0).Text = "q"; label(4).Text = "copy"; });
			var busy = new[] { "q 24", "first 20", "copy 20", "busy 24", "copy 24" };
			Assert.Equal(busy, shownIn(editor.SceneView));
			editor.EditScene(page.Scenes[0]);
			Assert.Equal(first, shownIn(editor.SceneView));

			var xml = DataXmlWriter.SaveToString(page, new DataXmlWriterSettings());
			var copy = DataXmlReader.LoadFromString<Page>(xml);
			var document = new DataDocument(copy);
			var undo = DataTransactions.CreateUndoManager();
			var reopened = SceneEditor.WithUndoSupport(document, DocumentTransactionManager.ManageDocument(document, true), undo, new SceneGraph(document, undo, viewContext), viewContext);
			Assert.Equal(first, shownIn(reopened.SceneView));
			reopened.EditScene(copy.Scenes[1]);
			Assert.Equal(busy, shownIn(reopened.SceneView));
			var played = DataXmlReader.LoadFromString<Page>(xml);
			ViewHost.Attach(played, viewContext);
			SceneManager.GoTo(played.DefaultScene.Id, played, false, true);
			Assert.Equal(first, shownIn(played.Content));
			SceneManager.GoTo(played.Scenes[1].Id, played, false, true);
			Assert.Equal(busy, shownIn(played.Content));
		}

		[Fact]
		public void ResetACustomizedScreenPartThenEnterAndLeaveAnotherState()
		{
			// A part placed beside a button with a state on its Click (as in ChangeAScreenPartPlacedInAnotherState...), its label
			// customized in the first state (as in PlaceACustomizedScreenPart...); the screen saved and opened as
			// SceneEditorServices.OpenAndValidateDocument opens it, the part reset as ResetScreenPartInstanceAction does
			// (SceneEditorServices.ResetToSource: ResetTemplate, then the part auto-sized where it stands), the state entered and left.
			var editor = EditorWithAPart("Part", new DataObject[] { new Label { Text = "orig" } }, out var partRef, out var page, out var viewContext);
			Action<Action> inTransaction = InTransaction(editor);
			var button = new Button();
			inTransaction(() => { editor.SceneView.Content.Layers[0].Add(button); editor.SceneView.Content.Layers[0].Add(new ScreenPartInstance { TemplateReference = partRef }); });
			AddStateOn(editor, button);
			editor.EditScene(page.Scenes[0]);
			var placed = editor.SceneView.GetObjects().OfType<ScreenPartInstance>().Single();
			editor.ToViewObject(placed).Customizations.Add(OperationFactory.Set(placed, placed.Instance.GetObjects().OfType<Label>().Single(), Label.TextProperty, "custom"));

			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			var document = new DataDocument(copy);
			var undo = DataTransactions.CreateUndoManager();
			var reopened = SceneEditor.WithUndoSupport(document, DocumentTransactionManager.ManageDocument(document, true), undo, new SceneGraph(document, undo, viewContext), viewContext);
			Func<ScreenPartInstance> instance = () => reopened.SceneView.GetObjects().OfType<ScreenPartInstance>().Single();
			Assert.Equal("custom", instance().Instance.GetObjects().OfType<Label>().Single().Text);
			InTransaction(reopened)(() =>
			{
				reopened.ResetTemplate(instance());
				var bounds = BoundsHelper.GetBounds(instance());
				BoundsHelper.SetBounds(instance(), Bounds.CreateAutoSize(bounds.Left, bounds.Top, 0, 0));
			});
			reopened.EditScene(copy.Scenes[1]);
			reopened.EditScene(copy.Scenes[0]);
			Assert.Equal("orig", instance().Instance.GetObjects().OfType<Label>().Single().Text);
		}
	}
}
