/*
 * Bundles the style settings for a whole grid and pushes them onto an IGrid in one Apply call. It
 * owns one sub-pattern each for columns, header, footer, divider and rows. These are all created
 * in the constructor and exposed read-only, so callers adjust them in place. Apply works in a
 * fixed order: every column, then the header, footer and divider, then the grid's own borders,
 * margins, paddings and background, and finally every row, where each row pattern also styles that
 * row's cells.
 */
using System;




namespace Infragistics.Documents.Reports.Report.Grid
{
	public class GridPattern
	{
		private	GridColumnPattern	_column 	= null;
		private GridHeaderPattern	_header 	= null;
		private GridFooterPattern	_footer 	= null;
		private GridDividerPattern	_divider 	= null;
		private Borders 			_borders 	= null;
		private Margins 			_margins 	= null;
		private Paddings			_paddings 	= null;
		private Background 			_background	= null;
		private	GridRowPattern		_row 		= null;

		public GridPattern()
		{
			this._column	= new GridColumnPattern();
			this._header	= new GridHeaderPattern();
			this._footer	= new GridFooterPattern();
			this._divider	= new GridDividerPattern();
			this._borders	= new Borders();
			this._row		= new GridRowPattern();
		}

		public Background
		Background
		{
			get
			{
				if (this._background == null) this._background = new Background();

				return this._background;
			}

			set
			{
				this._background = value;
			}
		}

		public Borders
		Borders
		{
			get
			{
				return this._borders;
			}

			set
			{
				if (value == null) throw new ArgumentNullException();

				this._borders = value;
			}
		}

		public GridColumnPattern
		Column
		{
			get
			{
				return this._column;
			}
		}

		public GridDividerPattern
		Divider
		{
			get
			{
				return this._divider;
			}
		}

		public GridFooterPattern
		Footer
		{
			get
			{
				return this._footer;
			}
		}

		public GridHeaderPattern
		Header
		{
			get
			{
				return this._header;
			}
		}

		public Paddings
		Paddings
		{
			get
			{
				if (this._paddings == null) this._paddings = new Paddings();
				return this._paddings;
			}

			set
			{
				this._paddings = value;
			}
		}

		public GridRowPattern
		Row
		{
			get
			{
				return this._row;
			}
		}

		public Margins
		Margins
		{
			get
			{
				if (this._margins == null) this._margins = new Margins();

				return this._margins;
			}

			set
			{
				this._margins = value;
			}
		}

		public void
		Apply(IGrid grid)
		{
			if (grid == null) throw new  System.ArgumentNullException("grid");

			// The cast happens before anything is changed, so an IGrid that is not a Grid throws
			// without being touched.
			var g_ = (Grid) grid;
			foreach (var column_ in g_.Columns)
			{
				this._column.Apply(column_);
			}

			this._header.Apply(grid.Header);
			this._footer.Apply(grid.Footer);
			this._divider.Apply(grid.Divider);

			grid.Borders 		= this._borders;
			// Margins, paddings and background are read from their fields, so any not yet read
			// through their getters are passed as null.
			grid.Margins 		= this._margins;
			grid.Paddings 		= this._paddings;
			grid.Background 	= this._background;

			foreach (var row_ in g_.Rows)
			{
				this._row.Apply(row_);
			}
		}
	}
}
