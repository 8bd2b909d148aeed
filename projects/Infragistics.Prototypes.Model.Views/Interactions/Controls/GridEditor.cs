/*
 * Edits grid structure and resizes columns and rows after their bounds change. Insert and remove
 * act on the grid's collections at the given index. New columns get a resource header, Text type
 * and width 166, and new rows get the grid's row height. The resize methods treat a moved left or
 * top edge as a drag of the border shared with the previous column, row or header row. A change in
 * size or auto-size state is instead set directly as a width or height. The private helpers
 * resolve NaN sizes through the bounds callback and clamp them at zero.
 */
using System;
using System.Linq;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.Model.Views.Interactions.Controls
{
    public class GridEditor
    {
        public void InsertColumn(Grid grid, int index)
        {
            var column = new GridColumn
            {
                Header = SR.GridCellManagerNewColumn,
                Type = GridColumnType.Text
            };

            column.Width = 166;   

            grid.Columns.Insert(index, column);
        }

        public void RemoveColumn(Grid grid, int index)
        {
            grid.Columns.RemoveAt(index);
        }

        public void RemoveRow(Grid grid, int index)
        {
            grid.Rows.RemoveAt(index);
        }

        public void InsertRow(Grid grid, int index)
        {
            grid.Rows.Insert(index, new GridRow {Height = grid.RowHeight});
        }

		public void TryResizeHorizontally(Func<DataObject, Bounds> getBounds, GridColumn column, Bounds oldBounds, Bounds newBounds)
		{   
			var horizontalInfo = newBounds.Left - oldBounds.Left;
			if (horizontalInfo != 0)
			{
				var colIndex = column.Index;
                if (colIndex > 0)
				{
                    // Moving the left edge by d changes the previous column by d, and this column
                    // gives back exactly what the previous one gained, so the right edge stays
                    // put. For example, a previous width of 100 with d = -30 becomes 70, and this
                    // column grows by 30.
                    var leftWidth = UpdateColumnWidth(getBounds, column.Grid.Columns[colIndex - 1], horizontalInfo);                    
                    UpdateColumnWidth(getBounds, column, -leftWidth);
					return;
				}

				// The first column has no left neighbour, so the whole grid moves and the column
				// absorbs the shift in its width.
				var gridBounds = column.Grid.GetBounds();
				column.Grid.SetBounds(gridBounds.Move(horizontalInfo, 0));

				UpdateColumnWidth(getBounds, column, -horizontalInfo);
				return;
			}

			if (newBounds.Width != oldBounds.Width || newBounds.AutoWidth != double.IsNaN(column.Width))
			{
				column.Width = newBounds.Width;
			}
		}

		public void TryResizeVertically(Func<DataObject, Bounds> getBounds, GridRow row, Bounds oldBounds, Bounds newBounds)
		{
			// Auto height resets the row to the grid's default row height before any edge
			// handling.
			if (newBounds.AutoHeight)
			{
				row.Height = row.Grid.RowHeight;
				return;
			}

			var verticalInfo = newBounds.Top - oldBounds.Top;
			if (verticalInfo != 0)
			{				
				var rowIndex = row.Index;
                if (rowIndex > 0)
				{
                    var topHeight = UpdateRowHeight(getBounds, row.Grid.Rows[rowIndex - 1], verticalInfo);                    
					UpdateRowHeight(getBounds, row, -topHeight);
					return;
				}

                // For the first row, a visible header row plays the part of the previous row.
                if (rowIndex == 0 && row.Grid.IsHeaderVisible)
				{
					var headerHeight = UpdateRowHeight(getBounds, row.Grid.HeaderRow, verticalInfo);                    
					UpdateRowHeight(getBounds, row, -headerHeight);

					return;
				}

				var gridBounds = row.Grid.GetBounds();
				row.Grid.SetBounds(gridBounds.Move(0, verticalInfo));

				UpdateRowHeight(getBounds, row, -verticalInfo);

				return;
			}

			// A NaN height stands for auto height, so a change in auto state also triggers a
			// direct set.
			if (newBounds.Height != oldBounds.Height || newBounds.AutoHeight != double.IsNaN(row.Height))
			{
				row.Height = newBounds.Height;
			}
		}

		double UpdateColumnWidth(Func<DataObject, Bounds> getBounds, GridColumn column, double leftDelta)
		{
		    double width;

			if (!double.IsNaN(column.Width))
			{
				width = column.Width;
			}
		    else
		    {    
			    // A NaN width means auto-sized, so the rendered bounds of this column's header
			    // cell supply the width.
			    Bounds bounds = getBounds((DataObject)((GridRow) column.Grid.HeaderRow).Cells[column.Index]);
			    width = bounds.Width;
		    }

		    double newWidth = System.Math.Max(0, width + leftDelta);
			// The stored width is truncated to an int, while the returned gain uses the
			// untruncated value. For example, 100 + 10.6 stores 110 but returns 10.6.
			column.Width = (int)newWidth;

			return newWidth - width;
		}

		double UpdateRowHeight(Func<DataObject, Bounds> getBounds, GridRow row, double topDelta)
		{
		    double height;
			if (!double.IsNaN(row.Height))
			{
				height = row.Height;
			}
		    else
		    {
			    Bounds bounds = getBounds(row);
			    height = bounds.Height;
		    }

		    // Follows the same pattern as UpdateColumnWidth, except that NaN heights are read from
		    // the row's own bounds.
		    var newHeight = System.Math.Max(0, height + topDelta);
			row.Height = (int)newHeight;

			return newHeight - height;
		}
    }
}
