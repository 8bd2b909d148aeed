using System.Windows;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Documents.Views;
using Infragistics.Prototypes.Documents.Views.Services.ControlInit;
using Infragistics.Prototypes.Model.Views.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.IOS.Model.IOS7;

namespace Infragistics.Prototypes.IOS.Design.ControlInit
{
	/// <summary>
	/// Sizes a dropped ActionSheetButton to the screen width minus side margins. This gives it a
	/// fixed width that the ActionSheet template can shrink when the orientation changes.
	/// </summary>
	public class ActionSheetButtonInit : Infragistics.Prototypes.Documents.Views.Services.ControlInit.ControlInit
	{
		/// <summary>
		/// The margin is subtracted once for each side, so a 320 px viewport gives a 304 px button.
		/// </summary>
		private const int HorizontalChildrenMargin = 8;

		/// <summary>
		/// Sets the values of the control's properties as soon as it is dropped on the DesignSurface.
		/// </summary>
		/// <param name="deviceInfo">DeviceInfo about device being designed.</param>
		/// <param name="viewportSize">Size of the viewer on the device. Use this to set the size if you wish the controls to fill specific sizing areas.</param>
		/// <param name="insertKind">The insert kind.</param>
		/// <param name="defaultCreationSize">The default creation size.</param>
		public override Size InitForDevice(
			DataObject obj,
			Device device,
			DeviceInfo deviceInfo,
			Dimensions viewportSize,
			ViewDesignSurface.InsertKind insertKind,
			Size defaultCreationSize)
		{
			// Any other object type keeps the default size.
			ActionSheetButton control = obj as ActionSheetButton;
			if (control == null)
			{
				return defaultCreationSize;
			}

			// NOTE: This is for when a user drops an ActionSheetButton onto the DesignSurface so that its HasFlexibleWidth equals false.
			// HasFlexibleWidth==false is used in the ActionSheet Template.Render method to shrink fixed-width buttons on orientation change.

			bool isIOS = Devices.IsIOS(deviceInfo.Id) && deviceInfo.Id != "iPad";
			// Non-iOS devices and the iPad keep the default creation size.
			if (!isIOS)
			{
				return defaultCreationSize;
			}

			int initialWidth;
			if (!isIOS || deviceInfo.Orientation == DeviceOrientation.Portrait)
			{
				initialWidth = viewportSize.Width;
			}
			else
			{
				// In landscape, the width comes from the viewport height plus the status bar
				// height, not from the viewport width.
				initialWidth = viewportSize.Height + (int)device.StatusBarHeight;
			}

			// NOTE: We want a button to have a 8 px small margin on the right and the left sides.
			return new Size(initialWidth - ActionSheetButtonInit.HorizontalChildrenMargin - ActionSheetButtonInit.HorizontalChildrenMargin, defaultCreationSize.Height);
		}
	}
}
