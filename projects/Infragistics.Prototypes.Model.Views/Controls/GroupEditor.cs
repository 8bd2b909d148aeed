using System;
using System.Collections.Generic;
using System.Linq;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Controls
{
    /// <summary>
    /// Provides functionality for grouping view elements that are on the canvas design-surface.
    /// </summary>
    public class GroupEditor
    {
        private readonly SceneEditor _sceneEditor;
        private readonly ViewEditor _viewEditor;

        /// <summary>
        /// Initializes a new instance of the <see cref="GroupEditor"/> class.
        /// </summary>
        /// <param name="sceneEditor">
        /// The <see cref="SceneEditor"/> instance.
        /// </param>
        /// <param name="viewEditor">
        /// The <see cref="ViewEditor"/> instance.
        /// </param>
        public GroupEditor(SceneEditor sceneEditor, ViewEditor viewEditor)
        {
            _viewEditor = viewEditor;
            _sceneEditor = sceneEditor;
        }

        private IVisualContext ViewContext
        {
            get
            {
                return _viewEditor.ViewContext;
            }
        }

        private Layer RootLayer
        {
            get
            {
                return _viewEditor.SceneView.Content.RootLayer;
            }
        }

        /// <summary>
        /// Determines whether the specified control supports group belonging.
        /// </summary>
        /// <param name="group">
        /// The group the control would be added to.
        /// </param>
        /// <param name="model">
        /// The control to check for group belonging support.
        /// </param>
        /// <returns>
        /// True if the specified control can belong to a group; otherwise return false.
        /// </returns>
        public bool CanBeAddedToGroup(Group group, Control model)
        {
            // Items are never groupable, whatever their metadata says.
            if (model is IItem)
            {
                return false;
            }

            if (!CanBeGroupedMetadata(model))
            {
                return false;
            }

            // Ancestors are walked nearest first. Reaching the group before any SharedControl
            // means the control already sits inside it.
            foreach (var ancestor in model.Ancestors())
            {
                if (Object.ReferenceEquals(ancestor, group))
                {
                    return true;
                }

                // The nearest SharedControl ancestor decides: the control may only join a group
                // whose own nearest SharedControl is that same instance.
                if (ancestor is SharedControl)
                {
                    return Object.ReferenceEquals(group.FirstAncestor<SharedControl>(), ancestor);
                }
            }

            // A control outside every SharedControl may not join a group that lives inside one.
            if (group.FirstAncestor<SharedControl>() != null)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether the "group" command is enabled.
        /// </summary>
        /// <param name="selection">
        /// The current selection.
        /// </param>
        /// <returns>
        /// True if the "group" command is enabled; otherwise false.
        /// </returns>
        public bool GroupEnabled(IEnumerable<Control> selection)
        {
            // Only groupable controls count. Descendants of other selected controls are dropped so
            // nested selections are not counted twice.
            var fromSelection = selection.Where(CanBeGroupedMetadata).GetTopLevelElements().ToList();
            if (fromSelection.Count > 1)
            {
                // Several elements can be grouped only when all share the same nearest
                // SharedControl, or all have none.
                return fromSelection.Select(e => e.GetFirstAncestor<SharedControl>(false)).Distinct().Count() <= 1;
            }

            // A lone element enables the command only when it is a container with at least one
            // child.
            if (fromSelection.Count == 1)
            {
                var container = fromSelection[0] as IContainer;
                return container != null && container.Count > 0;
            }

            return false;
        }

        /// <summary>
        /// Determines whether the "remove from group" command is enabled.
        /// </summary>
        /// <param name="group">
        /// The group the selection would be removed from.
        /// </param>
        /// <param name="selection">
        /// The current selection.
        /// </param>
        /// <returns>
        /// True if the "remove from group" command is enabled; otherwise false.
        /// </returns>
        public bool RemoveFromGroupEnabled(Group group, IEnumerable<Control> selection)
        {
            // An empty selection also returns true.
            return selection.All(selected => selected.ParentElement == group);
        }

        /// <summary>
        /// Determines whether the "ungroup" command is enabled.
        /// </summary>
        /// <param name="selection">
        /// The current selection.
        /// </param>
        /// <returns>
        /// True if the "ungroup" command is enabled; otherwise false.
        /// </returns>
        public bool UnGroupEnabled(IEnumerable<Control> selection)
        {
            // An empty selection also returns true.
            return selection.All(c => c is Group);
        }

        /// <summary>
        /// Creates a group from the specified group elements.
        /// </summary>
        /// <param name="controls">
        /// A <see cref="IEnumerable{Control}"/> containing the controls to be grouped.
        /// </param>
        /// <param name="id">
        /// The id of the new group. 
        /// </param>
        /// <returns>
        /// The created group.
        /// </returns>
        public Group Create(IEnumerable<Control> controls, string id = null)
        {
            // The group is built before the check below, so a selection with nothing groupable
            // leaves it unused and returns null.
            var group = new Group();
            if (id != null)
            {
                group.Id = id;
            }

            var groupedControls = GetControlsToGroup(controls);
            if (groupedControls.Count < 1)
            {
                return null;
            }

            // The group starts at the truncated top-left of its members' combined bounds, with
            // zero auto-size. Left 10.7 becomes 10.
            var groupingControlsBounds = ViewContext.GetBounds(groupedControls);
            group.SetBounds(Bounds.CreateAutoSize((int)groupingControlsBounds.Left, (int)groupingControlsBounds.Top, 0, 0));

            // Members with no common container are grouped directly under the root layer.
            var newParentContainter = groupedControls.GetCommonParentContainer() ?? RootLayer;

            // The position above is converted from root-layer coordinates into the target
            // container's coordinates before insertion.
            ViewContext.TranslateToContainer(group, RootLayer, newParentContainter);

            // The group takes the lowest z-order slot among its members, so it sits where the
            // bottommost member was stacked.
            var zIndex = newParentContainter.GetMinChildZOrder(groupedControls);
            newParentContainter.Children.Insert(zIndex, group);

            // Layout is refreshed before the members are moved, so moving them works from the
            // group's laid-out position.
            ViewContext.UpdateLayout();

            _viewEditor.MoveToContainter(groupedControls, group);

            return group;
        }

        /// <summary>
        /// Adds elements to group.
        /// </summary>
        /// <param name="group">
        /// The group instance.
        /// </param>
        /// <param name="controls">
        /// A <see cref="IEnumerable{Control}"/> of elements to be added to the specified group.
        /// </param>
        /// <param name="index">
        /// The index where to insert the elements.
        /// </param>
        /// <param name="translate">
        /// Indicates whether the elements being added to the group should be translated
        /// based on the nearest common ancestor.
        /// </param>
        public void AddToGroup(Group group, IEnumerable<Control> controls, int? index = null, bool translate = true)
        {
            // Controls pass through GetControlsToGroup, so empty groups and ungroupable controls
            // are silently dropped.
            _viewEditor.MoveToContainter(GetControlsToGroup(controls), group, index ?? -1, translate: translate);
        }

        /// <summary>
        /// Adds element to group.
        /// </summary>
        /// <param name="group">
        /// The group instance.
        /// </param>
        /// <param name="childItem">
        /// The control to add.
        /// </param>
        /// <param name="index">
        /// The index where to insert the element.
        /// </param>
        /// <param name="translate">
        /// Indicates whether the element being added to the group should be translated
        /// based on the nearest common ancestor.
        /// </param>
        public void AddToGroup(Group group, Control childItem, int? index = null, bool translate = true)
        {
            AddToGroup(group, GetControlsToGroup(new List<Control> { childItem }), index, translate);
        }

        /// <summary>
        /// Groups the specified elements.
        /// </summary>
        /// <param name="elementsToGroup">
        /// A <see cref="IEnumerable{Control}"/> of the elements to be grouped.
        /// </param>
        /// <param name="newGroupId">
        /// The id of the created group.
        /// </param>
        /// <returns>
        /// The resulting group.
        /// </returns>
        /// <remarks>
        /// If all the specified elements belong to a single group, they are moved into said group. Thus,
        /// the resulting group is the same as the specified one.
        /// If all the specified elements do not belong to any group, a new group is created containing the elements.
        /// </remarks>
        public Group Group(IEnumerable<Control> elementsToGroup, string newGroupId = null)
        {
            var groupedControls = GetControlsToGroup(elementsToGroup);
            var topLevel = groupedControls.GetTopLevelElements().ToList();
            if (topLevel.Count == 0)
            {
                return null;
            }

            // When the top-level elements resolve to a single group, the remaining elements join
            // it instead of a new group being created.
            var group = topLevel.OfType<Group>().FirstIfSingle();
            if (group != null)
            {
                // The unfiltered input is passed on; AddToGroup applies the grouping filter
                // itself.
                var otherElements = elementsToGroup.Where(e => e != group);

                AddToGroup(@group, otherElements);
                return group;
            }

            return Create(topLevel, newGroupId);
        }

        /// <summary>
        /// Ungroups the specified group elements.
        /// </summary>
        /// <param name="elements">
        /// A <see cref="IEnumerable{ViewElement}"/> of the elements to be ungrouped.
        /// </param>
        /// <returns>
        /// A <see cref="IEnumerable{Control}"/> of the containing elements of the ungrouped elements.
        /// </returns>
        public IEnumerable<ViewElement> Ungroup(IEnumerable<ViewElement> elements)
        {
            var result = new List<Control>();
            foreach (var element in elements)
            {
                var group = element as Group;
                if (group == null)
                {
                    continue;
                }

                // The group's resize record for the current key frame is keyed by its id and is
                // dropped because the group goes away.
                _sceneEditor.CurrentKeyFrame.ResizedGroups.Remove(group.Id);
                var container = group.ParentContainer;
                // Children are reinserted at the group's former index, so they keep its place in
                // the stacking order.
                var zIndex = container.Children.IndexOf(group);

                // Children are copied into the result before the move, while group.Children still
                // lists them.
                result.AddRange(group.Children);
                _viewEditor.MoveToContainter(group.Children, container, zIndex);

                // The emptied group is removed only after its children have taken its slot.
                group.ParentContainer.Children.Remove(group);
            }

            return result;
        }

        /// <summary>
        /// Empty groups and ungroupable controls are excluded. Components of composite controls are
        /// added even when their owner was filtered out. Union removes duplicates, only top-level
        /// elements are kept, and the result is sorted with CompareZOrder.
        /// </summary>
        private static List<Control> GetControlsToGroup(IEnumerable<Control> controls)
        {
            return controls
                .Where(control => !(control is Group && ((Group)control).Children.Count <= 0))
                .Where(CanBeGroupedMetadata)
                .Union(controls.SelectMany(e => CompositeControlEditor.GetControlComponents(e)))
                .GetTopLevelElements().OrderBy(ViewElementTreeHelper.CompareZOrder).ToList();
        }

        /// <summary>
        /// A null control or a type without DesignMetadata counts as not groupable.
        /// </summary>
        private static bool CanBeGroupedMetadata(Control control)
        {
            if (control == null)
            {
                return false;
            }

            var dataType = control.GetDataType();
            var metadata = dataType.GetMetadata<DesignMetadata>(true);
            return metadata != null && metadata.CanBeGrouped;
        }

        private void AddChildTo(Control control, IContainer newParent, bool translateControl = true, int? index = null)
        {
            if (index != null)
            {
                // Within the same container the control's own removal shortens the list, so the
                // index is capped at Count - 1. With 5 children, 9 becomes 4. Elsewhere it may
                // equal Count, which appends.
                index = newParent == control.ParentContainer ? Math.Min(newParent.Children.Count - 1, index.Value) : Math.Min(newParent.Children.Count, index.Value);
            }

            // Children of a group's container go through AddToGroup, so they get its filtering and
            // translation.
            var group = newParent.Owner as Group;
            if (group != null)
            {
                AddToGroup(group, control, index, translateControl);
                return;
            }

            var controlContainer = control.ParentContainer;

            // control is removed from its original parent container
            if (controlContainer != null)
            {
                // The control must leave its old container before it is inserted into the new one.
                controlContainer.Children.Remove(control);
            }

            if (index == null)
            {
                newParent.Children.Add(control);
            }
            else
            {
                newParent.Children.Insert(index.Value, control);
            }
        }

        private Point GetChildBoundsAdjustmentForNewGroup(Group newGroup, Control child)
        {
            // A child already directly inside the new group needs no adjustment.
            if (child.ParentControl == newGroup)
            {
                return new Point();
            }

            // The origin of the child's parent is mapped into group coordinates, then the parent
            // container's offset is subtracted. Origin (30,40) with offset (5,0) gives (25,40).
            var childToGroupTransform = ViewContext.GetTransform(child.ParentElement, newGroup);
            var childLocationInNewGroup = childToGroupTransform.Transform(new Point());

            return new Point((int)childLocationInNewGroup.X - child.ParentContainer.OffsetX, (int)childLocationInNewGroup.Y - child.ParentContainer.OffsetY);
        }
    }
}
