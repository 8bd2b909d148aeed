namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A processed row of a table: its cells.
    /// </summary>
    public class TableRecord : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "TableRecord", DataTypeKind.Entity, typeof(TableRecord), typeof(ReportItem), null, null, null, null);

        public TableRecord(Reports.ReportItem relatedTableRecord)
            : base(relatedTableRecord)
        {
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
