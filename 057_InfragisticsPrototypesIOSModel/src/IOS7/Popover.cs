namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	using DeviceBaseModel = Infragistics.Prototypes.IOS.Model.Popover;

	/// <summary>
	/// IOS7 popover adds nothing and keeps the legacy DataType, since GetDataType is not
	/// overridden.
	/// </summary>
	public class Popover : DeviceBaseModel
	{
	}
}
