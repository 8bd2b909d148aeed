/*
 * Holds divider settings, an Inner flag and vertical margins, plus a cell pattern. Apply sets both
 * values on the divider, then runs the cell pattern over each of its cells.
 */
using System;




namespace Infragistics.Documents.Reports.Report.Grid
{
	public class GridDividerPattern
	{
		private bool				_inner 	= false;
		private VerticalMargins		_margins= null;
		private GridCellPattern		_cell 	= null;

		public GridDividerPattern()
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

		public bool
		Inner
		{
			get
			{
				return this._inner;
			}

			set
			{
				this._inner = value;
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
		Apply(IGridDivider divider)
		{
			if (divider == null) throw new  System.ArgumentNullException("divider");

			divider.Inner 		= this._inner;
			divider.Margins		= this._margins;

			// The cast requires a GridDivider; any other IGridDivider throws here, after Inner and
			// Margins were already assigned.
			foreach (var cell_ in ((GridDivider) divider).Cells)
			{
				this._cell.Apply(cell_);
			}
		}
	}
}
