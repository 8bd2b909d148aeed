namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A processed table: its records, clipped to the page column it shows.
    /// </summary>
    public class Table : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "Table", DataTypeKind.Entity, typeof(Table), typeof(ReportItem), null, null, null, null);

        public Table(Reports.Table relatedTable)
            : base(relatedTable)
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        private DataCollection<TableRecord> _records;

        public Reports.Table RelatedTable
        {
            get { return (Reports.Table)this.RelatedReportItem; }
        }

        public DataCollection<TableRecord> Records
        {
            get { return this._records ?? (this._records = this.CreateChildren<TableRecord>()); }
        }

        public double ClipX { get; set; }

        public override ReportItem CreateNewEmptyReportItemBasedOn()
        {
            var copy = (Table)base.CreateNewEmptyReportItemBasedOn();
            copy._records = null;
            return copy;
        }

        public override void Accept(IReportItemVisitor visitor, IVisited visited)
        {
            visitor.VisitEnter(this);
            foreach (var record in this.Records)
            {
                visited.Accept(record);
            }

            visitor.VisitLeave(this);
        }
    }
}
