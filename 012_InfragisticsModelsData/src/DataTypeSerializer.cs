/*
 * Writes a DataType as its AssemblyQualifiedName and reads it back by passing that text to
 * DataTypeCatalog.GetDataType; the DataType argument is ignored in both directions.
 */
namespace Infragistics.Models.Data
{
    using System;
    using System.Windows;
    using System.Windows.Serialization;
    using Serialization;

    [CLSCompliant(false)]
    public class DataTypeSerializer : DataSerializer
    {
        public override object ObjectFromString(DataType type, string value)
        {
            return DataTypeCatalog.GetDataType(value, true);
        }

        public override string ObjectToString(DataType type, object obj)
        {
            return ((DataType)obj).AssemblyQualifiedName;
        }
    }
}
