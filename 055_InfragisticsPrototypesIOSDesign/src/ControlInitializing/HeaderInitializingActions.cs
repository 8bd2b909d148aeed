/*
 * Sets a header's font size from its model type and the device's kind and orientation, then leaves
 * sizing to the toolbar initializer it derives from. SetDefaultFontSize is public and static, and
 * its flag decides whether the new size is forced or applied only when the header still holds the
 * default for its branch.
 */
using System.Windows;


using Infragistics.Prototypes.Documents.Views.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Presentation;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.IOS.Model;



namespace Infragistics.Prototypes.IOS.Design.ControlInitializing
{
	public class HeaderInitializingActions : ToolbarInitializingActions
	{
		public static void SetDefaultFontSize(Header header, DeviceInfo deviceInfo, bool onlyIfAlreadyHasDefault)
		{
			int fontSize,defaultFontSize ;
			// IOS7 headers get 16 in every orientation, so with the flag set only a header already
			// at 16 is touched, and it keeps 16.
			if (header is Model.IOS7.Header)
			{
				fontSize = 16;
				defaultFontSize = 16;
			}
			else if (deviceInfo.Orientation == DeviceOrientation.Landscape && deviceInfo.IsIphone)
			{
				fontSize = 16;
				defaultFontSize = 19;
			}
			else
			{
				fontSize = 19;
				defaultFontSize = 16;
			}

			// Example: an older header on a landscape iPhone, flag false, always gets 16; flag
			// true, a header at 19 becomes 16 and a header at any other size is kept.
			if (!onlyIfAlreadyHasDefault || header.FontSize == defaultFontSize)
			{
				header.FontSize = fontSize;
			}
		}

		public override Size InitForDevice(Infragistics.Models.Data.DataObject obj,
			DeviceInfo deviceInfo, Dimensions viewportSize,
			Documents.Views.ViewDesignSurface.InsertKind insertKind, Size defaultCreationSize)
		{
			// The cast throws if obj is not a Header; the base call then fills in width and height
			// for non-default inserts.
			SetDefaultFontSize((Header)obj, deviceInfo, onlyIfAlreadyHasDefault: false);

			return base.InitForDevice(obj, deviceInfo, viewportSize, insertKind, defaultCreationSize);
		}
	}
}
