/*
 * Lays out the modal menu's overlay, button panel, title and four buttons inside one Group, using
 * fixed vertical offsets within a 282-high panel at the bottom of the menu. The button height
 * comes from ActionSheetButton design metadata. The group becomes the menu's model, and the menu's
 * full size is returned.
 */
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Platforms;


namespace Infragistics.Prototypes.IOS.Design.ControlInitializing
{
    public class ModalMenuInitializingActions : ControlInitializingActions
    {
		/// <summary>
		/// The side inset for the title and buttons. The width w - 42 used below equals w minus
		/// this margin on both sides.
		/// </summary>
		const int HorizontalChildrenMargin = 21;

        public override Size InitForDevice(DataObject obj, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
        {
            var imenu = obj as ModalMenu;
            if (imenu == null)
            {
                return defaultCreationSize;
            }

            // Only an exact "iPad" id takes the viewport size. Every other device gets 320×548.
            var isIPad = deviceInfo.Id == "iPad" && Devices.IsIOS( deviceInfo.Id );
            var w = !isIPad ? 320 : viewportSize.Width;
            var h = !isIPad ? 548 : viewportSize.Height;
            var menu = new Group { Name = SR.ModalMenu }; 
            ModalMenu.SetIsModalMenu(menu, true);
            BoundsHelper.SetBounds(imenu.Overlay, Bounds.Create(0, 0, w, h));
            menu.Children.Add(imenu.Overlay);

            // On a 548-high menu the panel starts at y 266, so the title is at 277 and Delete at
            // 309.
            var buttonsOverlayY = h - 282; //Hardcoded to fit 5 buttons

            BoundsHelper.SetBounds(imenu.ButtonsOverlay, Bounds.Create(0, buttonsOverlayY, w, 282));
            menu.Children.Add(imenu.ButtonsOverlay);

            BoundsHelper.SetBounds(imenu.Title, Bounds.Create(HorizontalChildrenMargin, buttonsOverlayY + 11, w -42, 18));
            menu.Children.Add(imenu.Title);
            

			var designMetadata = ActionSheetButton.DataTypeInstance.GetMetadata<Infragistics.Prototypes.Model.Design.DesignMetadata>();
			var buttonHeight = (int) designMetadata.Height;

            // The offsets 43, 96 and 149 are 53 apart. Cancel at 216 leaves a wider gap before it.
            // None of them depend on buttonHeight, only the heights do.
            BoundsHelper.SetBounds(imenu.Delete, Bounds.Create(HorizontalChildrenMargin, buttonsOverlayY + 43, w -42, buttonHeight));
            menu.Children.Add(imenu.Delete);

            BoundsHelper.SetBounds(imenu.Button1, Bounds.Create(HorizontalChildrenMargin, buttonsOverlayY + 96, w -42, buttonHeight));
            menu.Children.Add(imenu.Button1);

            BoundsHelper.SetBounds(imenu.Button2, Bounds.Create(HorizontalChildrenMargin, buttonsOverlayY + 149, w -42, buttonHeight));
            menu.Children.Add(imenu.Button2);

            BoundsHelper.SetBounds(imenu.Cancel, Bounds.Create(HorizontalChildrenMargin, buttonsOverlayY + 216, w -42, buttonHeight));
            menu.Children.Add(imenu.Cancel);

			imenu.Models = new Control[] { menu };

			CompositeControl.SetWidth( menu, w );
			CompositeControl.SetHeight( menu, h );

			// The menu size is returned whatever the incoming size or insert kind.
			return new Size(w, h);
        }
    }
}
