namespace Infragistics.Reports
{
    using Infragistics.Models.Data;

    /// <summary>
    /// A band of a report definition: the items it holds are laid out within its height.
    /// </summary>
    public class Section : ReportItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Section", DataTypeKind.Entity, typeof(Section), typeof(ReportItem), null, t => new Section(), DataMembers.Of("Children"), null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public Section()
        {
            this.Visible = true;
            this.Background = new Color("#00FFFFFF");
        }

        /// <summary>
        /// Gets or sets the color the section is filled with.
        /// </summary>
        public Color Background { get; set; }

        /// <summary>
        /// Gets the items of the section.
        /// </summary>
        public DataCollection<ReportItem> Children
        {
            get { return this._children ?? (this._children = this.CreateChildren<ReportItem>()); }
        }

        private DataCollection<ReportItem> _children;
    }
}
