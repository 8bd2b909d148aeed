using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Models.Data.Visitors;
using Infragistics.Prototypes.Documents.Views.Services.Actions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Interactions;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void AddAnInteractionWhileTheActionsOfALabelInAGroupAreShown()
		{
			// A label inside a group beside a label "Go"; at the layer the grouped label is not selectable, so the general
			// actions that the actions list (ControlActionListViewModel) loads for it leave the interactions toggle unloaded.
			var page = NewPage();
			page.Content.Layers[0].Children.Add(new Group { Children = { new Label { Text = "In" } } });
			page.Content.Layers[0].Children.Add(new Label { Text = "Go" });
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), DataTransactions.CreateUndoManager(), null);
			var services = CanvasServices(editor);
			var label = editor.SceneView.GetObjects().OfType<Label>().Single(l => l.Text == "In");
			var action = new EnableDisableAllInteractionsAction(services);
			Assert.False(action.Load(label, null, a => { }));

			// A state added on Go's Click while the list is shown raises TransitionAdded to the loaded action.
			AddStateOn(editor, editor.SceneView.GetObjects().OfType<Label>().Single(l => l.Text == "Go"));
			Assert.Single(editor.GetActiveTransitions());
			action.Unload();
		}
	}
}
