using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Platforms;
namespace Infragistics.Prototypes.Model.Views.Platforms
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class InputKindDataType
	{
		public static readonly DataEnumType Instance = new DataEnumType(
			"Infragistics.Prototypes.Model.Views.Platforms",
			"InputKind",
			typeof(InputKind),
			t => InputKind.Any,
			false);
		static InputKindDataType()
		{
			DataEnumType type = Instance;

			type.Values.Capacity = 4;

			type.Values.Add(new DataEnumValue("Any", 0));

			type.Values.Add(new DataEnumValue("Keyboard", 1));

			type.Values.Add(new DataEnumValue("Mouse", 2));

			type.Values.Add(new DataEnumValue("Touch", 3));
		}
	}
}
