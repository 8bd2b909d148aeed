using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Primitives;
using System.Windows;
using System.Collections.Generic;
using System;
using System.Linq;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Documents.Views.Services
{
	/// <summary>
	/// Aligns and distributes model objects using the bounds reported by the tree services; every
	/// move is truncated to whole units before being applied.
	/// </summary>
	public class AlignmentServices
	{
		public const int DefaultSeparation = 10;
		private readonly TreeServices _treeServices;

		public AlignmentServices(TreeServices treeServices)
		{
			_treeServices = treeServices;
		}

		public void AlignBottom(ICollection<DataObject> items)
		{
			// The union of all selected bounds is taken once before any item moves, so every item
			// aligns to the same edge even as earlier items are shifted.
			Rect unionRectangle = GetBounds(items);
			foreach(var item in items)
				AlignBottom(item, unionRectangle);
		}

		public void AlignHorizontalCenter(ICollection<DataObject> items)
		{
			Rect unionRectangle = GetBounds(items);
			foreach (var item in items)
				AlignHorizontalCenter(item, unionRectangle);
		}

		public void AlignVerticalCenter(ICollection<DataObject> items)
		{
			Rect unionRectangle = GetBounds(items);
			foreach (var item in items)
				AlignVerticalCenter(item, unionRectangle);
		}

		public void AlignTop(ICollection<DataObject> items)
		{
			Rect unionRectangle = GetBounds(items);
			foreach (var item in items)
				AlignTop(item, unionRectangle);
		}

		public void AlignLeft(ICollection<DataObject> items)
		{
			Rect unionRectangle = GetBounds(items);
			foreach (var item in items)
				AlignLeft(item, unionRectangle);
		}

		public void AlignRight(ICollection<DataObject> items)
		{
			Rect unionRectangle = GetBounds(items);
			foreach (var item in items)
				AlignRight(item, unionRectangle);
		}

		public void DistributeVertically(ICollection<DataObject> items)
		{
			// Vertical distribution works on Y and Height; horizontal distribution works on X and
			// Width.
			Distribute(items, new Dimension(true));
		}

		public void DistributeHorizontally(ICollection<DataObject> items)
		{
			Distribute(items, new Dimension(false));
		}

		/// <summary>
		/// Distributes objects horizontally or vertically at equal distance apart. Objects are distributed according to 
		/// their center positions. 
		/// </summary>
		private void Distribute(ICollection<DataObject> items, Dimension dimension)
		{
			// If there is less than 3 objects, do nothing
			if (items.Count < 3)
			{
				return;
			}

			// Example: items of widths 20, 30 and 20 spanning 0 to 100 leave 30 units of gap, so
			// the spacing is 30 / 2 = 15.
			Rect wholeArea = GetBounds(items);
			double itemsSizesInGivenDimension = items.Sum(dataObject => dimension.Size(GetBounds(dataObject)));
			// When the items touch or overlap, there is no free space to share out, so the fixed
			// DefaultSeparation is used instead.
			bool theSeparationMayExist = dimension.Size(wholeArea) > itemsSizesInGivenDimension;

			// With free space, the last item already sits at the far edge and is left in place;
			// with the fixed gap, every item including the last must move.
			Rect newlyArrangedObjects = theSeparationMayExist ?
				LinearItemDistribution(items, dimension, (int)((dimension.Size(wholeArea) - itemsSizesInGivenDimension) / (items.Count - 1)), false) :
				LinearItemDistribution(items, dimension, DefaultSeparation, true);

			// If there is no empty space between the elements, we need to preserve the center coordinate of all the objects.
			if (!theSeparationMayExist)
			{
				// Moves the whole arranged row so its centre lands on the old union's centre.
				// Example: the old centre is 50 and the new one is 65, so every item shifts by
				// -15.
				int deltaToPreserveOriginalCenter = (int)(dimension.Coordinate(wholeArea.GetCenterPosition()) - dimension.Coordinate(newlyArrangedObjects.GetCenterPosition()));
				items.ForEach(item => item.SetBounds(dimension.Move(item.GetBounds(), deltaToPreserveOriginalCenter)));
			}
		}

		/// <summary>
		/// Distributes objects next to each other with gives size of empty space in between. 
		/// Objects are processed according to dimension and center objects are centered according to dimension.
		/// Returns union of modfied rectangles
		/// </summary>
		private Rect LinearItemDistribution(IEnumerable<DataObject> items, Dimension dimension, int emptySpaceBetween, bool lastRequiresToBeMoved)
		{
			Rect newlyArrangedObjects = Rect.Empty;

			// Sorts the items by item's center in given dimension
			List<DataObject> sortedItems = items.OrderBy(dataObject => dimension.CenterCoordinate(GetBounds(dataObject))).ToList();

			DataObject lastRectangle = sortedItems.Last();
			// The first item's edge is the anchor, so the first item never moves; each later item
			// is placed relative to it.
			int firstItemCoordinate = (int)dimension.Coordinate(GetBounds(sortedItems.First()));

			foreach (var item in sortedItems)
			{
				var rect = GetBounds(item);

				if (lastRequiresToBeMoved || item != lastRectangle)
				{
					// The move is computed from the bounds read before the move; the value
					// returned by GetBounds is used only to build the new bounds.
					int deltaToNextPosition = firstItemCoordinate - (int)dimension.Coordinate(rect);
					item.SetBounds(dimension.Move(item.GetBounds(), deltaToNextPosition));
					// Rect is a struct, so Union changes this local copy; the result is the union
					// of the moved rectangles.
					newlyArrangedObjects.Union(dimension.Move(rect, deltaToNextPosition));
				}
				else
				{
					newlyArrangedObjects.Union(rect);
				}

				//NB: Since the objects might be with various sizes it is better to determin the correct location after each
				//individual operation. There might be a more efficated way where the position is calculated upfront but that would
				//not account to the different sizes.
				firstItemCoordinate += (int)dimension.Size(rect) + emptySpaceBetween;
			}

			return newlyArrangedObjects;
		}

		#region Align Methods

		#region Horizontal Align

		private void AlignLeft(DataObject obj, Rect rectangle)
		{
			var objRect = GetBounds(obj);
			obj.SetBounds(obj.GetBounds().Move((int)(rectangle.Left - objRect.Left), 0));
		}

		private void AlignRight(DataObject obj, Rect rectangle)
		{
			var objRect = GetBounds(obj);
			obj.SetBounds(obj.GetBounds().Move((int)(rectangle.Right - objRect.Right), 0));
		}

		private void AlignHorizontalCenter(DataObject obj, Rect rectangle)
		{
			var objRect = GetBounds(obj);
			// Centre of the union; the object's left edge is placed half its width to the left of
			// it.
			var center = rectangle.Left + rectangle.Width / 2;
			var left = center - objRect.Width / 2;
			obj.SetBounds(obj.GetBounds().Move((int)(left - objRect.Left), 0));
		}

		#endregion

		#region Vertical Align

		private void AlignTop(DataObject obj, Rect rectangle)
		{
			var objRect = GetBounds(obj);
			obj.SetBounds(obj.GetBounds().Move(0, (int)(rectangle.Top - objRect.Top)));
		}

		private void AlignBottom(DataObject obj, Rect rectangle)
		{
			var objRect = GetBounds(obj);
			obj.SetBounds(obj.GetBounds().Move(0, (int)(rectangle.Bottom - objRect.Bottom)));
		}

		private void AlignVerticalCenter(DataObject obj, Rect rectangle)
		{
			var objRect = GetBounds(obj);
			// Centre of the union; the object's top edge is placed half its height above it.
			var center = rectangle.Top + rectangle.Height / 2;
			var top = center - objRect.Height / 2;
			obj.SetBounds(obj.GetBounds().Move(0, (int)(top - objRect.Top)));
		}

		#endregion

		#region Auxilary methods

		private Rect GetBounds(DataObject obj)
		{
			return _treeServices.GetModelBounds(obj);
		}

		private Rect GetBounds(IEnumerable<DataObject> items)
		{
			return _treeServices.GetModelBounds(items);
		}

		#endregion

		#endregion

		/// <summary>
		/// Lets the distribution code work on either axis: vertical uses Y and Height, horizontal
		/// uses X and Width.
		/// </summary>
		private class Dimension
		{
			private readonly bool _vertical;

			public Dimension(bool vertical)
			{
				_vertical = vertical;
			}

			public double Size(Rect rect)
			{
				return _vertical ? rect.Height : rect.Width;
			}

			public double Coordinate(Rect rect)
			{
				return _vertical ? rect.Y : rect.X;
			}

			public double Coordinate(Point point)
			{
				return _vertical ? point.Y : point.X;
			}

			public Bounds Move(Bounds bounds, int delta)
			{
				return _vertical ? bounds.Move(0, delta) : bounds.Move(delta, 0);
			}

			public Rect Move(Rect bounds, int delta)
			{
				return _vertical ? bounds.Move(0, delta) : bounds.Move(delta, 0);
			}

			public double CenterCoordinate(Rect rect)
			{
				return _vertical ? rect.Y + rect.Height/2 : rect.X + rect.Width/2;
			}
		}
	}
}
