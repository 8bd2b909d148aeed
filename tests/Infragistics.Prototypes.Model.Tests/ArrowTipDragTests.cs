using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Metadata;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Services.Impl.Repository;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void DragAnArrowsTipInTheFirstStateAndInALaterStateThenUndoRedoAndReopen()
		{
			// A toolbox arrow (017 ArrowMetadata's drop) and a button "Go" whose Click adds the state "Moved", as in LeaveAStateComeBackToIt...
			var page = NewPage();
			var undo = DataTransactions.CreateUndoManager();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, null);
			Action<Action> inTransaction = InTransaction(editor);
			var arrow = (Arrow)Arrow.DataTypeInstance.CreateInstance();
			new ArrowMetadata(arrow, new ServiceCalls<IDesignManagerHelper>(call => null).Services).LoadDefault(arrow, true);
			var button = new Button { Text = "Go" };
			inTransaction(() => { editor.SceneView.Content.Layers[0].Add(arrow); editor.SceneView.Content.Layers[0].Add(button); });
			Func<View, string> points = view => view.Content.Layers[0].Children.OfType<Arrow>().Select(a => string.Join(" ", new[] { a.StartPoint }.Concat(a.Segments.Select(s => s.EndPoint)).Select(q => q.X + "," + q.Y))).Single();

			// The tip dragged as 022 LineEditAdornerTask's MovePolylinePoint and UpdateBounds do it, in one transaction; the tail
			// stays where it was on the canvas, as the task's CorrectOtherPointPosition measures it (ILineExtensions: the bounds'
			// corner plus the tail's offset from the ends' top-left).
			Func<Arrow, string> tail = a => (a.GetBounds().Left + a.GetRelativePositionX(0)) + "," + (a.GetBounds().Top + a.GetRelativePositionY(0));
			Action<int, int> dragTip = (x, y) => inTransaction(() =>
			{
				var shown = editor.SceneView.Content.Layers[0].Children.OfType<Arrow>().Single();
				var initial = shown.Clone<Polyline>();
				var bounds = shown.GetBounds();
				string before = tail(shown);
				shown.MovePointTo(shown.GetEndPosition(), x, y);
				shown.SetRotationAngle();
				shown.SetBounds(Polyline.CalculateNewBounds(bounds, initial, shown, 1, 1));
				Assert.Equal(before, tail(shown));
			});
			dragTip(100, 0);
			string first = points(editor.SceneView);
			Assert.Equal("0,0 80,0 80,10 100,0 80,-10 80,0 0,0", first);
			undo.Undo();
			undo.Redo();
			Assert.Equal(first, points(editor.SceneView));

			var moved = AddStateOn(editor, button, "Moved");
			dragTip(0, 100);
			string later = points(editor.SceneView);
			Assert.Equal("0,0 0,80 -10,80 0,100 10,80 0,80 0,0", later);
			undo.Undo();
			Assert.Equal(first, points(editor.SceneView));
			undo.Redo();
			Assert.Equal(later, points(editor.SceneView));
			Assert.Equal(first, points(new SceneGraph(page).GetViewAtScene(page.Scenes[0])));

			// Saved and reopened, each state shows its own arrow; played as the preview plays it, "Moved" shows the moved one.
			var xml = DataXmlWriter.SaveToString(page, new DataXmlWriterSettings());
			var copy = DataXmlReader.LoadFromString<Page>(xml);
			Assert.Equal(new[] { first, later }, copy.Scenes.Select(s => points(new SceneGraph(copy).GetViewAtScene(s))));
			var preview = DataXmlReader.LoadFromString<Page>(xml);
			ViewHost.Attach(preview, new RepositoryViewContext(new MemoryRepositoryServices(null)));
			SceneManager.GoTo(preview.Scenes[1].Id, preview, true, true);
			Assert.Equal(later, points(preview));
		}
	}
}
