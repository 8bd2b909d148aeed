using System.Windows;


using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Platforms;



namespace Infragistics.Prototypes.IOS.Design.ControlInitializing
{
	/// <summary>
	/// Sizes a toolbar dropped on a device screen; the Default insert kind keeps the caller's
	/// creation size unchanged.
	/// </summary>
	public class ToolbarInitializingActions : ControlInitializingActions
	{
		public const int IphoneLandscapeDefaultHeight = 33;
		public const int DefaultHeight = 45;
		public const int IPadDefaultWidthForLeftColumn = 320;

		public override Size InitForDevice(Infragistics.Models.Data.DataObject obj,
			DeviceInfo deviceInfo, Dimensions viewportSize,
			Documents.Views.ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
		{
			// Set default header height
			if (insertKind != Documents.Views.ViewDesignSurface.InsertKind.Default)
			{
				// Metadata width is the fallback used only when the device is not iOS.
				var metadata = obj.GetDataType().GetMetadata<ControlDesignMetadata>(true);
				var isIOS = Devices.IsIOS(deviceInfo.Id);

				// Set width to full width of view on iPhone, and to the left column width on iPad
				defaultCreationSize.Width = isIOS
					? (deviceInfo.IsIpad ? IPadDefaultWidthForLeftColumn : viewportSize.Width)
					: metadata.Width;

				// Set height in iPhone landscape mode to 33px
				defaultCreationSize.Height = deviceInfo.Orientation == DeviceOrientation.Landscape && deviceInfo.IsIphone
					? IphoneLandscapeDefaultHeight
					: DefaultHeight;
			}
			// Height is always 33 or 45 on non-default inserts, even on non-iOS devices.
			return defaultCreationSize;
		}
	}
}
