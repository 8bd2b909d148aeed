/*
 * Lays out an IOS7 modal menu for insertion: a full-size overlay with Delete and Cancel buttons
 * stacked near the bottom, all wrapped in a Group flagged as a modal menu. That group becomes the
 * menu's only model, and its size is returned as the creation size. The size comes from the
 * viewport on iOS devices whose id is not "iPad", and is fixed at 320 by 548 otherwise.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.IOS.Design.ControlInit.IOS7
{
	public class ModalMenuInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		private const int HorizontalChildrenMargin = 8;
		public override System.Windows.Size InitForDevice( DataObject obj, Infragistics.Prototypes.Model.Views.Platforms.Device device, Infragistics.Prototypes.Model.Platforms.DeviceInfo deviceInfo, Infragistics.Prototypes.Model.Primitives.Dimensions viewportSize, Documents.Views.ViewDesignSurface.InsertKind insertKind, System.Windows.Size defaultCreationSize )
		{
			var modalMenu = obj as Model.IOS7.ModalMenu;
			if ( modalMenu == null )
				return defaultCreationSize;

			var isIPhone5 = Infragistics.Prototypes.Model.Views.Platforms.Devices.IsIOS(deviceInfo.Id) && deviceInfo.Id != "iPad";

			var width = isIPhone5 ? viewportSize.Width : 320;
			var height = isIPhone5 ? viewportSize.Height : 548;

			var container = new Infragistics.Prototypes.Model.Views.Group { Name = SR.ModalMenu };
			
			Model.ModalMenu.SetIsModalMenu(container, true);

			BoundsHelper.SetBounds(modalMenu.Overlay, Bounds.Create( 0, 0, width, height ) );
			container.Children.Add(modalMenu.Overlay);

			var menuButtonMetadata = ActionSheetButton.DataTypeInstance.GetMetadata<DesignMetadata>(true);
			var buttonHeight = (int)menuButtonMetadata.Height;

			int menuWidth;
			// In iOS landscape the menu is as wide as the viewport height plus the status bar, and
			// the buttons are centered in the wider viewport: with width 568, height 300 and a 20
			// status bar, menuWidth is 320, buttonWidth 304 and left 132.
			if( !isIPhone5	|| deviceInfo.Orientation == DeviceOrientation.Portrait )
			{
				menuWidth = width;
			}
			else
			{
				menuWidth = height + (int)device.StatusBarHeight;
			}

			var buttonWidth = menuWidth - HorizontalChildrenMargin*2;
			var left = (width - buttonWidth) / 2;

			BoundsHelper.SetBounds(modalMenu.Delete, Bounds.Create( left, height - 104, buttonWidth, buttonHeight ) );
			container.Children.Add(modalMenu.Delete);

			BoundsHelper.SetBounds(modalMenu.Cancel, Bounds.Create(left, height - 52, buttonWidth, buttonHeight));
			container.Children.Add(modalMenu.Cancel);

			modalMenu.Models = new[] { container };
			
			Infragistics.Prototypes.Model.Views.CompositeControl.SetWidth(container, width);
			Infragistics.Prototypes.Model.Views.CompositeControl.SetHeight(container, height);
			return new System.Windows.Size(width, height);
		}
	}
}
