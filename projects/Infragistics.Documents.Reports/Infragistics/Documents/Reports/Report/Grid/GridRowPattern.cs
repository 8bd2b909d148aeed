/*
 * Holds vertical margins and a cell pattern for grid rows; Apply sets the row's margins and then
 * applies the cell pattern to each of its cells.
 */
using System;




namespace Infragistics.Documents.Reports.Report.Grid
{
	public class GridRowPattern
	{
		private VerticalMargins		_margins= null;
		private GridCellPattern		_cell 	= null;

		public GridRowPattern()
		{
			this._margins	= new VerticalMargins();
			this._cell 		= new GridCellPattern();
		}

		public GridCellPattern
		Cell
		{
			get
			{
				return this._cell;
			}
		}

		public VerticalMargins
		Margins
		{
			get
			{
				return this._margins;
			}

			set
			{
				if (value == null) throw new ArgumentNullException();

				this._margins = value;
			}
		}

		public void
		Apply(IGridRow row)
		{
			if (row == null) throw new  System.ArgumentNullException("row");

			row.Margins 		= this._margins;

			// The cast requires a GridRow; any other IGridRow throws here, after its margins were
			// already set.
			foreach (var cell_ in ((GridRow) row).Cells)
			{
				this._cell.Apply(cell_);
			}
		}
	}
}
