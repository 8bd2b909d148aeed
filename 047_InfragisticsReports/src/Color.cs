namespace Infragistics.Reports
{
    /// <summary>
    /// A colour of the report model, kept as its text: a name ("White") or a hexadecimal value ("#FF0000", "#80FF0000").
    /// </summary>
    public struct Color
    {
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
