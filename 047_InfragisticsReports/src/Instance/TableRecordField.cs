namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A cell of a processed table record: the instance of the item the cell holds.
    /// </summary>
    public class TableRecordField : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "TableRecordField", DataTypeKind.Entity, typeof(TableRecordField), typeof(ReportItem), null, null, null, null);

        public TableRecordField(Reports.ReportItem relatedTableRecordField)
            : base(relatedTableRecordField)
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Gets or sets the instance of the item in the cell.
        /// </summary>
        public ReportItem Content { get; set; }

        public override void Accept(IReportItemVisitor visitor, IVisited visited)
        {
            visitor.VisitEnter(this);
            visited.Accept(this.Content);
            visitor.VisitLeave(this);
        }
    }
}
