/*
 * Sizes a segmented control's container and places its buttons strip when the control is put on a
 * design surface. For non-default inserts the container takes the viewport size on iOS devices,
 * with 130 taken off the height, and the design metadata size on other devices. Default inserts
 * keep the size passed in. The strip is reset to its metadata width, given a height by device and
 * orientation, and centred horizontally. The returned size is the one applied to the container.
 */
using System;
using System.Windows;


using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Views.Controls;



namespace Infragistics.Prototypes.IOS.Design.ControlInitializing
{
	public class SegmentedControlInitializingActions : ControlInitializingActions
	{
		public override Size InitForDevice(Infragistics.Models.Data.DataObject obj,
			DeviceInfo deviceInfo, Dimensions viewportSize,
			Documents.Views.ViewDesignSurface.InsertKind insertKind, Size creationSize)
		{
			var segmentedControl = (SegmentedControl)obj;

			if (insertKind != Documents.Views.ViewDesignSurface.InsertKind.Default)
			{
				var metadata = segmentedControl.Container.GetDataType().GetMetadata<ControlDesignMetadata>(true);
				var isIOS = Devices.IsIOS(deviceInfo.Id);
				creationSize = new Size(
					isIOS ? viewportSize.Width : metadata.Width,
					isIOS ? viewportSize.Height - 130 : metadata.Height
				);
			}

			segmentedControl.Container.SetWidth(creationSize.Width);
			segmentedControl.Container.SetHeight(creationSize.Height);

			var buttons_metadata = SegmentedControlButtons.DataTypeInstance.GetMetadata<ControlDesignMetadata>(true);

			// Resetting to the metadata width stops the strip from taking the container's width.
			segmentedControl.SegmentedControlButtons.SetWidth(buttons_metadata.Width); //make sure width isn't expanded

			// Landscape iPhones get a 24-high strip unless the buttons are the IOS7 type. Every
			// other case gets 30.
			if (deviceInfo.IsIphone && deviceInfo.Orientation == DeviceOrientation.Landscape
				&& !(segmentedControl.SegmentedControlButtons is Model.IOS7.SegmentedControlButtons)
			)
			{
				segmentedControl.SegmentedControlButtons.SetHeight(24);
			}
			else
			{
				segmentedControl.SegmentedControlButtons.SetHeight(30);
			}

			// Centres a fixed 160-wide strip: in a 320-wide container X = 160 - 80 = 80. The 160
			// is a constant here and is not read from buttons_metadata.
			segmentedControl.SegmentedControlButtons.SetX(Convert.ToInt32((creationSize.Width / 2) - (160 / 2)));

			// Default inserts put the strip at Y -42 and the container at the top. Other inserts
			// keep their Y values.
			if (insertKind == Documents.Views.ViewDesignSurface.InsertKind.Default)
			{
				segmentedControl.SegmentedControlButtons.SetY(-42);
				segmentedControl.Container.SetY(0);
			}

			return creationSize;
		}
	}
}
