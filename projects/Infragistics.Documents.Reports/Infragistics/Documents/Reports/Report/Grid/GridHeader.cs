using System;
namespace Infragistics.Documents.Reports.Report.Grid {

	/// <summary>
	/// A header is a row whose Repeat flag chooses between the first block only and every block the
	/// grid produces.
	/// </summary>
	internal class GridHeader : GridRow, IGridHeader {

		/// <summary>
		/// Defines if header must be repeated on each page.
		/// </summary>
		private bool _repeat;

		public GridHeader(Report report, Grid grid)
			 : base(report, grid) {
		}

		public override void Process(Visitor visitor) {
			//Process entries.
			visitor.Process(this);
			//Cells.
			foreach (GridCell cell in _cells) {
				cell.Process(visitor);
			}
			//Process entries.
			visitor.Exit(this);
		}

		public override ElementType Type {
			get { return ElementType.GridHeader; }
		}

		/// <summary>
		/// When false, Grid measures the header only while no body block has been emitted yet.
		/// </summary>
		public bool Repeat {
			get { return _repeat; }
			set { _repeat = value; }
		}
	}
}
