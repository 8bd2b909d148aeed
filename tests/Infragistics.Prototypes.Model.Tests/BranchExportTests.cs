/*
 * Builds three states on a page: the start state, "Wrapped" on the check box's Click, and "Note"
 * on the added button's Click. The Wrapped branch is then exported as a screen part and extracted
 * into a new screen created in the repository. The test checks the texts each holds, the scene
 * titles, the check box's new navigate command, and undo and redo of the extraction.
 */
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Data.Commands;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void ExportAndExtractAStateBelowTheStartState()
		{
			// As the designer (see AddAStateOnAButtonsClick...): a check box's Click leads to "Wrapped", where the label reads
			// otherwise and an "Add note" button is added, whose Click leads to "Note". Then as the states flow's menu calls
			// SceneEditorServices.ExportBranchAsScreenPart and ExtractBranchAsScreen (its new screen made in the repository).
			var repository = new MemoryRepositoryServices(null);
			var page = NewPage();
			var undo = DataTransactions.CreateUndoManager();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, null);
			Action<Action> inTransaction = InTransaction(editor);
			// Reads each first-layer child's text as the given scene shows it. A child that is
			// neither a Label nor a Button is cast to CheckBox, so any other kind throws.
			Func<View, Scene, string[]> texts = (view, scene) => new SceneGraph(view).GetViewAtScene(scene).Content.Layers[0].Children.Select(c => (c as Label)?.Text ?? (c as Button)?.Text ?? ((CheckBox)c).Text).ToArray();
			var check = new CheckBox { Text = "Wrap" };
			var addNote = new Button { Text = "Add note" };
			inTransaction(() =>
			{
				editor.SceneView.Content.Layers[0].Add(check);
				editor.SceneView.Content.Layers[0].Add(new Label { Text = "Order" });
			});
			// AddStateOn returns the new scene. The edits that follow land in Wrapped only: the
			// start state keeps "Order" and has no "Add note" button.
			var wrapped = AddStateOn(editor, check, "Wrapped");
			inTransaction(() =>
			{
				editor.SceneView.Content.Layers[0].Children.OfType<Label>().Single().Text = "Wrapped";
				editor.SceneView.Content.Layers[0].Add(addNote);
			});
			AddStateOn(editor, addNote, "Note");

			// The exported part starts from Wrapped's content and keeps two scenes: Wrapped and
			// the Note state below it.
			var part = editor.ExportBranchAsScreenPart(wrapped, true);
			Assert.Equal(new[] { "Wrap", "Wrapped", "Add note" }, texts(part, part.DefaultScene));
			Assert.Equal(2, part.Scenes.Count);

			Page screen = null;
			var screenRef = new DocRef("/work/Demo/Wrapped.screen");
			// ExtractBranch calls back to create the new screen's file from the extracted view.
			// Running it in one transaction lets a single Undo revert it.
			inTransaction(() => screen = editor.ExtractBranch(new[] { wrapped }, view => repository.Create(new Files.File { Name = "Wrapped.screen", Content = screenRef }, RepositoryOptions.Detached, view)));
			Assert.Equal(new[] { "Wrap", "Wrapped", "Add note" }, texts(screen, screen.DefaultScene));
			// In the new screen, the Wrapped state becomes its "Start" scene.
			Assert.Equal(new[] { "Start", "Note" }, screen.Scenes.Select(s => s.Title));
			Assert.Single(page.Scenes);
			// After extraction the page keeps only its start state, and the check box's Click
			// navigates to the new screen's reference.
			Assert.Equal(screenRef, ((CommandNavigate)Commands.GetCommand(editor.SceneView.Content.Layers[0].Children.OfType<CheckBox>().Single(), Control.ClickEvent, null, false)).Screen);
			undo.Undo();
			// Undo restores all three states, with "Initial" as the start state's title. Redo
			// removes them again.
			Assert.Equal(new[] { "Initial", "Wrapped", "Note" }, page.Scenes.Select(s => s.Title));
			undo.Redo();
			Assert.Single(page.Scenes);
		}
	}
}
