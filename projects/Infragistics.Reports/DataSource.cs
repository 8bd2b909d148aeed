namespace Infragistics.Reports
{
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    /// <summary>
    /// A data source of a report definition, named so that data regions and expressions can refer to it.
    /// </summary>
    public class DataSource : DataObject
    {
        public static readonly DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "DataSource", DataTypeKind.Entity, typeof(DataSource), typeof(DataObject), null, t => new DataSource(), DataMembers.Of("Name"), null);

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

        /// <summary>
        /// Gets or sets the name that data regions and expressions use to refer to the data source.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets the parameters of the data source's query, each set from an expression.
        /// </summary>
        public DataCollection<QueryParameter> Parameters
        {
            get { return this._parameters ?? (this._parameters = new DataCollection<QueryParameter>()); }
        }

        private DataCollection<QueryParameter> _parameters;

        /// <summary>
        /// Gets the conditions the records of the data source must meet.
        /// </summary>
        public DataCollection<Filter> Filters
        {
            get { return this._filters ?? (this._filters = new DataCollection<Filter>()); }
        }

        private DataCollection<Filter> _filters;

        public override string ToString()
        {
            return this.Name;
        }
    }
}
