using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Operations;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void CopyAStateIntoANewStateOnAnotherButtonsClickAndLoadThePageBack()
		{
			// As in AddAStateOnAButtonsClick...: buttons Red and Blue and a label; a state on Red's Click where the label says
			// "Red it is". Then, editing the first state, a new state on Blue's Click copied from it (SceneEditorServices.CopyScene:
			// UpdateInteraction -> AddNewSceneCopiedFrom).
			var page = NewPage();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), DataTransactions.CreateUndoManager(), null);
			Func<View, Label> labelIn = view => view.Content.Layers[0].Children.OfType<Label>().Single();
			Action<Action> inTransaction = InTransaction(editor);
			Func<string, Button> button = text => editor.SceneView.Content.Layers[0].Children.OfType<Button>().Single(b => b.Text == text);
			inTransaction(() =>
			{
				editor.SceneView.Content.Layers[0].Add(new Button { Text = "Red" });
				editor.SceneView.Content.Layers[0].Add(new Button { Text = "Blue" });
				editor.SceneView.Content.Layers[0].Add(new Label { Text = "No colour" });
			});
			var redChosen = AddStateOn(editor, button("Red"), "Red chosen");
			inTransaction(() => labelIn(editor.SceneView).Text = "Red it is");
			editor.EditScene(page.Scenes[0]);
			Scene copied = null;
			inTransaction(() =>
			{
				copied = editor.AddNewSceneCopiedFrom(button("Blue"), Control.ClickEvent, null, redChosen, null, 0, null, true);
				editor.Flush();
				editor.SetNextEditedScene(editor.GetTransition(editor.CurrentScene, button("Blue"), Control.ClickEvent), copied.KeyFrames[0]);
			});
			Assert.Equal("Red it is", labelIn(editor.SceneView).Text);
			editor.Dispose();

			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			var graph = new SceneGraph(copy);
			Assert.Same(copy.Scenes[2], graph.GetTransitionsFrom(copy.Scenes[0]).Single(t => t.Trigger == button("Blue").Id).TargetScene);
			Assert.Equal("Red it is", labelIn(graph.GetViewAtScene(copy.Scenes[2])).Text);
			Assert.Equal("No colour", labelIn(graph.GetViewAtScene(copy.Scenes[0])).Text);
		}

		[Fact]
		public void CopyAListWhoseItemsWereEditedInPlaceAndReadItBackAsPasteDoes()
		{
			// A list whose item template holds a label, with two items; in the designer the first item gets a label of its
			// own and the second item's label another text, each edited in place (one transaction each).
			var page = new Page { Content = new Content { Layers = { new Layer(), new AnnotationsLayer() } }, Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), DataTransactions.CreateUndoManager(), null);
			Action<Action> inTransaction = InTransaction(editor);
			var list = new List();
			((ListItemContent)list.Template.Content).Content.Children.Add(new Label { Text = "Template" });
			list.Items.Add((ListItem)list.CreateTemplatedItem());
			list.Items.Add((ListItem)list.CreateTemplatedItem());
			inTransaction(() => editor.SceneView.Content.Layers[0].Add(list));
			Func<List, int, Panel> itemIn = (l, i) => ((ListItemContent)((SharedPart)l.Items[i].Content).Instance).Content;
			inTransaction(() => itemIn(list, 0).Children.Add(new Label { Text = "Own" }));
			inTransaction(() => itemIn(list, 1).Children.OfType<Label>().Single().Text = "Second");

			// As ViewClipboardServices.Copy: the scene editor's copy of the list, saved as the clipboard's text; read back as
			// Paste reads it, each item of the copy shows its own content.
			var text = DataXmlWriter.SaveToString(new DataCollection<Control>(new CopyPasteEditor(editor).Copy(new Control[] { list })), new DataXmlWriterSettings());
			var copy = (List)DataXmlReader.LoadFromString<DataCollection<Control>>(text).Single();
			foreach (var item in copy.Items) ((SharedPart)item.Content).ApplyTemplate();
			Assert.Equal(new[] { "Template", "Own" }, itemIn(copy, 0).Children.OfType<Label>().Select(l => l.Text));
			Assert.Equal(new[] { "Second" }, itemIn(copy, 1).Children.OfType<Label>().Select(l => l.Text));
		}

		[Fact]
		public void DeleteAStateButNotItsChildState()
		{
			// A state on the first button's Click where the label says "Parent", and in it a child state on the second
			// button's Click where the label says "Child"; then, from the states explorer, the parent state deleted without
			// its child (RemoveScenes(list, false), which rebases the child on the first state).
			var page = NewPage();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), DataTransactions.CreateUndoManager(), null);
			Func<View, Label> labelIn = view => view.Content.Layers[0].Children.OfType<Label>().Single();
			Action<Action> inTransaction = InTransaction(editor);
			inTransaction(() =>
			{
				editor.SceneView.Content.Layers[0].Add(new Button());
				editor.SceneView.Content.Layers[0].Add(new Button());
				editor.SceneView.Content.Layers[0].Add(new Label { Text = "Initial" });
			});
			var states = new[] { "Parent", "Child" }.Select((title, i) =>
			{
				var button = editor.SceneView.Content.Layers[0].Children.OfType<Button>().ElementAt(i);
				var state = AddStateOn(editor, button, title);
				inTransaction(() => labelIn(editor.SceneView).Text = title);
				return state;
			}).ToArray();
			inTransaction(() => editor.RemoveScenes(new[] { states[0] }, false));

			Assert.Equal(new[] { "Initial", "Child" }, page.Scenes.Select(s => s.Title));
			Assert.Equal("Child", labelIn(editor.ScenesGraph.GetViewAtScene(states[1])).Text);
		}

		[Fact]
		public void SwitchAButtonsInteractionToAStateWithAutoRevertOnThenOff()
		{
			// A button and a label, and two states besides the first, on the button's Click and Double-click, where the label
			// says "One" and "Two". Then, as the interaction editor's "switch to state" (SceneEditorServices.SwitchToScene ->
			// UpdateInteraction), the Click switches to "Two" with auto-revert on, the first state's label is edited, and the
			// Click switches back to "One" with auto-revert off.
			var page = NewPage();
			var undo = DataTransactions.CreateUndoManager();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, null);
			Func<View, Label> labelIn = view => view.Content.Layers[0].Children.OfType<Label>().Single();
			Func<Button> button = () => editor.SceneView.Content.Layers[0].Children.OfType<Button>().Single();
			Action<Action> inTransaction = InTransaction(editor);
			inTransaction(() => { editor.SceneView.Content.Layers[0].Add(new Button()); editor.SceneView.Content.Layers[0].Add(new Label { Text = "Initial" }); });
			var states = new[] { Control.ClickEvent, Control.DoubleClickEvent }.Select((dataEvent, i) =>
			{
				Scene state = null;
				inTransaction(() => { state = editor.AddNewScene(button(), dataEvent, null, null, 0, i == 0 ? "One" : "Two"); editor.Flush();
					editor.SetNextEditedScene(editor.GetTransition(editor.CurrentScene, button(), dataEvent), state.KeyFrames[0]); });
				inTransaction(() => labelIn(editor.SceneView).Text = state.Title);
				editor.EditScene(page.Scenes[0]);
				return state;
			}).ToArray();
			Action<Scene, DataEvent> switchTo = (state, autoRevert) => inTransaction(() =>
			{
				var old = editor.GetTransition(editor.CurrentScene, button(), Control.ClickEvent);
				editor.RemoveCommand(button(), Control.ClickEvent, null);
				editor.AddSwitchToScene(button(), Control.ClickEvent, null, state, autoRevert, -1);
				editor.UpdateReplacedCommand(button(), Control.ClickEvent, null, old);
				editor.Flush();
			});
			switchTo(states[1], Control.ClickEvent);
			inTransaction(() => labelIn(editor.SceneView).Text = "Start");
			switchTo(states[0], null);
			while (undo.CanUndo) undo.Undo();
			while (undo.CanRedo) undo.Redo();
			Assert.Equal("Start", labelIn(editor.SceneView).Text);
			editor.Dispose();

			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			var graph = new SceneGraph(copy);
			var click = graph.GetTransition(copy.Scenes[0], button().Id, Control.ClickEvent);
			Assert.True(click.TargetScene == copy.Scenes[1] && click.AutoRevertEvent == null);
			Assert.Equal(new[] { "Start", "One", "Two" }, copy.Scenes.Select(s => labelIn(graph.GetViewAtScene(s)).Text));
		}

		[Fact]
		public void AStatesNewChangeOfALabelsTextIsKeptWithTheTimingOfItsStoredChange()
		{
			// A state's stored change sets a label's text from 200 ms over 300 ms; its new differences set that text again.
			var stored = new Operation[] { new Set { Target = "label", Property = Label.TextProperty, Value = "Old", StartTimeMilliseconds = 200, Duration = 300 } };
			var actual = new Operation[] { new Set { Target = "label", Property = Label.TextProperty, Value = "New" } };

			var merged = Differences.MergeAnimations(stored, actual).Cast<Set>().Single();

			// The new text stays, animated as the stored change was.
			Assert.Equal("New", merged.Value);
			Assert.Equal(200, merged.StartTimeMilliseconds);
			Assert.Equal(300, merged.Duration);
		}
	}
}
