namespace Infragistics.Reports
{
    using System.Linq;
    using Infragistics.Models.Data;

    /// <summary>
    /// The root of a report definition: its sections, groups, data sources and page settings.
    /// </summary>
    public class Report : ReportItem, IDataRegion
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Report", DataTypeKind.Entity, typeof(Report), typeof(ReportItem), null, t => new Report(), DataMembers.Of("Sections", "Version", "DataSourceName", "DataSources", "Groups", "Parameters"), null);

        private DataCollection<Section> _sections;
        private DataCollection<Group> _groups;
        private DataCollection<DataSource> _dataSources;
        private DataCollection<Filter> _filters;
        private DataCollection<SortExpression> _sortExpressions;
        private DataCollection<Parameter> _parameters;

        public Report()
        {
            this.PageSettings = new PageSettings();
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Gets or sets the paper, orientation and margins of the report's pages.
        /// </summary>
        public PageSettings PageSettings { get; set; }

        /// <summary>
        /// Gets or sets the name of the data source the report body repeats over; empty for a report without data.
        /// </summary>
        public string DataSourceName { get; set; }

        /// <summary>
        /// Gets or sets the version of the definition format, which the report loader checks in a definition file.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the settings of the report's design surface; null when the report has none.
        /// </summary>
        public DesignTimeSettings DesignTimeSettings { get; set; }

        bool IDataRegion.InvoiceMode
        {
            get { return false; }
        }

        ReportItem IDataRegion.ReportItem
        {
            get { return this; }
        }

        public DataCollection<Section> Sections
        {
            get { return this._sections ?? (this._sections = this.CreateChildren<Section>()); }
        }

        public DataCollection<Group> Groups
        {
            get { return this._groups ?? (this._groups = new DataCollection<Group>()); }
        }

        public DataCollection<DataSource> DataSources
        {
            get { return this._dataSources ?? (this._dataSources = new DataCollection<DataSource>()); }
        }

        /// <summary>
        /// Gets the margins of the report's pages.
        /// </summary>
        public Margin Margin
        {
            get { return this.PageSettings.Margin; }
        }

        /// <summary>
        /// Gets the images kept in the report definition.
        /// </summary>
        public System.Collections.Generic.List<EmbeddedImage> EmbeddedImages
        {
            get { return this._embeddedImages ?? (this._embeddedImages = new System.Collections.Generic.List<EmbeddedImage>()); }
        }

        private System.Collections.Generic.List<EmbeddedImage> _embeddedImages;

        public DataCollection<Parameter> Parameters
        {
            get { return this._parameters ?? (this._parameters = new DataCollection<Parameter>()); }
        }

        /// <summary>
        /// Checks that the page header and footer leave room for the body on a page.
        /// </summary>
        public bool ValidateSectionsSize()
        {
            var pageHeight = this.PageSettings.OrientedHeight.InPixels - this.PageSettings.Margin.Top.InPixels - this.PageSettings.Margin.Bottom.InPixels;
            var pageSectionsHeight = this.Sections.OfType<PageSection>().Where(s => s.Visible).Sum(s => s.Height.InPixels);
            return pageSectionsHeight < pageHeight;
        }

        public DataCollection<Filter> Filters
        {
            get { return this._filters ?? (this._filters = new DataCollection<Filter>()); }
        }

        public DataCollection<SortExpression> SortExpressions
        {
            get { return this._sortExpressions ?? (this._sortExpressions = new DataCollection<SortExpression>()); }
        }
    }
}
