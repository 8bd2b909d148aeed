using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Platforms;
namespace Infragistics.Prototypes.Model.Views.Platforms
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class DeviceKindDataType
	{
		public static readonly DataEnumType Instance = new DataEnumType(
			"Infragistics.Prototypes.Model.Views.Platforms",
			"DeviceKind",
			typeof(DeviceKind),
			t => DeviceKind.Desktop,
			false);
		static DeviceKindDataType()
		{
			DataEnumType type = Instance;

			type.Values.Capacity = 3;

			type.Values.Add(new DataEnumValue("Desktop", 0));

			type.Values.Add(new DataEnumValue("Tablet", 1));

			type.Values.Add(new DataEnumValue("Phone", 2));
		}
	}
}
