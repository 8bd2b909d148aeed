using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void EditTextAndRenameWithTheLayersPanelsLabelsBoundThenUndo()
		{
			// As 022's layers panel shows a page: each row's name view model binds ViewElementModel.ControlLabel to its control.
			var page = new Page { Content = new Content { Layers = { new Layer { Children = { new Button { Text = "Order now" }, new Label { Text = "Total" } } }, new AnnotationsLayer() } }, Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
			var undo = DataTransactions.CreateUndoManager();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, null);
			var button = editor.SceneView.GetObjects().OfType<Button>().Single();
			var labels = editor.SceneView.Content.Layers[0].Children.Select(c => ViewElementModel.ControlLabel.Bind(c)).ToList();
			System.Action<System.Action> inTransaction = InTransaction(editor);

			// The button's text edited in place, then undone; the button renamed (SceneEditorServices.UpdateElementName), then undone.
			inTransaction(() => button.Text = "Pay now");
			Assert.Equal(new[] { "Pay now", "Total" }, labels.Select(l => l.Get()));
			undo.Undo();
			Assert.Equal(new[] { "Order now", "Total" }, labels.Select(l => l.Get()));
			inTransaction(() => editor.UpdateElementName(button, "Pay button"));
			Assert.Equal(new[] { "Pay button", "Total" }, labels.Select(l => l.Get()));
			undo.Undo();
			Assert.Equal(new[] { "Order now", "Total" }, labels.Select(l => l.Get()));
		}

		[Fact]
		public void LeaveAndEnterANewStateWithTheLayersPanelsLabelsBoundThenSaveAndCopyALabel()
		{
			// As AddAStateOnAButtonsClick... with the layers panel open, whose rows bind each dropped control's label: the new
			// state on the button's Click left and entered again, its label edited, undone and redone, and the first state entered.
			var page = NewPage();
			var undo = DataTransactions.CreateUndoManager();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, () => new ViewHost(new RepositoryViewContext(null), ViewHost.DefaultErrorHandler));
			Func<View, Label[]> labelsIn = view => view.Content.Layers[0].Children.OfType<Label>().ToArray();
			Action<Action> inTransaction = InTransaction(editor);
			var button = new Button();
			inTransaction(() => { editor.SceneView.Content.Layers[0].Add(button); editor.SceneView.Content.Layers[0].Add(new Label { Text = "Initial" }); });
			foreach (var control in editor.SceneView.Content.Layers[0].Children) ViewElementModel.ControlLabel.Bind(control);
			var state = AddStateOn(editor, button);
			editor.EditScene(page.Scenes[0]);
			editor.EditScene(state);
			inTransaction(() => labelsIn(editor.SceneView)[0].Text = "Clicked");
			undo.Undo();
			undo.Redo();
			editor.EditScene(page.Scenes[0]);
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			Assert.Equal(new[] { "Initial", "Clicked" }, copy.Scenes.Select(s => labelsIn(new SceneGraph(copy).GetViewAtScene(s)).Single().Text));

			// The label copied as ViewClipboardServices.Copy writes the clipboard's text, pasted as Paste reads it, and renamed.
			var copyPaste = new CopyPasteEditor(editor);
			var text = DataXmlWriter.SaveToString(new DataCollection<Control>(copyPaste.Copy(labelsIn(editor.SceneView))), new DataXmlWriterSettings(true, DataXmlFormat.ModelsXml));
			inTransaction(() => copyPaste.Paste(DataXmlReader.LoadFromString<DataCollection<Control>>(text, new DataXmlReaderSettings(DataXmlFormat.ModelsXml)), editor.SceneView.Content.Layers[0]).ToList());
			var pasted = labelsIn(editor.SceneView)[1];
			inTransaction(() => editor.UpdateElementName(pasted, "Pasted"));
			Assert.Equal(new[] { "Initial", "Pasted" }, labelsIn(editor.SceneView).Select(l => ViewElementModel.ControlLabel.Bind(l).Get()));
		}
	}
}
