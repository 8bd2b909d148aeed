using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.IOS.Design.ControlInit
{
	/// <summary>
	/// Sets the default toolbar size for the device. HeaderInit inherits this sizing.
	/// </summary>
	public class ToolbarInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		//the default height when added in landscape
		public const int IphoneLandscapeDefaultHeight = 33;

		//the default height when added in portrait
		public const int DefaultHeight = 45;

		/// <summary>
		/// Left-column widths, used instead of the full width on iPad and on landscape iPhone 6
		/// Plus.
		/// </summary>
		public const int IPadDefaultWidthForLeftColumn = 320;
		public const int IPhone6DefaultWidthForLeftColumn = 295;
		
		/// <summary>
		/// True returns 295 and false returns 320.
		/// </summary>
		public static int GetDefaultWidthForleftColumn(bool forIPhone6Plus)
		{
			if (forIPhone6Plus)
			{
				return ToolbarInit.IPhone6DefaultWidthForLeftColumn;
			}
			else
			{
				return ToolbarInit.IPadDefaultWidthForLeftColumn;
			}
		}

		public override System.Windows.Size InitForDevice( Infragistics.Models.Data.DataObject obj, Infragistics.Prototypes.Model.Views.Platforms.Device device, DeviceInfo deviceInfo, Infragistics.Prototypes.Model.Primitives.Dimensions viewportSize, Documents.Views.ViewDesignSurface.InsertKind insertKind, System.Windows.Size defaultCreationSize )
		{
			// A swap returns the incoming size untouched.
			if (insertKind != Documents.Views.ViewDesignSurface.InsertKind.Swap)
			{
				var controlMetaData = obj.GetDataType().GetMetadata<ControlDesignMetadata>(true);

				bool isIos = Infragistics.Prototypes.Model.Views.Platforms.Devices.IsIOS(deviceInfo.Id);
				// This also keeps a landscape iPhone 6 Plus at height 45 instead of 33.
				bool isIphone6Plus = this.IsLandscapeIPhone6Plus(device, deviceInfo, viewportSize);
				// The metadata width survives only for non-iOS devices.
				double width = controlMetaData.Width;

				if (isIos)
				{
					// If ipad or iPhone - do not use the metadata as it is only for the initial 'prototyping' surface size
					bool isIpad = Infragistics.Prototypes.Model.Platforms.DeviceInfo.IsIpad(deviceInfo.Id);
					// iPad and landscape iPhone 6 Plus get a left-column width. Other iOS devices
					// take the full viewport width.
					if (isIphone6Plus || isIpad)
					{
						width = ToolbarInit.GetDefaultWidthForleftColumn(isIphone6Plus);	
					}
					else
					{
						width = viewportSize.Width;
					}
				}

				// If the device is not ipad or Iphone (it is ApplePhone like HTC) then use the defined width and height
				defaultCreationSize = new System.Windows.Size(width,
					(deviceInfo.Orientation == DeviceOrientation.Landscape && DeviceInfo.IsIphone(deviceInfo.Id) && !isIphone6Plus
						? IphoneLandscapeDefaultHeight
						: DefaultHeight));
			}

			return defaultCreationSize;
		}
	}
}
