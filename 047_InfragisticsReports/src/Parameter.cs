namespace Infragistics.Reports
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    /// <summary>
    /// A parameter of a report definition: its type, default value and the values the user may pick from.
    /// </summary>
    public class Parameter : DataObject
    {
        public static readonly new DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "Parameter", DataTypeKind.Entity, typeof(Parameter), typeof(DataObject), null, t => new Parameter(), DataMembers.Of("Name", "DisplayName", "DataType", "DefaultValue", "Nullable", "AllowBlank", "Hidden", "ValidValues"), null);

        public Parameter()
        {
            this.DataType = typeof(string);
            this.DefaultValue = string.Empty;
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
    public class ParameterValidValues : DataObject
    {
        public static readonly DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "ParameterValidValues", DataTypeKind.Entity, typeof(ParameterValidValues), typeof(DataObject), null, t => new ParameterValidValues(), DataMembers.Of("ParameterValues", "DataSourceReference"), null);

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
    public class ParameterValidValue : DataObject
    {
        public static readonly DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "ParameterValidValue", DataTypeKind.Entity, typeof(ParameterValidValue), typeof(DataObject), null, t => new ParameterValidValue(), DataMembers.Of("Value", "Label"), null);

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

        public object Value { get; set; }

        public string Label { get; set; }
    }

    /// <summary>
    /// The data source whose records give the values of a parameter, and the members that hold value and label.
    /// </summary>
    public class ParameterDataSourceReference : DataObject
    {
        public static readonly DataType DataTypeInstance
            = new DataType("Infragistics.Reports", "ParameterDataSourceReference", DataTypeKind.Entity, typeof(ParameterDataSourceReference), typeof(DataObject), null, t => new ParameterDataSourceReference(), DataMembers.Of("DataSourceName", "ValueMember", "LabelMember"), null);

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

        public string DataSourceName { get; set; }

        public string ValueMember { get; set; }

        public string LabelMember { get; set; }
    }
}
