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
			var editor = EditorWithAPart("Part", new DataObject[] { new Label { Text = "orig" } }, out var partRef, out _, out _);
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
