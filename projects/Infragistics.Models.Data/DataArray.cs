using System.Linq;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// Generic accessor for accessing the data type used for arrays of a specific type.
	/// </summary>
	/// <typeparam name="T">The type for the array being represented.</typeparam>
	public static class DataArray<T>
	{
		/// <summary>
		/// The <see cref="DataType"/> for the array type being represented.
		/// </summary>
		public static readonly DataType DataTypeInstance = new DataArrayType(
			typeof(DataArray<T>).Name,
			string.Concat("DataArray<", typeof(T).Name, ">"),
			DataTypeKind.CompositeType,
			typeof(T[]),
			_ => null
			);

		/// <summary>
		/// Type arguments and the serializer are set here, after the field initializer has built
		/// the instance, because they depend on the catalog entry for T.
		/// </summary>
		static DataArray()
		{
			var itemType = DataTypeCatalog.GetDataType(typeof(T));
			DataArray<T>.DataTypeInstance.TypeArguments = new DataType[] { itemType };
			DataArray<T>.DataTypeInstance.Serializer = DataArrayType.GetSerializer<T>(itemType);
		}
	}
}
