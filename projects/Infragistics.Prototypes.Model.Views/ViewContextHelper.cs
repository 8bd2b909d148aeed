/*
 * Extension methods on IVisualContext that place, measure and move view elements. A Group's
 * position is taken relative to the top-left of its children, found recursively through nested
 * groups, and SetPosition subtracts that offset before moving. Bounds come either from stored
 * element bounds or from the visual context's measured bounds. The TranslateToContainer overloads
 * move controls between coordinate spaces by applying the context's transform to each control's
 * location, and measured doubles are truncated to ints when they become model positions.
 */
using System.Collections.Generic;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Views
{
    public static class ViewContextHelper
    {
        #region Methods

        public static void SetPosition(this IVisualContext visualContext, ViewElement element, Position point)
        {
            var bounds = element.GetBounds();

            if (bounds == null)
                return;

            // A group's stored location is offset by the top-left of its children, so the target
            // point is shifted back by that offset. For point (100, 50) and children starting at
            // (10, 20), the group moves to (90, 30). Fractions of the offset are truncated.
            var container = element as Group;
            if (container != null)
            {
                var containerPoint = visualContext.GetElementsRelativePosition(container);
                point = new Position(point.X - (int)containerPoint.X, point.Y - (int)containerPoint.Y);
            }

            Bounds newBounds = element.GetBounds().MoveTo(point.X, point.Y);
            element.SetBounds(newBounds);
        }

        public static Rect GetBounds(this IVisualContext visualContext, IEnumerable<ViewElement> items)
        {
            // Union of the measured bounds of all items, starting from extreme values so the first
            // item sets every edge.
            var minX = double.MaxValue;
            var minY = double.MaxValue;
            var maxX = double.MinValue;
            var maxY = double.MinValue;

            foreach (var item in items)
            {
                var itemBounds = visualContext.GetBounds(item, null);
                if (itemBounds.Left < minX)
                    minX = itemBounds.Left;

                if (itemBounds.Top < minY)
                    minY = itemBounds.Top;

                if (itemBounds.Right > maxX)
                    maxX = itemBounds.Right;

                if (itemBounds.Bottom > maxY)
                    maxY = itemBounds.Bottom;
            }

            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }

        public static Point GetElementsRelativePosition(this IVisualContext visualContext, IContainer container)
        {
            // A group with no children contributes no offset.
            if (container.Children.Count == 0)
                return new Point(0d, 0d);

            var x = int.MaxValue;
            var y = int.MaxValue;

            // Takes the smallest left and top over the children. A child that is itself a group
            // adds the offset of its own children, so a group at (5, 5) whose first child sits at
            // (2, 3) counts as (7, 8).
            for (int i = 0; i < container.Children.Count; i++)
            {
                var element = (ViewElement)container.Children[i];
                var bounds = element.GetBounds();

                var elementX = bounds.Left;
                var elementY = bounds.Top;

                var childContainer = element as Group;
                if (childContainer != null)
                {
                    var childContainerPoint = visualContext.GetElementsRelativePosition(childContainer);
                    elementX += (int)childContainerPoint.X;
                    elementY += (int)childContainerPoint.Y;
                }

                if (elementX < x)
                    x = elementX;

                if (elementY < y)
                    y = elementY;
            }

            return new Point(x, y);
        }

        public static Rect GetElementsRelativeBounds(this IVisualContext visualContext, IContainer container)
        {
            if (container.Children.Count == 0)
                return Rect.Empty;

            var x = int.MaxValue;
            var y = int.MaxValue;
            var right = int.MinValue;
            var bottom = int.MinValue;

            for (int i = 0; i < container.Children.Count; i++)
            {
                var element = (ViewElement)container.Children[i];
                var bounds = element.GetBounds();

                var elementX = bounds.Left;
                var elementY = bounds.Top;

                var childContainer = element as Group;
                if (childContainer != null)
                {
                    var childContainerPoint = visualContext.GetElementsRelativePosition(childContainer);
                    elementX += (int)childContainerPoint.X;
                    elementY += (int)childContainerPoint.Y;
                }

                if (elementX < x)
                    x = elementX;

                if (elementY < y)
                    y = elementY;

                var width = bounds.Width;
                var height = bounds.Height;

                // When stored width or height is automatic, the measured size from the visual
                // context is used if it is not empty and not negative. A measured height of 12.7
                // becomes 12.
                if (bounds.AutoWidth || bounds.AutoHeight)
                {
                    var measuredBounds = visualContext.GetBounds(element, null);

                    if (!measuredBounds.IsEmpty)
                    {
                        if (bounds.AutoWidth && measuredBounds.Width >= 0)
                            width = (int)measuredBounds.Width;
                        if (bounds.AutoHeight && measuredBounds.Height >= 0)
                            height = (int)measuredBounds.Height;

                    }
                }

                // The right and bottom edges use the stored left and top, without the nested-group
                // offset that was added to x and y.
                if (bounds.Left + width > right)
                    right = bounds.Left + width;

                if (bounds.Top + height > bottom)
                    bottom = bounds.Top + height;
            }

            return new Rect(x, y, right - x, bottom - y);
        }
        #endregion // Methods

        #region TranslateToContainer
        public static void TranslateToContainer(this IVisualContext visualContext, IEnumerable<Control> controls, IContainer fromContainer, IContainer toContainer)
        {
            // One transform between the two containers' controls is computed and reused for every
            // control.
            var transform = visualContext.GetTransform(fromContainer.Control, toContainer.Control);
            foreach (var control in controls)
            {
                TransformBounds(control, transform);
            }
        }

        public static void TranslateToContainer(this IVisualContext visualContext, Control control, Content fromContent, IContainer container)
        {
            var transform = visualContext.GetTransform(fromContent, container.Owner);
            TransformBounds(control, transform);
        }

        public static void TranslateToContainer(this IVisualContext visualContext, Control control, IContainer fromContainer, IContainer container)
        {
            var transform = visualContext.GetTransform(fromContainer.Control, container.Control);
            TransformBounds(control, transform);
        }

        private static void TransformBounds(Control control, ITransform transform)
        {
            var bounds = control.GetBounds();
            if (bounds == null)
                return;

            // The location is transformed in native coordinates and truncated back to a model
            // position, so 10.8 becomes 10; controls without bounds are left unchanged.
            var newPosition = transform.Transform(bounds.Location.ToNative()).ToPosition();
            control.SetBounds(bounds.MoveTo(newPosition));
        }
        #endregion // TranslateToContainer

        /// <summary>
        /// The model position of a measured point; fractions are truncated toward zero.
        /// </summary>
        public static Position ToPosition(this Point point)
        {
            // For example, (3.9, -2.7) becomes (3, -2).
            return new Position((int)point.X, (int)point.Y);
        }
    }
}
