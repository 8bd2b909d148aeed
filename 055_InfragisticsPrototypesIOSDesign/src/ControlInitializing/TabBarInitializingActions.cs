/*
 * Applies tab bar defaults when the control is placed. On devices that are not phones it shows
 * icons with text and uses the 44 strip height; IOS7 tab bars there also get font size 13. For
 * non-default inserts the returned size is the full viewport on iOS devices and the metadata size
 * on other devices.
 */
using System.Windows;


using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.IOS.Model;



namespace Infragistics.Prototypes.IOS.Design.ControlInitializing
{
	public class TabBarInitializingActions : ControlInitializingActions
	{
		public override Size InitForDevice(Infragistics.Models.Data.DataObject obj,
			DeviceInfo deviceInfo, Dimensions viewportSize,
			Documents.Views.ViewDesignSurface.InsertKind insertKind, Size creationSize)
		{
			// Because of the as cast, an object that is not a TabBar skips the property defaults
			// but is still sized below.
			var tabbar = obj as TabBar;

			// Set default tab bar properties for ios
			if (tabbar != null && !deviceInfo.IsPhone)
			{
				tabbar.ItemsMode = TabBarItemsMode.IconAndText;
				tabbar.StripHeight = StripHeight.StripHeight44;

				if (tabbar is Model.IOS7.TabBar)
				{
					tabbar.FontSize = 13;
				}
			}
			
			if (insertKind != Documents.Views.ViewDesignSurface.InsertKind.Default)
			{
				var metadata = obj.GetDataType().GetMetadata<ControlDesignMetadata>(true);
				var isIOS = Devices.IsIOS(deviceInfo.Id);
				creationSize = new Size(
					isIOS ? viewportSize.Width : metadata.Width, 
					isIOS ? viewportSize.Height : metadata.Height
				);
			}

			return creationSize;
		}
	}
}
