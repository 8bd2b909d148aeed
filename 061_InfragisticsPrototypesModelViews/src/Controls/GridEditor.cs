/*
 * Edits a grid's layout: it inserts and removes columns and rows, and turns a dragged bounds
 * change of a column or row into width or height updates. When the left or top edge moves, the
 * previous column or row (or the header row) absorbs the move and this one takes the opposite
 * change, so the far edge stays put. A first column or row with nothing before it moves the whole
 * grid instead. The two private helpers clamp sizes at zero and return the change actually
 * applied.
 */
using System;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Controls {
	public class GridEditor {
		public void InsertColumn(Grid grid, int index) {
			var col = new GridColumn {
				Header = SREditors.GridCellManagerNewColumn,
				Type = GridColumnType.ContentPresenter,
				Width = 166,
			};

			grid.Columns.Insert(index, col);
		}

		public void RemoveColumn(Grid grid, int index) {
			grid.Columns.RemoveAt(index);
		}

		public void RemoveRow(Grid grid, int index) {
			grid.Rows.RemoveAt(index);
		}

		public void InsertRow(Grid grid, int index) {
			grid.Rows.Insert(index, new GridRow { Height = grid.RowHeight });
		}

		public void TryResizeHorizontally(Func<DataObject, Bounds> getBounds, GridColumn column, Bounds oldBounds, Bounds newBounds) {
			var deltaLeft = newBounds.Left - oldBounds.Left;

			if (deltaLeft != 0) {
				// resizing left / location change
				var index = column.Index;
				if (index > 0) {
					// not our first column
					var leftDelta = UpdateColumnWidth(getBounds, column.Grid.Columns[index - 1], deltaLeft);
					UpdateColumnWidth(getBounds, column, -leftDelta);
				} else {
					// our first column - we need to change size of the entire grid
					var oldGridBounds = BoundsHelper.GetBounds(column.Grid);
					BoundsHelper.SetBounds(column.Grid, oldGridBounds.Move(deltaLeft, 0));

					UpdateColumnWidth(getBounds, column, -deltaLeft);
				}
			} else {
				// size change
				if (newBounds.Width != oldBounds.Width
					|| newBounds.AutoWidth != double.IsNaN(column.Width)) {
					// Written also when only the auto-width state changed, so switching to or from
					// auto mode takes effect even at an unchanged width.
					column.Width = newBounds.Width;
				}
			}
		}

		public void TryResizeVertically(Func<DataObject, Bounds> getBounds, GridRow row, Bounds oldBounds, Bounds newBounds) {
			// Auto height resets the row to the grid's default height and skips any edge-move
			// handling.
			if (newBounds.AutoHeight) {
				row.Height = row.Grid.RowHeight;
				return;
			}
			var deltaTop = newBounds.Top - oldBounds.Top;

			if (deltaTop != 0) {
				// resizing top / location change
				var index = row.Index;
				if (index > 0) {
					// not our first row
					var topDelta = this.UpdateRowHeight(getBounds, row.Grid.Rows[index - 1], deltaTop);
					this.UpdateRowHeight(getBounds, row, -topDelta);
				} else if (index == 0 && row.Grid.IsHeaderVisible) {
					// our first row, but we have header
					var topDelta = this.UpdateRowHeight(getBounds, row.Grid.HeaderRow, deltaTop);
					this.UpdateRowHeight(getBounds, row, -topDelta);
				} else {
					// our first row - we need to change size of the entire grid
					var oldGridBounds = BoundsHelper.GetBounds(row.Grid);
					BoundsHelper.SetBounds(row.Grid, oldGridBounds.Move(0, deltaTop));

					this.UpdateRowHeight(getBounds, row, -deltaTop);
				}
			} else {
				// size change
				if (newBounds.Height != oldBounds.Height
						|| newBounds.AutoHeight != double.IsNaN(row.Height)) {
					row.Height = newBounds.Height;
				}
			}
		}

		private double UpdateColumnWidth(Func<DataObject, Bounds> getBounds, GridColumn column, double leftDelta) {
			// A NaN width means auto-sized, so the current width is measured from this column's
			// header cell.
			var width = double.IsNaN(column.Width) 
				? getBounds(((GridRow)column.Grid.HeaderRow).Cells[column.Index]).Width 
				: column.Width;
			
			var newWidth = Math.Max(0, width + leftDelta);

			// Stored as a truncated integer, but the returned difference uses the untruncated new
			// width.
			column.Width = (int)newWidth;

			return newWidth - width;
		}

		private double UpdateRowHeight(Func<DataObject, Bounds> getBounds, GridRow row, double topDelta) {
			// A NaN height means auto-sized, so the row's measured bounds supply it.
			var height = double.IsNaN(row.Height) 
				? getBounds(row).Height 
				: row.Height;
			var newHeight = Math.Max(0, height + topDelta);

			row.Height = (int)newHeight;

			return newHeight - height;
		}
	}
}
