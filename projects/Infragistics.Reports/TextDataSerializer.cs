namespace Infragistics.Reports
{
    using System;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    /// <summary>
    /// Writes a value type of the report model (a measure, a colour, a thickness) as its text and reads it back through
    /// the constructor that parses that text.
    /// </summary>
    internal sealed class TextDataSerializer : DataSerializer
    {
        public override object ObjectFromString(DataType type, string value)
        {
            return string.IsNullOrEmpty(value) ? Activator.CreateInstance(type.InstanceType) : Activator.CreateInstance(type.InstanceType, value);
        }

        public override string ObjectToString(DataType type, object obj)
        {
            return Convert.ToString(obj) ?? string.Empty;
        }
    }
}
