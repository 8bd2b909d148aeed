/*
 * Sizes a page control's container and places its buttons below it. Unless the insert is a swap,
 * the container takes the viewport width and the viewport height less 130 on iOS devices, or the
 * container type's design width and height elsewhere. On a swap, the incoming creation size is
 * kept.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.IOS.Design.ControlInit
{
	public class PageControlInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		public override System.Windows.Size InitForDevice( DataObject obj, Infragistics.Prototypes.Model.Views.Platforms.Device device, Infragistics.Prototypes.Model.Platforms.DeviceInfo deviceInfo, Infragistics.Prototypes.Model.Primitives.Dimensions viewportSize, Documents.Views.ViewDesignSurface.InsertKind insertKind, System.Windows.Size creationSize )
		{
			var pageControl = (ContainerListControl)obj;

			if (insertKind != Documents.Views.ViewDesignSurface.InsertKind.Swap)
			{
				var container = pageControl.Container.GetDataType().GetMetadata<ControlDesignMetadata>(true);
				var isIpadOrIPhone = Infragistics.Prototypes.Model.Views.Platforms.Devices.IsIOS(deviceInfo.Id);

				// If the device is not ipad or Iphone (it is ApplePhone like HTC) then use the defined width and height
				creationSize = new System.Windows.Size(
					(isIpadOrIPhone ? viewportSize.Width : container.Width),
					(isIpadOrIPhone ? viewportSize.Height - 130 : container.Height));
			}

			CompositeControl.SetWidth(pageControl.Container, creationSize.Width);
			CompositeControl.SetHeight(pageControl.Container, creationSize.Height);

			var pageControlButtonsMetaData = PageControlButtons.DataTypeInstance.GetMetadata<ControlDesignMetadata>(true);

			var ipc = (IPageControl)obj;
			CompositeControl.SetWidth(ipc.Buttons, pageControlButtonsMetaData.Width);
			CompositeControl.SetHeight(ipc.Buttons, pageControlButtonsMetaData.Height);
			// The buttons take their type's design size and sit 10 below the container, with x at
			// half the width minus 25 after truncation: a 320 by 438 container puts them at 135,
			// 448.
			CompositeControl.SetX(ipc.Buttons, (int)creationSize.Width / 2 - 25);
			CompositeControl.SetY(ipc.Buttons, (int)creationSize.Height + 10);

			return creationSize;
		}
	}
}
