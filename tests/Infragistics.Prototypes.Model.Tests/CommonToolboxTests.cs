using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Clone;
using Infragistics.Models.Data.Serialization;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Interactions;
using Infragistics.Prototypes.Model.Views.Interactions.Controls;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views.Primitives;
using Xunit;

namespace Infragistics.Prototypes.Model.Tests
{
	public partial class ModelTests
	{
		[Fact]
		public void DropAGridEditItsColumnsAndRowsUndoAndRedoEachThenReopenPreviewAndCopyIt()
		{
			// A Grid made as the toolbox makes it and dropped in one transaction of the scene editor.
			var page = new Page { Content = new Content { Layers = { new Layer(), new AnnotationsLayer() } }, Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
			var undo = DataTransactions.CreateUndoManager();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, null);
			var grid = (Grid)Grid.DataTypeInstance.CreateInstance();
			Grid.DataTypeInstance.GetMetadata<DesignMetadata>(true).LoadDefault(grid);
			Func<Grid, string> cells = g => string.Join("|", new GridRow[] { g.HeaderRow }.Concat(g.Rows).Select(r => string.Join(",", r.Cells.Select(c => c.Column.Header + "=" + c.Value))));
			Action<Action> edit = action =>
			{
				var before = cells(grid);
				using (var transaction = undo.BeginTransaction("Edit", editor.TransactionManager))
				{
					action();
					transaction.CommitChanges();
				}
				var after = cells(grid);
				undo.Undo();
				Assert.Equal(before, cells(grid));
				undo.Redo();
				Assert.Equal(after, cells(grid));
			};
			edit(() => editor.SceneView.Content.Layers[0].Add(grid));

			// The cell manager's steps (017 GridCellManager, each in a transaction of 020 ControlDesignServices): a column
			// inserted, its header and a cell typed, a row inserted and deleted, three columns deleted.
			var grids = new GridEditor();
			edit(() => grids.InsertColumn(grid, 3));
			Assert.Equal("New Column", grid.Columns[3].Header);
			edit(() => grid.Columns[3].Header = "Price");
			edit(() => grids.InsertRow(grid, 0));
			edit(() => grid.Rows[0].Cells[3].Value = "9.50");
			edit(() => grids.InsertRow(grid, 1));
			edit(() => grids.RemoveRow(grid, 1));
			for (int i = 0; i < 3; i++)
				edit(() => grids.RemoveColumn(grid, 0));
			var expected = cells(grid);
			Assert.Equal("Price=9.50", expected.Split('|')[1]);

			// Copied (CopyPasteEditor.Copy), saved and reopened in a scene editor, and cloned as the preview clones the page.
			Assert.Equal(expected, cells((Grid)new CopyPasteEditor(editor).Copy(new Control[] { grid }).Single()));
			var xml = DataXmlWriter.SaveToString(page, new DataXmlWriterSettings());
			foreach (var opened in new[] { DataXmlReader.LoadFromString<Page>(xml), page.Clone(true) })
				Assert.Equal(expected, cells(SceneEditor.WithUndoSupport(new DataDocument(opened), DataTransactions.CreateUndoManager(), null).SceneView.Content.Layers[0].Children.OfType<Grid>().Single()));
		}

		[Fact]
		public void ARowsCellDataReplacedByNewDataForTheSameColumnShowsTheNewValue()
		{
			// A grid as the toolbox makes it, with a row whose first cell holds a typed value.
			var grid = (Grid)Grid.DataTypeInstance.CreateInstance();
			Grid.DataTypeInstance.GetMetadata<DesignMetadata>(true).LoadDefault(grid);
			var row = new GridRow();
			grid.Rows.Add(row);
			var columnId = grid.Columns[0].ColumnId;
			row.Data.Add(new GridCellData { ColumnId = columnId, Value = "Old" });
			Assert.Equal("Old", row.GetCell(columnId).Value);

			// The record is replaced by another one for the same column.
			row.Data[0] = new GridCellData { ColumnId = columnId, Value = "New" };

			Assert.Equal("New", row.GetCell(columnId).Value);
		}

		[Fact]
		public void TheIOSPacksOfferTheRectangleAndThePolyline()
		{
			// 055's Module hands its generic controls, the shapes among them, to both iOS packs of PackManager; 022's
			// UIElementsToolbox lists IOSControls and IOS7Controls, which keep a type whose design metadata says DisplayInToolbox.
			var shapes = new[] { Line.DataTypeInstance, Rectangle.DataTypeInstance, Ellipse.DataTypeInstance, Polyline.DataTypeInstance };
			var packs = new PackManager();
			packs.AddiOSControls(shapes);
			packs.AddiOS7Controls(shapes);
			Assert.Equal(shapes, packs.IOSControls);
			Assert.Equal(shapes, packs.IOS7Controls);
		}

		[Fact]
		public void PlaceSixControlsOnAResponsiveScreenAndLoadThePageBack()
		{
			// A responsive screen as 022 ResponsiveServices sees one: the Browser device, a BootstrapBox in the root layer.
			var page = new Page { Device = new DeviceInfo { Id = "Browser" }, Content = new Content { Layers = { new Layer { Children = { new BootstrapBox() } }, new AnnotationsLayer() } },
				Scenes = { new Scene { KeyFrames = { new KeyFrame() } } } };
			var undo = DataTransactions.CreateUndoManager();
			var editor = SceneEditor.WithUndoSupport(new DataDocument(page), undo, null);

			// Each control made as the toolbox makes it, then aligned as its init action's InitForFluid does (022 IconInit, ArrowInit,
			// GaugeMockInit and CalloutInit centre it; ControlInit pins one that can't widen to the left), dropped in one transaction.
			var placed = new[] { Tuple.Create(Link.DataTypeInstance, "Left"), Tuple.Create(Icon.DataTypeInstance, "Center"),
				Tuple.Create(CheckBox.DataTypeInstance, "Left"), Tuple.Create(Arrow.DataTypeInstance, "Center"),
				Tuple.Create(GaugeMock.DataTypeInstance, "Center"), Tuple.Create(Callout.DataTypeInstance, "Center") };
			foreach (var control in placed)
			{
				var model = (Control)control.Item1.CreateInstance();
				control.Item1.GetMetadata<DesignMetadata>(true).LoadDefault?.Invoke(model);
				BootstrapContainer.SetHorizontalAlignment(model, HorizontalAlignmentDataType.Instance.Parse(control.Item2));
				using (var transaction = undo.BeginTransaction("Add", editor.TransactionManager))
				{
					editor.SceneView.Content.Layers[0].Add(model);
					transaction.CommitChanges();
				}
			}

			// Saved, loaded and reopened in a scene editor, each keeps its alignment.
			var copy = DataXmlReader.LoadFromString<Page>(DataXmlWriter.SaveToString(page, new DataXmlWriterSettings()));
			var reopened = SceneEditor.WithUndoSupport(new DataDocument(copy), DataTransactions.CreateUndoManager(), null).SceneView.Content.Layers[0].Children.Skip(1);
			Assert.Equal(placed.Select(c => c.Item1), reopened.Select(c => c.GetDataType()));
			Assert.Equal(placed.Select(c => c.Item2), reopened.Select(c => BootstrapContainer.GetHorizontalAlignment(c).ToString()));
		}
	}
}
