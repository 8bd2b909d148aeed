namespace Infragistics.Reports
{
    /// <summary>
    /// A colour of the report model, kept as its text: a name ("White") or a hexadecimal value ("#FF0000", "#80FF0000").
    /// </summary>
    public struct Color
    {
        public static readonly Infragistics.Models.Data.DataType DataTypeInstance = new Infragistics.Models.Data.DataType("Infragistics.Reports", "Color", Infragistics.Models.Data.DataTypeKind.CompositeType, typeof(Color), typeof(System.ValueType), null, t => new Color(), null, new TextDataSerializer());

        public Color(string value)
            : this()
        {
            DataContract.NotNull(value, "value");
            this.Value = value;
        }

        public string Value { get; private set; }

        public override string ToString()
        {
            return this.Value;
        }
    }
}
