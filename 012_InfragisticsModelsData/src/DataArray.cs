/*
 * Creates, once per element type T in the static constructor, the DataArrayType for T[], taking
 * T's catalog DataType as its type argument and a serializer built from it.
 */
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data
{
    public static class DataArray<T>
    {
        public static readonly DataType DataTypeInstance;
        static DataArray()
        {
            DataTypeInstance = new DataArrayType(typeof(DataArray<T>).Name, "DataArray<" + typeof(T).Name + ">", DataTypeKind.CompositeType, typeof(T[]), t => null);


            DataType subType = DataTypeCatalog.GetDataType(typeof(T));
            DataTypeInstance.TypeArguments = new[] { subType };

            DataTypeInstance.Serializer = DataArrayType.GetSerializer<T>(subType);
        }
    }
}
