/*
 * Supplies a grid's header row: instead of keeping its own per-column data, it returns each
 * column's CellData, builds a GridHeaderCell for every column and defaults to a light gray
 * background.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Design;
namespace Infragistics.Prototypes.Model.Views.Controls
{
    public partial class GridHeaderRow : GridRow
    {
		public override GridCellData GetData(string columnId, bool createIfNotExists, out bool created)
		{
			created = false;

			Grid grid = this.Grid;
			if (grid != null)
			{
				// Never creates data, so created stays false; null comes back when the row has no
				// grid or no column matches.
				GridColumn column = grid.Columns.FirstOrDefault(c => c.ColumnId == columnId);
				if (column != null)
					return column.CellData;
			}

			return null;
		}

		protected override GridCell CreateGridCell(GridColumn column)
		{
			return new GridHeaderCell() { Column = column };
		}

		protected override System.Windows.Media.Color GetDefaultBackground()
		{
			return Colors.LightGray;
		}
    }
}
