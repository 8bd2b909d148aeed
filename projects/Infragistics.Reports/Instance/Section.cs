namespace Infragistics.Reports.Instance
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A processed section: the instances of its items, placed in it.
    /// </summary>
    public class Section : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "Section", DataTypeKind.Entity, typeof(Section), typeof(ReportItem), null, t => new Section(), DataMembers.Of("Items", "HeaderAndFooter", "Continuation", "MeasuringRequired", "OverlappedHeight"), null);

        private DataCollection<ReportItem> _items;

        public Section()
            : base(null)
        {
        }

        public Section(Reports.Section relatedSection)
            : base(relatedSection)
        {
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Gets the section of the definition this instance was processed from.
        /// </summary>
        public Reports.Section RelatedSection
        {
            get { return (Reports.Section)this.RelatedReportItem; }
            set { this.RelatedReportItem = value; }
        }

        public DataCollection<ReportItem> Items
        {
            get { return this._items ?? (this._items = this.CreateChildren<ReportItem>()); }
        }

        /// <summary>
        /// Gets or sets whether the section is laid out between the page header and footer.
        /// </summary>
        public bool HeaderAndFooter { get; set; }

        /// <summary>
        /// Gets or sets whether the section continues one cut on a previous fragment.
        /// </summary>
        public bool Continuation { get; set; }

        /// <summary>
        /// Gets or sets whether items of the section may grow and must be measured.
        /// </summary>
        public bool MeasuringRequired { get; set; }

        /// <summary>
        /// Gets or sets the height of the part of the section that a previous page already showed.
        /// </summary>
        public double OverlappedHeight { get; set; }

        public override void Accept(IReportItemVisitor visitor, IVisited visited)
        {
            visitor.VisitEnter(this);
            foreach (var item in this.Items)
            {
                visited.Accept(item);
            }

            visitor.VisitLeave(this);
        }

        public override ReportItem CreateNewEmptyReportItemBasedOn()
        {
            var copy = (Section)base.CreateNewEmptyReportItemBasedOn();
            copy._items = null;
            return copy;
        }

        public override void Process(IPostProcessor postProcessor)
        {
            base.Process(postProcessor);
            foreach (var item in this.Items)
            {
                item.Process(postProcessor);
            }
        }
    }
}
