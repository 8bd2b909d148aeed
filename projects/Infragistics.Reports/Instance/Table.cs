/*
 * Holds a processed table fragment: its records as child data, a clip offset, a column count, line
 * thicknesses and a continuation flag, plus column widths and row heights. The thicknesses are
 * copied from the definition at construction. Records are created lazily as children and are
 * dropped on an empty copy. Each record is visited between the table's enter and leave calls.
 */
namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A processed table: its records, clipped to the page column it shows.
    /// </summary>
    public class Table : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "Table", DataTypeKind.Entity, typeof(Table), typeof(ReportItem), null, t => new Table(null), DataMembers.Of("Records", "ClipX", "ColumnsCount", "GridLinesThickness", "BorderThickness", "Continuation"), null);

        public Table(Reports.Table relatedTable)
            : base(relatedTable)
        {
            // The model's factory passes null, which leaves both thicknesses at their defaults
            // until they are assigned.
            if (relatedTable != null)
            {
                this.GridLinesThickness = relatedTable.GridLinesThickness;
                this.BorderThickness = relatedTable.BorderThickness;
            }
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
            // Built through CreateChildren on first read, so this property never returns null.
            get { return this._records ?? (this._records = this.CreateChildren<TableRecord>()); }
        }

        public double ClipX { get; set; }

        public int ColumnsCount { get; set; }

        public Measure GridLinesThickness { get; set; }

        public Thickness BorderThickness { get; set; }

        /// <summary>
        /// Gets or sets whether the table continues one cut on a previous fragment.
        /// </summary>
        public bool Continuation { get; set; }

        /// <summary>
        /// Gets the widths of the columns and the heights of the row definitions, in pixels.
        /// </summary>
        public System.Collections.Generic.List<double> ColumnWidths { get; } = new System.Collections.Generic.List<double>();

        /// <summary>
        /// Each instance starts with its own empty lists for widths and heights.
        /// </summary>
        public System.Collections.Generic.List<double> RowHeights { get; } = new System.Collections.Generic.List<double>();

        public override ReportItem CreateNewEmptyReportItemBasedOn()
        {
            var copy = (Table)base.CreateNewEmptyReportItemBasedOn();
            // Clearing the field makes the copy start with no records, and its first read creates
            // a new collection.
            copy._records = null;
            return copy;
        }

        public override void Accept(IReportItemVisitor visitor, IVisited visited)
        {
            visitor.VisitEnter(this);
            foreach (var record in this.Records)
            {
                // Each record goes through visited.Accept, so its visit nests between the table's
                // VisitEnter and VisitLeave.
                visited.Accept(record);
            }

            visitor.VisitLeave(this);
        }
    }
}
