/*
 * Popover variant whose arrow is a curved bump instead of a straight triangle, with the corners
 * built from edge points. The new properties hide the base path formats. UpdateShape has to be
 * overridden because the base method reads those formats non-virtually and would keep using its
 * own strings. The size check, caching and comma replacement match the base method.
 */
using System;
using Infragistics.Prototypes.IOS.Model;

namespace Infragistics.Prototypes.IOS.Design.Controls.IOS7
{
	public class Popover : Controls.Popover
	{
		/// <summary>
		/// The arrow runs from its left base {7} to its right base {8} along the top edge. The
		/// curve's control points {9} and {10} sit 4 units either side of the centre at the fixed Y
		/// -4.3, so ArrowHeight does not set the bump's height.
		/// </summary>
		protected new string ShapeArrowPositionTopFormat { get { return "M {11} {0} Q {11} {1} {2} {1} L {7} {1} C {9} -4.3 {10} -4.3 {8} {1} L {3} {1} Q {4} {1} {4} {0} L {4} {5} Q {4} {6} {3} {6} L {2} {6} Q {11} {6} {11} {5} z"; } }


		/// <summary>
		/// The path starts on the left side and goes clockwise. The arrow runs from the right base
		/// {5} to the left base {9}, and its control points lie at Y {8}, 4.3 below the control's
		/// height.
		/// </summary>
		protected new string ShapeArrowPositionBottomFormat { get { return "M {10} {0} Q {10} {10} {0} {10} L {1} {10} Q {2} {10} {2} {0} L {2} {3} Q {2} {4} {1} {4} L {5} {4} C {6} {8} {7} {8} {9} {4} L {0} {4} Q {10} {4} {10} {3} z"; } }

		protected override void UpdateShape()
		{
			double width = ActualWidth;
			double height = ActualHeight;

			if (width > 0 && height > 0)
			{
				if (width != LastWidth || height != LastHeight || ArrowPlacement != LastArrowPlacement || ArrowPosition != LastArrowPosition)
				{
					var shapeWidth = ShapeCornerRadius + ArrowWidth / 2 + (width - ShapeCornerRadius * 2 - ArrowWidth) * ArrowPosition / 100;
					var halftht = Thickness / 2;

					if (ArrowPlacement == PopoverArrowPlacement.Top)
					{
						// Unlike the base, {0} includes ArrowHeight, so the left side begins below
						// the arrow band.
						Shape = string.Format(ShapeArrowPositionTopFormat,
							ShapeCornerRadius + ArrowHeight + halftht, //0
							ArrowHeight + halftht, //1
							ShapeCornerRadius + halftht, //2
							width - ShapeCornerRadius - halftht, //3
							width - halftht, //4
							height - ShapeCornerRadius - halftht, //5
							height - halftht, //6
							shapeWidth - ArrowWidth / 2 + halftht, //7
							shapeWidth + ArrowWidth / 2 - halftht, //8
							shapeWidth + 4 - halftht, //9
							shapeWidth - 4 + halftht, //10
							halftht //11
							).Replace(",", ".");

					}
					else if (ArrowPlacement == PopoverArrowPlacement.Bottom)
					{
						Shape = string.Format(ShapeArrowPositionBottomFormat,
							ShapeCornerRadius + halftht, //0
							width - ShapeCornerRadius - halftht, //1
							width - halftht, //2
							height - ShapeCornerRadius - ArrowHeight - halftht, //3
							height - ArrowHeight - halftht, //4
							shapeWidth + ArrowWidth / 2 - halftht, //5
							shapeWidth - 4 + halftht, //6
							shapeWidth + 4 - halftht, //7
							height + 4.3 - halftht, //8
							shapeWidth - ArrowWidth / 2 + halftht, //9
							halftht  //10
							).Replace(",", ".");
					}

					LastWidth = width;
					LastHeight = height;
					LastArrowPlacement = ArrowPlacement;
					LastArrowPosition = ArrowPosition;
				}
			}
		}
	}
}
