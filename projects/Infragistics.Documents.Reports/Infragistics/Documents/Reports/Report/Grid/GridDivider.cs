using System;
using Infragistics.Documents.Reports.Report;
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.Grid
{
	/// <summary>
	/// Represents a divider row in a grid.
	/// </summary>
	internal class GridDivider : GridRow, IGridDivider
	{
		#region Private members

		/// <summary>
		/// Contains whether a stop is enabled between the two level of items
		/// </summary>
		private bool _inner;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes the GridDivider.
		/// </summary>
		public GridDivider(Report report, Grid grid) : base(report, grid)
		{
		}
        #endregion // Constructor

        #region ApplyPattern

        /// <summary>
        /// Applies the pattern to a new cell.
        /// </summary>
        /// <param name="cell">The new cell.</param>
		protected override void ApplyPattern(IGridCell cell)
		{
			// Divider cells take the divider pattern instead of the row pattern, and nothing is
			// applied when the grid has no pattern.
			if (_grid.Pattern != null)
				_grid.Pattern.Divider.Cell.Apply(cell);
		}
		#endregion // ApplyPattern

		#region Process
		/// <summary>
		/// Processes the element through a visitor.
		/// </summary>
		/// <param name="visitor">The visitor.</param>
		public override void Process(Visitor visitor)
		{
			// The visitor sees the divider, then each of its cells in order, then the exit call.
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
				return ElementType.GridDivider;
			}
		}

		#endregion // Type

		#region Inner

		/// <summary>
		/// Returns whether a stop is enabled between the two level of items.
		/// </summary>
		public bool Inner
		{
			get
			{
				return _inner;
			}
			set
			{
				_inner = value;
			}
		}

		#endregion // Inner
	}
}
