using System.Windows;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.IOS.Design.ControlInit
{
	public class TabBarInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		public override System.Windows.Size InitForDevice( Infragistics.Models.Data.DataObject obj, Infragistics.Prototypes.Model.Views.Platforms.Device device, DeviceInfo deviceInfo, Infragistics.Prototypes.Model.Primitives.Dimensions viewportSize, Documents.Views.ViewDesignSurface.InsertKind insertKind, System.Windows.Size creationSize )
		{
			// Computed before the type check, so it is evaluated for any obj.
			bool isLandscapeIPhone6Plus = this.IsLandscapeIPhone6Plus(device, deviceInfo, viewportSize);

			var tabBar = obj as Model.TabBar;

			if (tabBar != null)
			{
				// Non-phones and landscape iPhone 6 Plus get fixed-width items. Only non-phones also
				// get the small strip and, for iOS7 bars, font size 13.
				if (!DeviceInfo.IsPhone(deviceInfo.Id) || isLandscapeIPhone6Plus)
				{
					tabBar.ItemsMode = TabBarItemsMode.Fixed;
					if (!isLandscapeIPhone6Plus)
					{
						tabBar.StripHeight = StripHeight.Small;
						
						if (tabBar is Model.IOS7.TabBar)
						{
							tabBar.FontSize = 13;
						}
					}
				}
			}

			// A swap keeps the incoming size. iOS takes the full viewport, and other devices take
			// the metadata size.
			if (insertKind != Documents.Views.ViewDesignSurface.InsertKind.Swap)
			{
				var controlMetaData = obj.GetDataType().GetMetadata<ControlDesignMetadata>(true);

				bool isIos = Infragistics.Prototypes.Model.Views.Platforms.Devices.IsIOS(deviceInfo.Id);

				// If the device is not ipad or Iphone (it is ApplePhone like HTC) then use the defined width and height
				creationSize = new System.Windows.Size(isIos ? viewportSize.Width : controlMetaData.Width, isIos ? viewportSize.Height : controlMetaData.Height);
			}

			return creationSize;
		}
	}
}
