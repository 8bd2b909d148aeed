using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Interactions;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void LeaveAStateComeBackToItThenUndoAndRedo()
		{
			// As 022's designer (see AddAStateOnAButtonsClick...): a "More" button, a state "Expanded" on its Click as
			// SceneEditorServices.UpdateInteraction adds it, a label added in that state, the base state edited and Expanded again.
			var page = NewPage();
			var undo = DataTransactions.CreateUndoManager();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, null);
			Action<Action> inTransaction = InTransaction(editor);
			Func<View, string[]> texts = view => view.Content.Layers[0].Children.Select(c => (c as Label)?.Text ?? ((Button)c).Text).ToArray();
			var button = new Button { Text = "More" };
			inTransaction(() => editor.SceneView.Content.Layers[0].Add(button));
			var expanded = AddStateOn(editor, button, "Expanded");
			inTransaction(() => editor.SceneView.Content.Layers[0].Add(new Label { Text = "Shipping: 2 days" }));
			editor.EditScene(page.Scenes[0]);
			editor.EditScene(expanded);

			// Ctrl+Z takes the label out of the view and of the page's Expanded state; Ctrl+Y brings it back.
			undo.Undo();
			Assert.Equal(new[] { "More" }, texts(editor.SceneView));
			Assert.Equal(new[] { "More" }, texts(new SceneGraph(page).GetViewAtScene(expanded)));
			undo.Redo();
			Assert.Equal(new[] { "More", "Shipping: 2 days" }, texts(editor.SceneView));
			Assert.Equal(new[] { "More", "Shipping: 2 days" }, texts(new SceneGraph(page).GetViewAtScene(expanded)));

			// Expanded deleted from the states explorer (OnStateDeleted -> RemoveScenesAndTransitions(its owner transition, false)):
			// the button's Click no longer leads anywhere in the editor's view.
			inTransaction(() => editor.RemoveSceneAndTransitions(editor.ScenesGraph.GetTransitionsTo(expanded).Where(t => t.IsOwnerTransition).ToList(), false));
			Assert.Null(Commands.GetCommand(editor.SceneView.Content.Layers[0].Children.OfType<Button>().Single(), Control.ClickEvent, null, false));
		}
	}
}
