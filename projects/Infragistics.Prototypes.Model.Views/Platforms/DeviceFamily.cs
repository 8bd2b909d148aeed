using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views.Platforms
{
	/// <summary>
	/// The family of platforms a device belongs to.
	/// </summary>
	public enum DeviceFamily
	{
		None,
		Browser,
		iOS,
		Native,
		Other
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Infragistics.Models.Data.Language", "1.0.0.0")]
	public static class DeviceFamilyDataType
	{
		public static readonly DataEnumType Instance = new DataEnumType(
			"Infragistics.Prototypes.Model.Views.Platforms",
			"DeviceFamily",
			typeof(DeviceFamily),
			t => DeviceFamily.None,
			false);
		static DeviceFamilyDataType()
		{
			DataEnumType type = Instance;
			type.Values.Capacity = 5;
			type.Values.Add(new DataEnumValue("None", 0));
			type.Values.Add(new DataEnumValue("Browser", 1));
			type.Values.Add(new DataEnumValue("iOS", 2));
			type.Values.Add(new DataEnumValue("Native", 3));
			type.Values.Add(new DataEnumValue("Other", 4));
		}
	}
}
