/*
 * Sizes a page control's container, then centers its page-indicator buttons just below it. For
 * non-default inserts on iOS devices the size follows the viewport, and other inserts use the
 * incoming or metadata size.
 */
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Prototypes.IOS.Model;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;


namespace Infragistics.Prototypes.IOS.Design.ControlInitializing
{
	public class PageControlInitializingActions : ControlInitializingActions
	{
        public override Size InitForDevice(DataObject obj, DeviceInfo deviceInfo, Dimensions viewportSize, ViewDesignSurface.InsertKind insertKind, Size creationSize)
        {
			var pageControl = (ContainerListControl) obj;

			if ( insertKind != ViewDesignSurface.InsertKind.Default )
			{
				// The fallback size comes from the inner container's type metadata, not from the
				// page control's own type.
				var designMetadata = pageControl.Container.GetDataType().GetMetadata<ControlDesignMetadata>();
				var deviceIsIOS = Devices.IsIOS( deviceInfo.Id );
				// On iOS the height leaves 130 units of the viewport unused: a 320×568 viewport
				// gives 320×438.
				creationSize = new Size( deviceIsIOS ? viewportSize.Width : designMetadata.Width, deviceIsIOS ? viewportSize.Height - 130 : designMetadata.Height );
			}

			CompositeControl.SetWidth(pageControl.Container, creationSize.Width);
			CompositeControl.SetHeight(pageControl.Container, creationSize.Height);

			var buttonsDesignMetadata = PageControlButtons.DataTypeInstance.GetMetadata<ControlDesignMetadata>();
			var iPageControl = (IPageControl) obj;
			CompositeControl.SetWidth( iPageControl.Buttons, buttonsDesignMetadata.Width );
			CompositeControl.SetHeight( iPageControl.Buttons, buttonsDesignMetadata.Height );
			// The width is cast to int before halving, so the division is integer division. A
			// width of 320 gives x 135, and the indicator is placed 10 below the container's
			// bottom edge: y 448 for the example above.
			CompositeControl.SetX( iPageControl.Buttons, (int) creationSize.Width / 2 - 25 );
			CompositeControl.SetY( iPageControl.Buttons, (int) creationSize.Height + 10 );

			return creationSize;
        }
    }
}
