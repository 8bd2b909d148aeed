using System;
using System.Collections.Generic;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using System.Linq;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// Services for alignment and distribution of bounds of <see cref="DataObject"/> in a <see cref="IPrototypingTree"/>.
    /// These methods are decoupled from <see cref="TreeServices"/> for testing purposes.
    /// </summary>
    public class AlignmentServices
    {
        /// <summary>
        /// Minimum separation, in case we don't have enough space to spread points evenly.
        /// </summary>
        public const int DefaultSeparation = 10;

        /// <summary>
        /// Auxiliary class for performing distribution operations in both X and Y axes. Same methods can be
        /// used for this distribution with the returned dimension.
        /// </summary>
        private class Dimension 
        {
            /// <summary>
            /// When true, every measurement uses Y and Height; otherwise X and Width. This lets
            /// Distribute serve both axes.
            /// </summary>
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

            /// <summary>
            /// Moves the object's own Bounds, which are written back to the model; the Rect
            /// overload moves measured tree bounds.
            /// </summary>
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
                return _vertical ? rect.Y + rect.Height / 2d : rect.X + rect.Width / 2d;
            }
        }

        #region Private readonly members

        private readonly TreeServices _treeServices;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the new instance of <see cref="AlignmentServices"/>.
        /// </summary>
        /// <param name="treeServices">The tree services that own the instance.</param>
        public AlignmentServices(TreeServices treeServices)
        {
            _treeServices = treeServices;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns true if an alignable attribute exist in the associated named property adapter.
        /// </summary>
        /// <returns>True if alignment is supported for the element.</returns>
        public bool AlignmentEnabledFor(DataObject element)
        {
            // Alignment is disabled for BootstrapBox and for any element whose parent has fluid
            // layout.
            return !BootstrapContainer.ParentHasFluidLayout(element) && !(element is BootstrapBox);
        }

        /// <summary>
        /// Returns a boolean indicating whether the element can be layered or not.
        /// </summary>
        /// <param name="element"> The element whose layering is being checked.</param>
        /// <returns></returns>
        public bool LayeringEnabledFor(DataObject element)
        {
            if (element is BootstrapBox)
            {
                return false;
            }

            // Precondition: the element must be a Control with a parent, or the metadata lookup
            // fails.
            var control = element as Control;
            var parent = control.ParentElement;
            var designMetadata = parent.GetDataType().GetMetadata<Model.Design.DesignMetadata>(true);
            // A parent type without design metadata counts as supporting layering.
            return designMetadata == null || designMetadata.SupportsLayering;
        }


        /// <summary>
        /// Aligns selected items to the bottom edge of the selection.
        /// </summary>
        public void AlignBottom(ICollection<DataObject> items)
        {
            var rectangle = GetBounds(items);
            // An empty union of the selection's bounds leaves every item untouched.
            if (rectangle.IsEmpty)
            {
                return;
            }
            foreach (var obj in items)
            {
                AlignBottom(obj, rectangle);
            }
        }
        
        /// <summary>
        /// Aligns selected items to the horizontal center of the overall selection.
        /// </summary>
        public void AlignHorizontalCenter(ICollection<DataObject> items)
        {
            var rectangle = GetBounds(items);
            if (rectangle.IsEmpty)
            {
                return;
            }
            foreach (var obj in items)
            {
                AlignHorizontalCenter(obj, rectangle);
            }
        }

        /// <summary>
        /// Aligns selected items to the vertical center of the overall selection.
        /// </summary>
        public void AlignVerticalCenter(ICollection<DataObject> items)
        {
            var rectangle = GetBounds(items);
            if (rectangle.IsEmpty)
            {
                return;
            }
            foreach (var obj in items)
            {
                AlignVerticalCenter(obj, rectangle);
            }
        }

        /// <summary>
        /// Aligns selected items to the top of the overall selection.
        /// </summary>
        public void AlignTop(ICollection<DataObject> items)
        {
            var rectangle = GetBounds(items);
            if (rectangle.IsEmpty)
            {
                return;
            }
            foreach (var obj in items)
            {
                AlignTop(obj, rectangle);
            }
        }

        /// <summary>
        /// Aligns selected items to the left edge of the overall selection.
        /// </summary>
        public void AlignLeft(ICollection<DataObject> items)
        {
            var rectangle = GetBounds(items);
            if (rectangle.IsEmpty)
            {
                return;
            }
            foreach (var obj in items)
            {
                AlignLeft(obj, rectangle);
            }
        }

        /// <summary>
        /// Aligns selected items to the right edge of the overall selection.
        /// </summary>
        public void AlignRight(ICollection<DataObject> items)
        {
            var rectangle = GetBounds(items);
            if (rectangle.IsEmpty)
            {
                return;
            }
            foreach (var obj in items)
            {
                AlignRight(obj, rectangle);
            }
        }

        /// <summary>
        /// Distributes items vertically between the first and last of them.
        /// If there are two or less items selected, no distribution is done.
        /// </summary>
        public void DistributeVertically(ICollection<DataObject> items)
        {
            Distribute(items, new Dimension(true));
        }

        /// <summary>
        /// Distributes items horizontally between the first and last of them.
        /// If there are two or less items selected, no distribution is done.
        /// </summary>
        public void DistributeHorizontally(ICollection<DataObject> items)
        {
            Distribute(items, new Dimension(false));
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Distributes items to the dimension specified by the dimension parameter. That is, if it's vertical, it distributes them
        /// vertically. If dimension is horizontal, they are distributed horizontally.
        /// If there are two or less items selected, no distribution is done.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="dimension"> Dimension where the items will be distributed, horizontally or vertically.</param>
        private void Distribute(ICollection<DataObject> items, Dimension dimension)
        {
            //If we have less than three items selected, there will be no point at which, anything's distributed;
            //either all objects are moved, or one just one (if there are two)
            if (items.Count < 3)
            {
                return;
            }

            var overall = GetBounds(items);
            if (overall.IsEmpty)
            {
                return;
            }

            //Overall dimension of all elements
            var itemsEnvelopeDimension = items.Sum(dataObject => dimension.Size(GetBounds(dataObject)));

            //Whether the items are separated in space or not; it means: if after placing all of them next to each other, with no
            //empty space betweeen, they overflow the selection limits, or if they are distributed with a certain separation
            //(may fit without overflow)
            var isSeparated = dimension.Size(overall) > itemsEnvelopeDimension;

            //Calculates the distribution which will be common to both cases
            var distributedArea = isSeparated 
                ? LinearItemDistribution(items, dimension, (int)((dimension.Size(overall) - itemsEnvelopeDimension) / (items.Count - 1)), false)
                : LinearItemDistribution(items, dimension, DefaultSeparation, true);

            //Since the result may got a rectangle different to the overall we started with, if elements are NOT separated, we need to shift all elements 
            //to preserve the position
            if (!isSeparated)
            {
                // Truncated to whole units, matching the int deltas used by Move.
                var deltaToPreserveOriginalCenter = (int)(dimension.Coordinate(overall.GetCenterPosition()) - dimension.Coordinate(distributedArea.GetCenterPosition()));

                items.ForEach(item =>
                {
                    // The item is re-read after LinearItemDistribution moved it, so this shift is
                    // added on top of that move.
                    BoundsHelper.SetBounds(item, dimension.Move(item.GetBounds(), deltaToPreserveOriginalCenter));
                });
            }
        }

        /// <summary>
        /// Distributes elements linearly according to coordinates obtained by dimension
        /// </summary>
        private Rect LinearItemDistribution(IEnumerable<DataObject> items, Dimension dimension, int emptySpaceBetween, bool lastRequiresToBeMoved)
        {
            //The bounds of all affected dataobjects
            var linearBounds = Rect.Empty;

            //sort items by given dimension
            var orderedItems = items.OrderBy(dataObject => dimension.CenterCoordinate(GetBounds(dataObject))).ToList();
            var lastObject = orderedItems.Last();
            // Packing starts at the first item's own edge, so that item gets a delta of 0.
            var start = (int)dimension.Coordinate(GetBounds(orderedItems.First()));

            //Distribute the elements 
            foreach (var obj in orderedItems)
            {
                var bounds = GetBounds(obj);
                // When separated, the last item stays put; its far edge already marks the end of
                // the selection, up to truncation.
                if (lastRequiresToBeMoved || obj != lastObject)
                {
                    var delta = start - (int)dimension.Coordinate(bounds);
                    BoundsHelper.SetBounds(obj, dimension.Move(obj.GetBounds(), delta));
                    // The bounds were captured before SetBounds, so the moved rectangle must be
                    // recomputed for the union.
                    linearBounds.Union(dimension.Move(bounds, delta));
                }
                else
                {
                    linearBounds.Union(bounds);
                }
                // The next start is this item's size plus the gap, truncated to whole units.
                start += (int)dimension.Size(bounds) + emptySpaceBetween;
            }
            return linearBounds;
        }

        private void AlignLeft(DataObject obj, Rect rectangle)
        {
            var bounds = GetBounds(obj);
            // Measured in tree bounds, but the delta is applied to the object's own Bounds; it is
            // truncated to int.
            BoundsHelper.SetBounds(obj, obj.GetBounds().Move((int)(rectangle.Left - bounds.Left), 0));
        }

        private void AlignRight(DataObject obj, Rect rectangle)
        {
            var bounds = GetBounds(obj);
            BoundsHelper.SetBounds(obj, obj.GetBounds().Move((int)(rectangle.Right - bounds.Right), 0));
        }

        private void AlignHorizontalCenter(DataObject obj, Rect rectangle) 
        {
            var bounds = GetBounds(obj);
            // E.g. rectangle Left 0 and Width 100 give a centre of 50; a 30-wide item gets a new
            // left of 35, so one at left 10 moves 25.
            var center = rectangle.Left + rectangle.Width / 2;
            var noldCenter = center - bounds.Width / 2;
            BoundsHelper.SetBounds(obj, obj.GetBounds().Move((int)(noldCenter - bounds.Left), 0));
        }

        private void AlignTop(DataObject obj, Rect rectangle)
        {
            var bounds = GetBounds(obj);
            BoundsHelper.SetBounds(obj, obj.GetBounds().Move(0, (int)(rectangle.Top - bounds.Top)));
        }

        private void AlignBottom(DataObject obj, Rect rectangle)
        {
            var bounds = GetBounds(obj);
            BoundsHelper.SetBounds(obj, obj.GetBounds().Move(0, (int)(rectangle.Bottom - bounds.Bottom)));
        }

        private void AlignVerticalCenter(DataObject obj, Rect rectangle)
        {
            var bounds = GetBounds(obj);
            // Same as the horizontal case: the new top is the middle minus half the item's height,
            // and the delta is truncated.
            var middle = rectangle.Top + rectangle.Height / 2;
            var noldMiddle = middle - bounds.Height / 2;
            BoundsHelper.SetBounds(obj, obj.GetBounds().Move(0, (int)(noldMiddle - bounds.Top)));
        }

        private Rect GetBounds(DataObject obj)
        {
            return _treeServices.GetModelBounds(obj);
        }

        private Rect GetBounds(IEnumerable<DataObject> items)
        {
            return _treeServices.GetModelBounds(items);
        }

        #endregion
    }
}
