/*
 * Holds header settings, a Repeat flag and vertical margins, plus a cell pattern. Apply sets both
 * values on the header, then runs the cell pattern over each of its cells.
 */
using System;




namespace Infragistics.Documents.Reports.Report.Grid
{
	public class GridHeaderPattern
	{
		private bool				_repeat = false;
		private VerticalMargins		_margins= null;
		private GridCellPattern		_cell 	= null;

		public GridHeaderPattern()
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
		Repeat
		{
			get
			{
				return this._repeat;
			}

			set
			{
				this._repeat = value;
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
		Apply(IGridHeader header)
		{
			if (header == null) throw new  System.ArgumentNullException("header");

			header.Repeat 		= this._repeat;
			header.Margins		= this._margins;

			// The cast requires a GridHeader; any other IGridHeader throws here, after Repeat and
			// Margins were already assigned.
			foreach (var cell_ in ((GridHeader) header).Cells)
			{
				this._cell.Apply(cell_);
			}
		}
	}
}
