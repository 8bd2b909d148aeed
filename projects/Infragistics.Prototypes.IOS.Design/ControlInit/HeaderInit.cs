/*
 * Chooses a header's default font size for the device, then lets ToolbarInit size it. Headers of
 * the IOS7 type get 16; other headers get 16 in iPhone landscape and 19 otherwise.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Platforms;

namespace Infragistics.Prototypes.IOS.Design.ControlInit
{
	public class HeaderInit : ToolbarInit
	{
		public static void SetDefaultFontSize(Header header, DeviceInfo deviceInfo, bool onlyIfAlreadyHasDefault)
		{
			int fontSize;
			int otherDefaultFontSize;

			if (header is Model.IOS7.Header)
			{
				fontSize = 16;
				otherDefaultFontSize = 16;
			}
			else if (deviceInfo.Orientation == DeviceOrientation.Landscape && DeviceInfo.IsIphone(deviceInfo.Id))
			{
				fontSize = 16;
				otherDefaultFontSize = 19;
			}
			else
			{
				fontSize = 19;
				otherDefaultFontSize = 16;
			}

			// In restricted mode only a size equal to the other layout's default is replaced: for
			// example 19 in iPhone landscape becomes 16, while a user's 14 is kept.
			if (!onlyIfAlreadyHasDefault || header.FontSize == otherDefaultFontSize)
			{
				header.FontSize = fontSize;
			}
		}

		public override System.Windows.Size InitForDevice( DataObject obj, Infragistics.Prototypes.Model.Views.Platforms.Device device, DeviceInfo deviceInfo, Infragistics.Prototypes.Model.Primitives.Dimensions viewportSize, Documents.Views.ViewDesignSurface.InsertKind insertKind, System.Windows.Size defaultCreationSize )
		{
			SetDefaultFontSize((Header)obj, deviceInfo, false);

			return base.InitForDevice(obj, device, deviceInfo, viewportSize, insertKind, defaultCreationSize);
		}
	}
}
