using System;
using System.CodeDom.Compiler;

namespace Infragistics.Models.Data
{
	/// <summary>
	/// Indicates the kind of data represented by <see cref="DataType"/> instances.
	/// </summary>
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class DataTypeKindDataType
	{
		public static readonly DataEnumType Instance = new DataEnumType("Infragistics.Models.Data", "DataTypeKind", typeof(DataTypeKind), t => DataTypeKind.PrimitiveType, false)
		{
			Values =
			{
				new DataEnumValue("PrimitiveType", (Int32) DataTypeKind.PrimitiveType),
				new DataEnumValue("CompositeType", (Int32) DataTypeKind.CompositeType),
				new DataEnumValue("Enum", (Int32) DataTypeKind.Enum),
				new DataEnumValue("Bindings", (Int32) DataTypeKind.Bindings),
				new DataEnumValue("ViewModel", (Int32) DataTypeKind.ViewModel),
			}
		};
	}
}
