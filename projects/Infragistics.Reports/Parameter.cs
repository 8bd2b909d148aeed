namespace Infragistics.Reports
{
    using System;
    using Infragistics.Models.Data;

    /// <summary>
    /// A parameter of a report definition: its type, default value and the values the user may pick from.
    /// </summary>
    public class Parameter : ModelItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Parameter", DataTypeKind.Entity, typeof(Parameter), typeof(ModelItem), null, t => new Parameter(), DataMembers.Of("Name", "DisplayName", "DataType", "DefaultValue", "Nullable", "AllowBlank", "Hidden", "ValidValues"), null);

        public Parameter()
        {
            this.DataType = typeof(string);
            this.DefaultValue = string.Empty;
        }

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string Name { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the type of the parameter's values.
        /// </summary>
        public Type DataType { get; set; }

        /// <summary>
        /// Gets or sets the default value, a text in the invariant culture (several values are separated by commas).
        /// </summary>
        public object DefaultValue { get; set; }

        public bool Nullable { get; set; }

        public bool AllowBlank { get; set; }

        public bool Hidden { get; set; }

        /// <summary>
        /// Gets or sets the values the user may pick from; null when any value goes.
        /// </summary>
        public ParameterValidValues ValidValues { get; set; }
    }

    /// <summary>
    /// The values a parameter may take: listed, or read from a data source.
    /// </summary>
    public class ParameterValidValues : ModelItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "ParameterValidValues", DataTypeKind.Entity, typeof(ParameterValidValues), typeof(ModelItem), null, t => new ParameterValidValues(), DataMembers.Of("ParameterValues", "DataSourceReference"), null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        private DataCollection<ParameterValidValue> _parameterValues;

        public DataCollection<ParameterValidValue> ParameterValues
        {
            get { return this._parameterValues ?? (this._parameterValues = new DataCollection<ParameterValidValue>()); }
        }

        public ParameterDataSourceReference DataSourceReference { get; set; }
    }

    /// <summary>
    /// A listed value of a parameter with its label; either may be an expression (starting with '=').
    /// </summary>
    public class ParameterValidValue : ModelItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "ParameterValidValue", DataTypeKind.Entity, typeof(ParameterValidValue), typeof(ModelItem), null, t => new ParameterValidValue(), DataMembers.Of("Value", "Label"), null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public object Value { get; set; }

        public string Label { get; set; }
    }

    /// <summary>
    /// The data source whose records give the values of a parameter, and the members that hold value and label.
    /// </summary>
    public class ParameterDataSourceReference : ModelItem
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "ParameterDataSourceReference", DataTypeKind.Entity, typeof(ParameterDataSourceReference), typeof(ModelItem), null, t => new ParameterDataSourceReference(), DataMembers.Of("DataSourceName", "ValueMember", "LabelMember"), null);

        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        public string DataSourceName { get; set; }

        public string ValueMember { get; set; }

        public string LabelMember { get; set; }
    }
}
