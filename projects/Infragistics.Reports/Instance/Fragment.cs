namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A run of processed sections, at most a page high, that the paginator cuts into pages.
    /// </summary>
    public class Fragment : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "Fragment", DataTypeKind.Entity, typeof(Fragment), typeof(ReportItem), null, t => new Fragment(), DataMembers.Of("Position", "HeaderAndFooter", "Items"), null);

        private DataCollection<ReportItem> _items;

        public Fragment()
            : base(null)
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Gets or sets the 1-based position of the fragment in the report.
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Gets or sets whether the fragment's sections are laid out between the page header and footer.
        /// </summary>
        public bool HeaderAndFooter { get; set; }

        public DataCollection<ReportItem> Items
        {
            get { return this._items ?? (this._items = this.CreateChildren<ReportItem>()); }
        }

        public override void Accept(IReportItemVisitor visitor, IVisited visited)
        {
            visitor.VisitEnter(this);
            foreach (var item in this.Items)
            {
                visited.Accept(item);
            }

            visitor.VisitLeave(this);
        }

        public override void Process(IPostProcessor postProcessor)
        {
            foreach (var item in this.Items)
            {
                item.Process(postProcessor);
            }
        }
    }
}
