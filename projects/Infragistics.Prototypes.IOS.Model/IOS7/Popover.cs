namespace Infragistics.Prototypes.IOS.Model.IOS7
{
	using DeviceBaseModel = Infragistics.Prototypes.IOS.Model.Popover;

	/// <summary>
	/// IOS7 popover; its DataType and default background are in Popover.Generated.cs.
	/// </summary>
	public partial class Popover : DeviceBaseModel
	{
	}
}
