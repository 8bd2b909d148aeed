/*
 * Sizes a segmented control's container and its buttons strip for the device. Unless the insert is
 * a swap, the container takes the viewport width and the viewport height less 130 on iOS devices,
 * or its type's design size elsewhere. The buttons get their type's design width, a height chosen
 * by the buttons' type and iPhone landscape, and an x at half the container width minus 80.
 */
using System;
using Infragistics.Models.Data;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;

namespace Infragistics.Prototypes.IOS.Design.ControlInit
{
	public class SegmentedControlInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		//the default height when added in landscape
		public const int IphoneLandscapeDefaultHeight = 24;

		//the default height when added in portrait
		public const int DefaultHeight = 29;

		public override System.Windows.Size InitForDevice( DataObject obj, Infragistics.Prototypes.Model.Views.Platforms.Device device, DeviceInfo deviceInfo, Infragistics.Prototypes.Model.Primitives.Dimensions viewportSize, Documents.Views.ViewDesignSurface.InsertKind insertKind, System.Windows.Size creationSize )
		{
			var segmentedControl = (Model.SegmentedControl)obj;

			if (insertKind != Documents.Views.ViewDesignSurface.InsertKind.Swap)
			{
				var container = segmentedControl.Container.GetDataType().GetMetadata<ControlDesignMetadata>(true);
				var isIpadOrIPhone = Infragistics.Prototypes.Model.Views.Platforms.Devices.IsIOS(deviceInfo.Id);

				// If the device is not ipad or Iphone (it is ApplePhone like HTC) then use the defined width and height
				creationSize = new System.Windows.Size(
					(isIpadOrIPhone ? viewportSize.Width : container.Width),
					(isIpadOrIPhone ? viewportSize.Height - 130 : container.Height));
			}

			CompositeControl.SetWidth(segmentedControl.Container, creationSize.Width);
			CompositeControl.SetHeight(segmentedControl.Container, creationSize.Height);

			var buttonsMetaData = Model.SegmentedControlButtons.DataTypeInstance.GetMetadata<ControlDesignMetadata>(true);
			CompositeControl.SetWidth(segmentedControl.SegmentedControlButtons, buttonsMetaData.Width);

			var isIphoneLandscape = DeviceInfo.IsIphone(deviceInfo.Id) && deviceInfo.Orientation == DeviceOrientation.Landscape;

			// Non-IOS7 buttons get 24 in iPhone landscape and 30 otherwise. IOS7 buttons get 24
			// only in iPhone landscape when the landscape iPhone 6 Plus check is false, and 29
			// otherwise.
			if (!(segmentedControl.SegmentedControlButtons is Model.IOS7.SegmentedControlButtons))
			{
				if (isIphoneLandscape)
				{
					CompositeControl.SetHeight(segmentedControl.SegmentedControlButtons, IphoneLandscapeDefaultHeight);
				}
				else
				{
					CompositeControl.SetHeight(segmentedControl.SegmentedControlButtons, 30);
				}
			}
			else if (isIphoneLandscape && !this.IsLandscapeIPhone6Plus(device, deviceInfo, viewportSize))
			{
				CompositeControl.SetHeight(segmentedControl.SegmentedControlButtons, IphoneLandscapeDefaultHeight);
			}
			else
			{
				CompositeControl.SetHeight(segmentedControl.SegmentedControlButtons, DefaultHeight);
			}

			// Convert.ToInt32 rounds half to even, so a width of 321 gives 160.5 - 80 = 80.5,
			// which becomes 80.
			CompositeControl.SetX(segmentedControl.SegmentedControlButtons, Convert.ToInt32(creationSize.Width / 2 - 80));

			// On a swap, the buttons move 42 above the container, and the container is pinned to
			// the top.
			if (insertKind == Documents.Views.ViewDesignSurface.InsertKind.Swap)
			{
				CompositeControl.SetY(segmentedControl.SegmentedControlButtons, -42);
				CompositeControl.SetY(segmentedControl.Container, 0);
			}

			return creationSize;
		}

		/// <summary>
		/// Font defaults are applied to the buttons strip rather than to the segmented control
		/// itself.
		/// </summary>
		public override void SetDefaultFont(DataObject obj, string previouslyUsedFont)
		{
			var segmentedControl = (Model.SegmentedControl)obj;
			base.SetDefaultFont(segmentedControl.SegmentedControlButtons, previouslyUsedFont);
		}
	}
}
