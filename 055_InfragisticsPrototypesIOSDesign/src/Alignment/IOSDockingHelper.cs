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
	public static class IOSDockingHelper
	{
		public static bool IsInsideRepeater(DataObjectTreeNode element)
		{
			// Tests the element and each ancestor, stopping before the root.
			while (element.Parent != null)
			{
				if (element.Model is ListItemContent)
				{
					return true;
				}

				element = element.Parent;
			}
			return false;
		}

		public static Content GetContent(DataObjectTreeNode element)
		{
			Content ret = null;

			// Starts at the parent, so the element itself is never returned. Returns null when no
			// ancestor is Content.
			var node = element.Parent;
			while (ret == null && node != null)
			{
				ret = node.Model as Content;
				node = node.Parent;
			}

			return ret;
		}

		public static bool IsSmallIPhoneLandscape(Page page)
		{
			// A null page is treated as not small.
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

		public static Corner PerformCornerDocking(Rect movingRect, Rect dockRect, out double leftCorrection, out double topCorrection, out int x,
			out int y)
		{
			// Tolerance is 5 outside and 20 inside the dock edge, inclusive. Example: dock left 0
			// accepts a moving left edge from -5 to 20.
			bool dockLeft = InBetween(movingRect.Left, dockRect.Left - 5, dockRect.Left + 20);
			bool dockRight = InBetween(movingRect.Right, dockRect.Right - 20, dockRect.Right + 5);
			bool dockTop = InBetween(movingRect.Top, dockRect.Top - 5, dockRect.Top + 20);
			bool dockBottom = InBetween(movingRect.Bottom, dockRect.Bottom - 20, dockRect.Bottom + 5);
			// Checked in order TopLeft, BottomLeft, TopRight, BottomRight, and the first match
			// wins. x and y give the moving rectangle's new top-left.
			if (dockLeft && dockTop)
			{
				leftCorrection = Math.Abs(movingRect.Left - dockRect.Left);
				topCorrection = Math.Abs(movingRect.Top - dockRect.Top);

				x = (int)dockRect.Left;
				y = (int)dockRect.Top;
				return Corner.TopLeft;
			}

			if (dockLeft && dockBottom)
			{
				leftCorrection = Math.Abs(movingRect.Left - dockRect.Left);
				topCorrection = Math.Abs(movingRect.Top - dockRect.Top);

				x = (int)dockRect.Left;
				y = (int)(dockRect.Bottom - movingRect.Height);
				return Corner.BottomLeft;
			}

			if (dockRight && dockTop)
			{
				leftCorrection = Math.Abs(movingRect.Right - dockRect.Right);
				topCorrection = Math.Abs(movingRect.Top - dockRect.Top);

				x = (int)(dockRect.Right - movingRect.Width);
				y = (int)dockRect.Top;
				return Corner.TopRight;
			}

			if (dockRight && dockBottom)
			{
				leftCorrection = Math.Abs(movingRect.Right - dockRect.Right);
				topCorrection = Math.Abs(movingRect.Top - dockRect.Top);

				x = (int)(dockRect.Right - movingRect.Width);
				y = (int)(dockRect.Bottom - movingRect.Height);
				return Corner.BottomRight;
			}

			// No corner matched, so every output is zero.
			leftCorrection = 0;
			topCorrection = 0;
			x = 0;
			y = 0;
			return Corner.None;
		}

		public static bool ShouldContainerOfferDockingRule(DataObjectTreeNode element, Rect targetArea)
		{
			var current = element;
			IEditableContainer hostContainer = null;
			while (current != null)
			{
				// Reaching Content or Layer before any editable container allows docking.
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

			// A container with an explicit content width or height (not NaN) never offers docking.
			if (!Double.IsNaN(Viewbox.GetContentWidth(current.Model)) ||
				!Double.IsNaN(Viewbox.GetContentHeight(current.Model)))
			{
				return false;
			}

			// Otherwise the target area must lie inside the container bounds.
			return current.Bounds.Contains(targetArea);
		}

		#region Implementation

		private static bool InBetween(double value, double min, double max)
		{
			if (value >= min && value <= max)
			{
				return true;
			}

			return false;
		}

		#endregion Implementation

		#region Nested types

		public enum Corner
		{
			None,
			TopLeft,
			TopRight,
			BottomLeft,
			BottomRight,
		}

		#endregion Nested types
	}
}
