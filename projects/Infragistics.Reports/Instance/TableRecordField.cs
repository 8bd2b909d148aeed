namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A cell of a processed table record: the instance of the item the cell holds.
    /// </summary>
    public class TableRecordField : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "TableRecordField", DataTypeKind.Entity, typeof(TableRecordField), typeof(ReportItem), null, t => new TableRecordField(), DataMembers.Of("Item", "Row", "RowSpan", "Column", "ColumnSpan"), null);

        public TableRecordField()
            : base(null)
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Gets or sets the instance of the item in the cell.
        /// </summary>
        public ReportItem Item { get; set; }

        public int Row { get; set; }

        public int RowSpan { get; set; }

        public int Column { get; set; }

        public int ColumnSpan { get; set; }

        public override void Accept(IReportItemVisitor visitor, IVisited visited)
        {
            visitor.VisitEnter(this);
            visited.Accept(this.Item);
            visitor.VisitLeave(this);
        }
    }
}
