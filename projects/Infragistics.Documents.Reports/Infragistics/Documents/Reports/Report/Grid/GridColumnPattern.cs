/*
 * Holds horizontal margins for grid columns and assigns them to each IGridColumn passed to Apply;
 * the margins exist from construction and cannot be set to null.
 */
using System;




namespace Infragistics.Documents.Reports.Report.Grid
{
	public class GridColumnPattern
	{
		private HorizontalMargins _margins = null;

		public GridColumnPattern()
		{
			this._margins = new HorizontalMargins();
		}

		public HorizontalMargins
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
		Apply(IGridColumn column)
		{
			if (column == null) throw new  System.ArgumentNullException("column");

			column.Margins = this._margins;
		}
	}
}
