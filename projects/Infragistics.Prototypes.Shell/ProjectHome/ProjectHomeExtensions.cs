using System;
using System.Windows;
using Infragistics.UX.Logging;

namespace Infragistics.Prototypes.Shell.ProjectHome
{
	public static class ProjectHomeExtensions
	{
		public const int DesiredThumbnailWidth = 315;
		public const int DesiredThumbnailHeight = 236;

		private const int DesiredThumbnailMinWidth = 230;
		private const int MinNumberStatesPerRow = 2;
		private const int ReservedScrollbarWidth = 20;
		private const int ThumbVerticalPaddingOnDataTemplate = 70;		
		private const int ThumbHorizontalPaddingOnDataTemplate = 25;		

		[LocalizationRequired(false)]
		public static void CalculateSizes(
			double totalWidth, Thickness itemPadding,
			out double assignedWidth, out double assignedHeight)
		{
			// A non-positive width means nothing is laid out yet, so the full desired thumbnail
			// size is used.
			if (totalWidth <= 0)
			{
				assignedWidth = DesiredThumbnailWidth;
				assignedHeight = DesiredThumbnailHeight;

				return;
			}

			// Convert the item padding to a pixel offset.
			int itemPixelOffset = (int)(itemPadding.Left + itemPadding.Right) + ThumbHorizontalPaddingOnDataTemplate;
			
			// Get the viewport of empty space, including the reserved scrollbar.
			double availableWidth = totalWidth - ReservedScrollbarWidth;

			// Calculate the minimum and max sizes that the translation can fit inside allocated space.
			int thumbnailMinWidth = DesiredThumbnailMinWidth + itemPixelOffset;
			int thumbnailMaxWidth = DesiredThumbnailWidth + itemPixelOffset;

			// Calculate the final state size for this width.
			int itemSize = GetStateWidth(availableWidth, thumbnailMinWidth, thumbnailMaxWidth);
			// Example: width 1000 and padding 5+5 give offset 35, available 980 and range 265 to
			// 350. Three columns give 326, so width is 291 and height 218.
			assignedWidth = itemSize - itemPixelOffset;
			// Keeps the 315:236 aspect ratio.
			assignedHeight = (assignedWidth * DesiredThumbnailHeight) / DesiredThumbnailWidth;
		}

		public static Size GetFullSize(double assignedWidth, double assignedHeight, Thickness itemPadding)
		{
			// Inverse of CalculateSizes: adds the item and template padding back.
			return new Size(assignedWidth + itemPadding.Left + itemPadding.Right + ThumbHorizontalPaddingOnDataTemplate, assignedHeight + itemPadding.Top + itemPadding.Bottom + ThumbVerticalPaddingOnDataTemplate);
		}

		private static int GetStateWidth(
			double availableWidth, int minWidth, int maxWidth)
		{
			// Cannot have less than MinNumberStatesPerRow, if availableWidth is too small for more
			// then try to grow.
			double numPossibleRows = Math.Ceiling(availableWidth / minWidth);

			// Attempt to get more than the MinNumberStatesPerRow.
			for (int iNumberStatesRequested = MinNumberStatesPerRow;
				iNumberStatesRequested <= numPossibleRows;
				iNumberStatesRequested++)
			{
				// Column counts are tried from two upward. The first count whose width fits under
				// maxWidth wins, which keeps columns as wide as allowed.
				int finalCardWidth = (int)(availableWidth / iNumberStatesRequested);

				// If we are not exceeding the maximum width, then pick this larger one.
				if (finalCardWidth <= maxWidth)
				{
					// However, this final width cannot be too small, make it at least the minimum size.
					if (finalCardWidth < minWidth)
						return maxWidth;

					return finalCardWidth;
				}
			}

			// Reached when the loop never runs, because the available width holds at most one
			// minimum column, or when no count gets under maxWidth.
			return DesiredThumbnailWidth;
		}
	}
}
