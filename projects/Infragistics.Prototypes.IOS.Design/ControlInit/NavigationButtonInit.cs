/*
 * Flags a navigation button for iPhone landscape height when it is inserted, leaving the creation
 * size untouched.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.IOS.Design.ControlInit
{
	public class NavigationButtonInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		public override System.Windows.Size InitForDevice( DataObject obj, Infragistics.Prototypes.Model.Views.Platforms.Device device, Infragistics.Prototypes.Model.Platforms.DeviceInfo deviceInfo, Infragistics.Prototypes.Model.Primitives.Dimensions viewportSize, Documents.Views.ViewDesignSurface.InsertKind insertKind, System.Windows.Size defaultCreationSize )
		{
			// The cast throws if obj is not a NavigationButton.
			var navigationBarButton = (NavigationButton)obj;

			// The flag is assigned on every call, so it is true only for an iPhone in landscape,
			// and a portrait or non-iPhone insert clears it.
			navigationBarButton.HeightForIphoneLandscape = deviceInfo.Orientation == DeviceOrientation.Landscape && DeviceInfo.IsIphone(deviceInfo.Id);
			
			return defaultCreationSize;
		}
	}
}
