using Size = System.Windows.Size;

using Infragistics.Models.Data;

using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Shapes;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Operations;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.ControlInit
{
	/// <summary>
	/// On drop, gives AdvancedSettings rounded corners on iPhone and square corners elsewhere. The
	/// size is never changed.
	/// </summary>
	public class AdvancedSettingsInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		/// <summary>
		/// Sets the values of the control's properties as soon as it is dropped on the DesignSurface.
		/// </summary>
		/// <param name="deviceInfo">DeviceInfo about device being designed.</param>
		/// <param name="viewportSize">Size of the viewer on the device. Use this to set the size if you wish the controls to fill specific sizing areas.</param>
		/// <param name="insertKind">The insert kind.</param>
		/// <param name="defaultCreationSize">The default creation size.</param>
		public override Size InitForDevice(DataObject obj, Device device, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
		{
			// Any object that is not AdvancedSettings is left untouched. The default size is still
			// returned for it.
			AdvancedSettings advancedSettings = obj as AdvancedSettings;
			if (advancedSettings != null)
			{
				// Set CornerRadius accordingly to device.
				advancedSettings.CornerRadius = DeviceInfo.IsIphone(deviceInfo.Id) ? new CornerRadius(8.0) : new CornerRadius(0.0);
			}

			// The size passed in is returned unchanged for every device and insert kind.
			return defaultCreationSize;
		}
	}
}
