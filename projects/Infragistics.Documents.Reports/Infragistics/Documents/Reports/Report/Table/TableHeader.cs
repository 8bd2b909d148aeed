/*
 * Acts as a table row variant whose new cells are styled from the table pattern's header cell, and
 * which reports the header element type. It keeps a Repeat flag for callers and visits its cells
 * between Process and Exit, as a plain row does.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Projection;

namespace Infragistics.Documents.Reports.Report.Table
{
	internal class TableHeader : TableRow, ITableHeader
	{
		private bool _repeat;

		public TableHeader(Report report, Table table)
			: base(report, table)
		{
		}

		public bool Repeat
		{
			get { return _repeat; }
			set { _repeat = value; }
		}

		override protected void ApplyPattern(ITableCell cell)
		{
			if (_table.Pattern != null)
				_table.Pattern.Header.Cell.Apply(cell);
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
			get { return ElementType.TableHeader; }
		}
	}
}
