/*
 * Lays out an action-sheet-style modal menu for iOS 7. It wraps the menu's overlay, button panel,
 * title and four buttons in one Group and sizes everything from the button design height. The
 * panel height is computed for six button rows and shrinks by one row when the title is empty. The
 * buttons then stack downward from the title. The group becomes the menu's only model, and its
 * size is returned.
 */
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.IOS.Model.IOS7;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Platforms;
using ModalMenu = Infragistics.Prototypes.IOS.Model.IOS7.ModalMenu;
using ActionSheetButton = Infragistics.Prototypes.IOS.Model.IOS7.ActionSheetButton;


namespace Infragistics.Prototypes.IOS.Design.ControlInitializing.IOS7
{
    public class ModalMenuInitializingActions : ControlInitializingActions
    {
		/// <summary>
		/// Left and right inset for the title and the Cancel button. On a 320-wide menu their width
		/// is 304.
		/// </summary>
		private const int HorizontalChildrenMargin = 8;

        public override Size InitForDevice(DataObject obj, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
        {
            var imenu = obj as ModalMenu;
            // Any object that is not this ModalMenu type gets the default size back and is left
            // untouched.
            if (imenu == null)
            {
                return defaultCreationSize;
            }

            // Only an exact "iPad" id uses the viewport. Every other device gets a fixed 320×548
            // menu.
            var isIPad = deviceInfo.Id == "iPad" && Devices.IsIOS( deviceInfo.Id );
            var w = !isIPad ? 320 : viewportSize.Width;
            var h = !isIPad ? 548 : viewportSize.Height;
            var menu = new Group { Name = SR.ModalMenu }; 
            Infragistics.Prototypes.IOS.Model.ModalMenu.SetIsModalMenu(menu, true);
            BoundsHelper.SetBounds(imenu.Overlay, Bounds.Create(0, 0, w, h));
            menu.Children.Add(imenu.Overlay);

            var designMetadata = ActionSheetButton.DataTypeInstance.GetMetadata<DesignMetadata>();
            var buttonHeight = (int) designMetadata.Height;
            const int buttonsWithTitle = 6;
            // A null MarginY on Cancel counts as zero spacing between buttons.
            var buttonsVerticalDistance = (int)(imenu.Cancel.MarginY != null ? imenu.Cancel.MarginY : 0);

            // Example: buttonHeight 44, spacing 8 and RadiusX 4 give 264 + 48 + 8 + 4 = 324. On a
            // 548-high menu the panel then starts at y 224.
            var topmostSectionHeight = (buttonHeight * buttonsWithTitle) + 
                                       (buttonsVerticalDistance * buttonsWithTitle) + 
                                       (int)(imenu.Cancel.RadiusX * 2) + 4; //Hardcoded

            var buttonsOverlayY = h - topmostSectionHeight; //Hardcoded to fit 6 buttons

            // An empty title frees one row, so the panel shrinks by buttonHeight + spacing and
            // moves down by the same amount. With the example values that is 52: height 272 at y
            // 276.
            if (imenu.Title.Text == "")
            {
                topmostSectionHeight -= buttonHeight + buttonsVerticalDistance;
                buttonsOverlayY += buttonHeight + buttonsVerticalDistance;
            }

            var titleY = buttonsOverlayY + 8;

            BoundsHelper.SetBounds(imenu.ButtonsOverlay, Bounds.Create(0, buttonsOverlayY, w, topmostSectionHeight));
            menu.Children.Add(imenu.ButtonsOverlay);

            BoundsHelper.SetBounds(imenu.Title, Bounds.Create(HorizontalChildrenMargin, titleY, w - 2*HorizontalChildrenMargin, 16));
            menu.Children.Add(imenu.Title);
            
            const int buttonInitialDistance = 40;

            // Each button sits buttonHeight + spacing below the previous one, starting 40 below
            // the title's top.
            int currentButtonY = titleY + buttonInitialDistance;

            BoundsHelper.SetBounds(imenu.Delete, Bounds.Create(0, currentButtonY, w, buttonHeight));
            menu.Children.Add(imenu.Delete);

            currentButtonY += buttonHeight + buttonsVerticalDistance;

            BoundsHelper.SetBounds(imenu.Button1, Bounds.Create(0, currentButtonY, w, buttonHeight));
            menu.Children.Add(imenu.Button1);

            currentButtonY += buttonHeight + buttonsVerticalDistance;

            BoundsHelper.SetBounds(imenu.Button2, Bounds.Create(0, currentButtonY, w, buttonHeight));
            menu.Children.Add(imenu.Button2);

            // Cancel gets 14 extra units of gap, which separates it from the other buttons.
            currentButtonY += buttonHeight + buttonsVerticalDistance + 14;

            BoundsHelper.SetBounds(imenu.Cancel, Bounds.Create(HorizontalChildrenMargin, currentButtonY, w - (2*HorizontalChildrenMargin), buttonHeight));
            menu.Children.Add(imenu.Cancel);

			// The group built here replaces the menu's models.
			imenu.Models = new Control[] { menu };

			CompositeControl.SetWidth( menu, w );
			CompositeControl.SetHeight( menu, h );

			// The returned size is the menu size, whatever defaultCreationSize or insertKind were.
			return new Size(w, h);
        }
    }
}
