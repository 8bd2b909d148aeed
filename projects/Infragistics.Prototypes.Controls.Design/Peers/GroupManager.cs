/*
 * Adds group-specific insertion on top of the panel manager. When translate is set, the inserted
 * item's bounds are moved by the left and top of the box that holds the group's current children.
 * GetElementsRelativeBounds computes that box from every child's stored bounds. For auto-sized
 * dimensions it uses the size measured through the design helper instead.
 */
using System.Windows;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    public class GroupManager : PanelManager
    {
        public GroupManager(Model.Views.Panel control, IDesignManagerHelper helper)
            : base(control, helper)
        {
        }

        public override Infragistics.Models.Data.DataObject Insert(Infragistics.Models.Data.DataObject item, IContainer defaultContainer, bool translate, int? index)
        {
            Bounds elementsRelativeBounds = Bounds.Zero;
            if (translate)
            {
                // The box is computed before base.Insert runs, so it covers only the children that
                // were present before this insertion.
                elementsRelativeBounds = this.GetElementsRelativeBounds((Model.Views.Group) Control);
            }
            var result = base.Insert(item, defaultContainer, translate, index);
            // A null result from the base means nothing was inserted, so the item's bounds are
            // left unchanged.
            if (result != null)
            {
                if (translate)
                {
                    Bounds bounds = BoundsHelper.GetBounds(item);
                    // The item's bounds are passed through Move with the box's left and top. The
                    // item is then positioned relative to where the existing content sits.
                    BoundsHelper.SetBounds(item, bounds.Move(elementsRelativeBounds.Left, elementsRelativeBounds.Top));
                }
            }
            return result;
        }

        public Bounds GetElementsRelativeBounds(Model.Views.Group group)
        {
            // An empty group has no box, so Zero is returned and translation then moves the item
            // by zero.
            if (group.Children.Count == 0)
            {
                return Bounds.Zero;
            }
            const double MAX_VALUE = double.MaxValue;
            const double MIN_VALUE = double.MinValue;
            
            // The starting values sit at the extremes, so the first child sets all four edges.
            double left = MAX_VALUE, top = MAX_VALUE, right = MIN_VALUE, bottom = MIN_VALUE;
            for (int i = 0; i < group.Children.Count; i++)
            {
                Model.Views.Control child = group.Children[i];
                var childBounds = BoundsHelper.GetBounds(child);
                Rect measured = this.Helper.GetBounds(child);
                if (childBounds.Left < left)
                {
                    left = childBounds.Left;
                }
                if (childBounds.Top < top)
                {
                    top = childBounds.Top;
                }
                int childWidth = childBounds.Width;
                int childHeight = childBounds.Height;
                // An auto-sized dimension uses the measured size if it is non-negative, and
                // otherwise keeps the stored value. Example: auto width with a measured width of
                // 120.6 counts as 120.
                if (childBounds.AutoWidth && measured.Width >= 0)
                {
                    childWidth = (int)measured.Width;
                }
                if (childBounds.AutoHeight && measured.Height >= 0)
                {
                    childHeight = (int)measured.Height;
                }
                if (childBounds.Left + childWidth > right)
                {
                    right = childBounds.Left + childWidth;
                }
                if (childBounds.Top + childHeight > bottom)
                {
                    bottom = childBounds.Top + childHeight;
                }
            }
            // Example: children at 10,20 sized 100x50 and at 60,5 sized 80x30 give left 10, top 5,
            // right 140 and bottom 70. The result is Bounds 10, 5, 130, 65.
            return Bounds.Create((int)left, (int)top, (int)(right - left), (int)(bottom - top));
        }
    }
}
