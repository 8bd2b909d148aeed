/*
 * Helpers for iOS docking rules: one detects small iPhones in landscape, the other decides whether
 * the nearest editable container around an element leaves room for a docking rule.
 */
using System;
using System.Windows;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Services.Alignment;
using Infragistics.Prototypes.Model.Platforms;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;

namespace Infragistics.Prototypes.IOS.Design.Alignment
{
	public static partial class IOSDockingHelper
	{
		/// <summary>
		/// A null page yields false.
		/// </summary>
		public static bool IsSmallIPhoneLandscape(Page page)
		{
			if (page != null)
			{
				// small iPhone is every iPhone except iPhone 6+, in landscape orientation
				bool isSmallIPhone = page.Device.Orientation == DeviceOrientation.Landscape
					&& DeviceInfo.IsIphone(page.Device.Id)
					&& page.CurrentDevice.GetDeviceDescriptionForViewport(page.Content.Viewbox.ActualSize) != "iPhone 6 Plus";

				return isSmallIPhone;
			}

			return false;
		}

		/// <summary>
		/// Walks up from the element itself: reaching Content or Layer first returns true, as does
		/// finding no IEditableContainer. For the nearest editable container, a set content width
		/// or height refuses the rule; otherwise the target area must lie inside its bounds.
		/// </summary>
		public static bool ShouldContainerOfferDockingRule(DataObjectTreeNode element, Rect targetArea)
		{
			var current = element;
			IEditableContainer hostContainer = null;
			while (current != null)
			{
				if (current.Model is Content || current.Model is Layer)
				{
					return true;
				}

				var horService = current.Model as IEditableContainer;
				if (horService != null)
				{
					hostContainer = horService;
					break;
				}

				current = current.Parent;
			}

			if (hostContainer == null)
			{
				return true;
			}

			if (!Double.IsNaN(Viewbox.GetContentWidth(current.Model)) ||
				!Double.IsNaN(Viewbox.GetContentHeight(current.Model)))
			{
				return false;
			}

			return current.Bounds.Contains(targetArea);
		}
	}
}
