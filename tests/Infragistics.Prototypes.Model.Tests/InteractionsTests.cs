using System.Linq;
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
		public void ControlsWithClickInteractionsHandleTheRunningPrototypesClick()
		{
			// As 022's designer, each gesture one transaction: a button navigating to another screen, a check box going to a
			// new state, a plain label, and a button whose navigate interaction was removed again (RemoveInteraction).
			var page = NewPage();
			var undo = DataTransactions.CreateUndoManager();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, null);
			var controls = new Control[] { new Button(), new CheckBox(), new Label(), new Button() };
			foreach (var gesture in new System.Action[] {
				() => { foreach (var control in controls) editor.SceneView.Content.Layers[0].Add(control); },
				() => editor.AddNavigateToScreen(controls[0], Control.ClickEvent, null, new DocRef("Details.screen"), null),
				() => editor.AddNewScene(controls[1], Control.ClickEvent, null, null, 0),
				() => editor.AddNavigateToScreen(controls[3], Control.ClickEvent, null, new DocRef("Details.screen"), null),
				() => editor.RemoveCommand(controls[3], Control.ClickEvent, null) })
			{
				using (var transaction = undo.BeginTransaction("Edit", editor.TransactionManager))
				{
					gesture();
					transaction.CommitChanges();
				}
			}

			// ViewContent passes a press and release on to DoClickAction only for a control whose Click has a handler.
			Assert.Equal(new[] { true, true, false, false }, controls.Select(c => Control.ClickEvent.HasHandler(c)));
		}
	}
}
