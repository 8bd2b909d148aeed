/*
 * Acts as a table row variant whose new cells are styled from the table pattern's divider cell
 * instead of the ordinary row cell, and which reports the divider element type. It stores an Inner
 * flag and visits its cells between Process and Exit, as any row does.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.Table
{
	internal class TableDivider : TableRow, ITableDivider
	{
		private bool _inner;

		public TableDivider(Report report, Table table)
			: base(report, table)
		{
		}

		public bool Inner
		{
			get { return _inner; }
			set { _inner = value; }
		}

		override protected void ApplyPattern(ITableCell cell)
		{
			if (_table.Pattern != null)
				_table.Pattern.Divider.Cell.Apply(cell);
		}

		public override void Process(Visitor visitor)
		{
			visitor.Process(this);

			foreach (TableCell cell in _cells)
			{
				cell.Process(visitor);
			}

			visitor.Exit(this);
		}

		public override ElementType Type
		{
			get { return ElementType.TableDivider; }
		}
	}
}
