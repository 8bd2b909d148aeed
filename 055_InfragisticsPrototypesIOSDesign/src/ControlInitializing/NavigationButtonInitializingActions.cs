/*
 * Sets the navigation button's iPhone-landscape height flag from the target device and returns the
 * default creation size unchanged.
 */
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.IOS.Design.ControlInitializing
{
	public class NavigationButtonInitializingActions : ControlInitializingActions
	{
        public override Size InitForDevice( DataObject obj, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize )
        {
			// The direct cast throws InvalidCastException if obj is not a NavigationButton.
			var button = (NavigationButton) obj;

			// The flag is true only for an iPhone in landscape and is reset to false on every
			// other device.
			button.HeightForIphoneLandscape = DeviceOrientation.Landscape == deviceInfo.Orientation && deviceInfo.IsIphone;

            return defaultCreationSize;
        }
    }
}
