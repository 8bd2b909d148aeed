/*
 * Holds cell style settings and assigns them to an IGridCell through Apply. Alignment and borders
 * are created in the constructor, and their setters refuse null. Paddings and background are
 * created only when their getters are first read.
 */
using System;




namespace Infragistics.Documents.Reports.Report.Grid
{
	public class GridCellPattern
	{
		private ContentAlignment    _alignment 	= null;
		private Borders             _borders   	= null;
		private Paddings            _paddings 	= null;
		private Background          _background 	= null;

		public GridCellPattern()
		{
			this._alignment	= new ContentAlignment();
			this._borders 	= new Borders();
		}

		public ContentAlignment
		Alignment
		{
			get
			{
				return this._alignment;
			}

			set
			{
				if (value == null) throw new ArgumentNullException();

				this._alignment = value;
			}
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

		public void
		Apply(IGridCell cell)
		{
			if (cell == null) throw new  System.ArgumentNullException("cell");

			// Apply reads the fields directly, so paddings or background never read through their
			// getters reach the cell as null, and the same object references go to every cell this
			// pattern is applied to.
			cell.Alignment 	= this._alignment;
			cell.Borders 	= this._borders;
			cell.Paddings	= this._paddings;
			cell.Background	= this._background;
		}
	}
}
