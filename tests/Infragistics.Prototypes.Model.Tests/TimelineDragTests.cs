using System;
using System.Linq;
using System.Reflection;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void DragASegmentsBarLongerAndTheNextSegmentFollows()
		{
			// As the designer (see AddAStateOnAButtonsClick...): a state on a button's Click where a label fades in segment 0
			// (250 ms, as SceneEditorServices.NewKeyFrame sets it) and the button fades in segment 1 (NewKeyFrame(250)).
			// The timeline's key frame monitor (022 SceneEditorServicesKeyFrameMonitor) is a KeyFrameMonitor on the view
			// document, enabled while its "Timeline" transaction is open: the model's SceneEditorKeyFrameMonitor does the same.
			var page = NewPage();
			var undo = DataTransactions.CreateUndoManager();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, null);
			Action<Action> inTransaction = InTransaction(editor);
			var button = new Button();
			inTransaction(() =>
			{
				editor.SceneView.Content.Layers[0].Add(button);
				editor.SceneView.Content.Layers[0].Add(new Label());
			});
			var state = AddStateOn(editor, button);
			inTransaction(() => editor.SceneView.Content.Layers[0].Children.OfType<Label>().Single().Opacity = 0.5);
			inTransaction(() =>
			{
				state.KeyFrames[0].Duration = 250;
				editor.SetNextEditedScene(editor.GetTransition(page.Scenes[0], button, Control.ClickEvent), editor.NewKeyFrame(250));
			});
			inTransaction(() => editor.SceneView.Content.Layers[0].Children.OfType<Button>().Single().Opacity = 0.5);
			var fade = state.KeyFrames[1].Operations.Single();
			Assert.Equal(250, fade.StartTimeMilliseconds);

			var monitorType = typeof(SceneEditor).Assembly.GetType("Infragistics.Prototypes.Model.Views.Interactions.SceneEditorKeyFrameMonitor");
			var monitor = Activator.CreateInstance(monitorType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { editor }, null);
			monitorType.GetMethod("Bind").Invoke(monitor, null);
			using (var transaction = undo.BeginTransaction("Timeline", editor.TransactionManager))
			{
				state.KeyFrames[0].Operations.Single().Duration = 500;
				transaction.CommitChanges();
			}
			Assert.Equal(new[] { 500, 500, 500 }, new[] { state.KeyFrames[0].Duration, state.KeyFrames[1].Start, fade.StartTimeMilliseconds });
			undo.Undo();
			Assert.Equal(new[] { 250, 250, 250 }, new[] { state.KeyFrames[0].Duration, state.KeyFrames[1].Start, fade.StartTimeMilliseconds });
			undo.Redo();
			Assert.Equal(new[] { 500, 500, 500 }, new[] { state.KeyFrames[0].Duration, state.KeyFrames[1].Start, fade.StartTimeMilliseconds });
		}
	}
}
