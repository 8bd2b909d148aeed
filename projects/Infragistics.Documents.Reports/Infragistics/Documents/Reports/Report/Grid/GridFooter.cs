using System;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.Grid
{
	/// <summary>
	/// Represents the footer of a grid.
	/// </summary>
	internal class GridFooter : GridRow, IGridFooter
	{
		#region Private members

		/// <summary>
		/// Whether to repeat the contents of the footer on every page.
		/// </summary>
		private bool _repeat;

		#endregion // Private members

        #region Constructor

        /// <summary>
        /// Initializes the GridFooter.
        /// </summary>
		public GridFooter(Report report, Grid grid) : base(report, grid)
		{
		}
        #endregion // Constructor

        #region Process
        /// <summary>
        /// Processes the element through a visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
		public override void Process(Visitor visitor)
		{
			// The visitor sees the footer, then each of its cells in order, then the exit call.
			visitor.Process(this);
			foreach (GridCell cell in _cells)
			{
				cell.Process(visitor);
			}
			visitor.Exit(this);
		}
		#endregion // Process

		#region Type

		/// <summary>
		/// Gets the element type. Serves to avoid reflection when type testing.
		/// </summary>
		public override ElementType Type
		{
			get
			{
				return ElementType.GridFooter;
			}
		}

		#endregion // Type

		#region Repeat

		/// <summary>
		/// Gets/sets whether to repeat the contents of the footer on every page.
		/// </summary>
		public bool Repeat
		{
			get
			{
				// This only stores the flag. Footer layout itself is the same as for an ordinary
				// row.
				return _repeat;
			}
			set
			{
				_repeat = value;
			}
		}

		#endregion // Repeat
	}
}
