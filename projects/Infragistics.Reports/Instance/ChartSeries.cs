namespace Infragistics.Reports.Instance
{
    using System.Collections;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    /// <summary>
    /// A series of a processed chart with the records it plots.
    /// </summary>
    public class ChartSeries : DataObject
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports.Instance", "ChartSeries", DataTypeKind.Entity, typeof(ChartSeries), typeof(DataObject), null, t => new ChartSeries(null), DataMembers.Of("RelatedSeries", "DataMapping", "ReportDataSourceId"), null);

        public ChartSeries(Reports.Series relatedSeries)
        {
            this.RelatedSeries = relatedSeries;
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        protected override void WriteValues(IDataPropertyWriter writer)
        {
            DataMembers.Write(this, writer);
            base.WriteValues(writer);
        }

        protected override object GetValue(DataProperty property, bool createDefaultInstance)
        {
            object value;
            return DataMembers.TryGet(this, property, out value) ? value : base.GetValue(property, createDefaultInstance);
        }

        protected override void SetValue(DataProperty property, object value)
        {
            if (!DataMembers.TrySet(this, property, value))
            {
                base.SetValue(property, value);
            }
        }

        public IEnumerable DataSource { get; set; }

        /// <summary>
        /// Gets the series of the definition this one was processed from.
        /// </summary>
        public Reports.Series RelatedSeries { get; private set; }

        /// <summary>
        /// Gets or sets how the records' fields map to the values plotted.
        /// </summary>
        public string DataMapping { get; set; }

        /// <summary>
        /// Gets or sets the id of the data source instance whose records the series plots.
        /// </summary>
        public System.Guid ReportDataSourceId { get; set; }
    }
}
