namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A processed row of a table: its cells.
    /// </summary>
    public class TableRecord : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "TableRecord", DataTypeKind.Entity, typeof(TableRecord), typeof(ReportItem), null, t => new TableRecord(null), DataMembers.Of("RelatedRow", "Row", "IsTableHeader", "ColumnsCount", "Fields"), null);

        public TableRecord(TabularRow relatedRow)
            : base(null)
        {
            this.RelatedRow = relatedRow;
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        private DataCollection<TableRecordField> _fields;

        /// <summary>
        /// Gets or sets the index of the row of the table definition the record was processed from.
        /// </summary>
        public int Row { get; set; }

        /// <summary>
        /// Gets the row definition the record was processed from.
        /// </summary>
        public TabularRow RelatedRow { get; private set; }

        public bool IsTableHeader { get; set; }

        public int ColumnsCount { get; set; }

        /// <summary>
        /// The height the record needs for its fields, measured with the rows its fields span.
        /// </summary>
        internal double maxHeight;

        public DataCollection<TableRecordField> Fields
        {
            get { return this._fields ?? (this._fields = this.CreateChildren<TableRecordField>()); }
        }

        public override ReportItem CreateNewEmptyReportItemBasedOn()
        {
            var copy = (TableRecord)base.CreateNewEmptyReportItemBasedOn();
            copy._fields = null;
            return copy;
        }

        public override void Accept(IReportItemVisitor visitor, IVisited visited)
        {
            visitor.VisitEnter(this);
            foreach (var field in this.Fields)
            {
                visited.Accept(field);
            }

            visitor.VisitLeave(this);
        }
    }
}
