/*
 * Lays out a modal menu for insertion: a full-size overlay, then a 282-high button panel anchored
 * to the bottom that holds a title, Delete, two more buttons and Cancel, each inset 21 on both
 * sides. All parts go into a Group flagged as a modal menu, which becomes the menu's only model,
 * and the group's size is returned. The size comes from the viewport on iOS devices whose id is
 * not "iPad", and is fixed at 320 by 548 otherwise.
 */
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Platforms;

namespace Infragistics.Prototypes.IOS.Design.ControlInit
{
	public class ModalMenuInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		private const int HorizontalChildrenMargin = 21;
		public override System.Windows.Size InitForDevice( DataObject obj, Infragistics.Prototypes.Model.Views.Platforms.Device device, Infragistics.Prototypes.Model.Platforms.DeviceInfo deviceInfo, Infragistics.Prototypes.Model.Primitives.Dimensions viewportSize, Documents.Views.ViewDesignSurface.InsertKind insertKind, System.Windows.Size defaultCreationSize )
		{
			var modalMenu = obj as ModalMenu;
			if ( modalMenu == null )
				return defaultCreationSize;

			var isIPhone5 = Infragistics.Prototypes.Model.Views.Platforms.Devices.IsIOS(deviceInfo.Id) && deviceInfo.Id != "iPad";

			var width = isIPhone5 ? viewportSize.Width : 320;
			var height = isIPhone5 ? viewportSize.Height : 548;

			var container = new Infragistics.Prototypes.Model.Views.Group { Name = SR.ModalMenu };
			
			ModalMenu.SetIsModalMenu(container, true);

			BoundsHelper.SetBounds(modalMenu.Overlay, Bounds.Create( 0, 0, width, height ) );
			container.Children.Add(modalMenu.Overlay);

			// The panel top is counted up from the bottom, so the panel always ends at the
			// viewport's bottom edge; with the 548 fallback it starts at 266.
			var buttonsTop = height - 282;
			BoundsHelper.SetBounds(modalMenu.ButtonsOverlay, Bounds.Create( 0, buttonsTop, width, 282 ) );
			container.Children.Add(modalMenu.ButtonsOverlay);
			
			BoundsHelper.SetBounds(modalMenu.Title, Bounds.Create(HorizontalChildrenMargin, buttonsTop + 11, width - HorizontalChildrenMargin * 2, 18));
			container.Children.Add(modalMenu.Title);
			
			var menuButtonMetadata = ActionSheetButton.DataTypeInstance.GetMetadata<DesignMetadata>(true);
			var buttonHeight = (int)menuButtonMetadata.Height;

			// Child offsets are measured from the panel top: title at 11, Delete at 43, the two
			// buttons at 96 and 149, and Cancel at 216. With width 320, each child is 278 wide.
			BoundsHelper.SetBounds(modalMenu.Delete, Bounds.Create( HorizontalChildrenMargin, buttonsTop + 43, width - HorizontalChildrenMargin * 2, buttonHeight ) );
			container.Children.Add(modalMenu.Delete);

			BoundsHelper.SetBounds(modalMenu.Button1, Bounds.Create(HorizontalChildrenMargin, buttonsTop + 96, width - HorizontalChildrenMargin * 2, buttonHeight));
			container.Children.Add(modalMenu.Button1);
			BoundsHelper.SetBounds(modalMenu.Button2, Bounds.Create(HorizontalChildrenMargin, buttonsTop + 149, width - HorizontalChildrenMargin * 2, buttonHeight));
			container.Children.Add(modalMenu.Button2);

			BoundsHelper.SetBounds(modalMenu.Cancel, Bounds.Create(HorizontalChildrenMargin, buttonsTop + 216, width - HorizontalChildrenMargin * 2, buttonHeight));
			container.Children.Add(modalMenu.Cancel);

			modalMenu.Models = new[] { container };
			
			Infragistics.Prototypes.Model.Views.CompositeControl.SetWidth(container, width);
			Infragistics.Prototypes.Model.Views.CompositeControl.SetHeight(container, height);
			return new System.Windows.Size(width, height);
		}
	}
}
