using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Metadata;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Interactions;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void DropAPolylineToDrawItAndInsertOneByDoubleClickToEditItsPointsAndCloseItThenReopenBoth()
		{
			// Each made as the toolbox makes it (ControlToolboxItemViewModel.CreateInstance) and given its defaults by 017's
			// PolylineMetadata: interactively as ControlToolboxItemControl's drag does, plainly as a double-click's insert does.
			var page = NewPage();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), DataTransactions.CreateUndoManager(), null);
			Action<Action> inTransaction = InTransaction(editor);
			var helper = new ServiceCalls<IDesignManagerHelper>(call => null).Services;
			var dropped = (Polyline)Polyline.DataTypeInstance.CreateInstance();
			new PolylineMetadata(dropped, helper).LoadDefault(dropped, true);
			var inserted = (Polyline)Polyline.DataTypeInstance.CreateInstance();
			new PolylineMetadata(inserted, helper).LoadDefault(inserted, false);
			inTransaction(() => { editor.SceneView.Content.Layers[0].Add(dropped); editor.SceneView.Content.Layers[0].Add(inserted); });

			// The drop starts drawing the one whose Type is Polyline (022 ControlToolbox's drop, PolylineSelectionAdornerTask).
			Assert.Equal(ShapeType.Polyline, dropped.Type);

			// The inserted one edited as 022 PolylineEditAdornerTask edits it: its limits taken, a point inserted on its segment,
			// then moved (MovePointsTo), each in one transaction; both undone and redone.
			Func<Polyline, string> points = p => string.Join(" ", new[] { p.StartPoint }.Concat(p.Segments.Select(s => s.EndPoint)).Select(q => q.X + "," + q.Y));
			int left = 0, top = 0, right = 0, bottom = 0;
			inTransaction(() => { Polyline.GetLimits(inserted, ref left, ref top, ref right, ref bottom); inserted.Segments.Insert(0, new Segment(new Point { X = 0, Y = 0 })); });
			inTransaction(() => inserted.MovePointsTo(new[] { 1 }, new[] { new Point(40, 30) }));
			Assert.Equal("0,0 40,30 0,0", points(inserted));
			editor.DataUndoManager.Undo();
			editor.DataUndoManager.Undo();
			Assert.Equal("0,0 0,0", points(inserted));
			editor.DataUndoManager.Redo();
			editor.DataUndoManager.Redo();
			Assert.Equal("0,0 40,30 0,0", points(inserted));

			// Then closed as a click on its start point closes it (OnLeftButtonDown: a segment back to a copy of the start point).
			inTransaction(() => { inserted.Segments.Add(new Segment(inserted.StartPoint.Clone())); inserted.Close(); });

			// Saved and reopened as the designer opens a screen (SceneEditorServices.OpenAndValidateDocument: its scene graph,
			// which refuses two elements of one Id, then a scene editor), each is a Polyline with its points where they were.
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			var reopened = SceneEditor.WithUndoSupport(new DataDocument(copy), DataTransactions.CreateUndoManager(), null).SceneView.Content.Layers[0].Children.Cast<Polyline>().ToArray();
			Assert.All(reopened, p => Assert.Equal(ShapeType.Polyline, p.Type));
			Assert.Equal(new[] { "0,0 0,0", "0,0 40,30 0,0 0,0" }, reopened.Select(points));
			Assert.True(reopened[1].IsClosed);
		}
	}
}
