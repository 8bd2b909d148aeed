namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A page of the processed report: its sections placed within the page size.
    /// </summary>
    public class Page : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "Page", DataTypeKind.Entity, typeof(Page), typeof(ReportItem), null, t => new Page(), DataMembers.Of("PageNumber", "PageRow", "PageColumn", "HeaderAndFooter", "Sections"), null);

        private DataCollection<Section> _sections;

        private Page()
            : base(null)
        {
        }

        public Page(PageSettings pageSettings)
            : base(null)
        {
            this.WidthInPx = pageSettings.OrientedWidth.InPixels;
            this.HeightInPx = pageSettings.OrientedHeight.InPixels;
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public int PageNumber { get; set; }

        /// <summary>
        /// Gets or sets the row of the page when the report is wider than a page (1-based).
        /// </summary>
        public int PageRow { get; set; }

        public int PageColumn { get; set; }

        /// <summary>
        /// Gets or sets whether the page carries the page header and footer.
        /// </summary>
        public bool HeaderAndFooter { get; set; }

        public DataCollection<Section> Sections
        {
            get { return this._sections ?? (this._sections = this.CreateChildren<Section>()); }
        }

        public override void Accept(IReportItemVisitor visitor, IVisited visited)
        {
            visitor.VisitEnter(this);
            foreach (var item in this.Sections)
            {
                visited.Accept(item);
            }

            visitor.VisitLeave(this);
        }

        public override void Process(IPostProcessor postProcessor)
        {
            foreach (var section in this.Sections)
            {
                section.Process(postProcessor);
            }
        }

        public override string ToString()
        {
            return "Page " + this.PageNumber;
        }
    }
}
