using System.Linq;
using Infragistics.Models.Data;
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
	}
}
