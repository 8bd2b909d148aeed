using System;
using System.CodeDom.Compiler;


namespace Infragistics.Models.Data
{
	[GeneratedCode("Infragistics.Models.Data.Language", "1.0.0.0")]
	public enum DataTypeKind
	{
		PrimitiveType,
		CompositeType,
		Enum,
		Bindings,
		ViewModel
	}
}
