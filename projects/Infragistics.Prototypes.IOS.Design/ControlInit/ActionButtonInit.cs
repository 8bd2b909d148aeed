/*
 * Sets the starting size of an action button dropped onto the design surface. The width passed in
 * is kept and only the height is chosen: 24 for an iPhone in landscape, 30 for every other device
 * and orientation. The object, viewport size and insert kind are not read, so no properties are
 * set on the control itself.
 */
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Design;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Primitives;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.ControlInit
{
	public class ActionButtonInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		/// <summary>
		/// Applies only when both checks below hold, an iPhone id and a landscape orientation; a
		/// portrait iPhone falls through to the default height.
		/// </summary>
		public const int IphoneLandscapeDefaultHeight = 24;
		public const int DefaultHeight = 30;

		public override Size InitForDevice(
			DataObject obj,
			Device device,
			DeviceInfo deviceInfo,
			Dimensions viewportSize,
			ViewDesignSurface.InsertKind insertKind,
			Size defaultCreationSize)
		{

			// When creating a new ActionButton on the iPhone in the landscape orientation, we will set its height to 24.
			if (DeviceInfo.IsIphone(deviceInfo.Id) && deviceInfo.Orientation == DeviceOrientation.Landscape)
			{
				return new Size(defaultCreationSize.Width, IphoneLandscapeDefaultHeight);
			}

			return new Size(defaultCreationSize.Width, DefaultHeight);
		}
	}
}
