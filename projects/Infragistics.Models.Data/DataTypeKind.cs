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
		ViewModel,
		// Names that the generated model code gives the composite kind.
		Object = CompositeType,
		Class = CompositeType,
		Normal = CompositeType,
		Concrete = CompositeType,
		DataObject = CompositeType,
		Custom = CompositeType,
		Standard = CompositeType,
		Instance = CompositeType,
		Entity = CompositeType,
		Struct = CompositeType,
		// the older name of the bindings kind
		DataTypeBehavior = Bindings
	}
}
