using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls.Design.Peers;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Model.Views.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    /// <summary>
    /// This service provides all functionality related to grouping: group elements toogether, apply actions such as remove and cut, 
    /// edit a group, etc.
    /// </summary>
    public sealed class GroupingServices
    {
        /// <summary>
        /// This array registers the list of types that the grouping service will ignore when adding/removing elements from a group.
        /// </summary>
        private static readonly Type[] _IgnoreTypes = new Type[] 
        {
            // We dont want to allow manipulation of the content of the ListItem due to **List** control has specific commands

            // that create multiple list items and the content represents the whole list item.
            typeof(ListItemContent)
        };
        private readonly ViewDesignerServices _services;
        private readonly GroupEditPolicy _groupEditPolicy;
        private readonly HashSet<Group> _addedGroups;
        private readonly HashSet<Group> _removedGroups;
        private GroupEditorRootContainer _currentEditGroupContainer;
        private bool _processAddedRemovedGroupsQueued;

        /// <summary>
        /// Called when the <see cref="Group"/> currently being edited is changed. The instance of the group being edited can be recovered via <see cref="GroupingServices.CurrentEditingGroup"/>
        /// </summary>
        public event EventHandler<EventArgs> CurrentEditingGroupChanged;
        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="services">View Designer services</param>
        /// <param name="groupEditPolicy"><see cref="GroupEditPolicy"/></param>
        public GroupingServices(ViewDesignerServices services, GroupEditPolicy groupEditPolicy)
        {
            _services = services;
            _groupEditPolicy = groupEditPolicy;
            _addedGroups = new HashSet<Group>();
            _removedGroups = new HashSet<Group>();

            // Listen for Nodes Added/Removed in Tree services in order to the monitor the Groups that are added and removed
            _services.TreeServices.NodeAdded += TreeServicesNodeAdded;
            _services.TreeServices.NodeRemoved += TreeServicesNodeRemoved;

            // Listen for transactions ending, to process any group changes
            _services.UndoRedoServices.Ended += TransactionEnded;
        }
        #endregion Constructor

        #region Public Members

        #region IsEditingGroup

        /// <summary>
        /// Indicates if the root of the views is currently being edited.
        /// </summary>
        public bool IsEditingGroup
        {
            // This compares the edited group with the current root container's control, so it is
            // true only while a group edit is what makes that group the root.
            get { return this.CurrentEditingGroup == _services.GetRootContainer().Control; }
        }

        #endregion IsEditingGroup

        #region CurrentEditingGroup       

        /// <summary>
        /// Gets or sets the instance of the <see cref="Group"/> currently being edited.  
        /// </summary>
        /// <value>
        /// An instance of <see cref="Group"/> instance or Null if there is no Group being edited
        /// </value>
        public Group CurrentEditingGroup
        {
            get
            {
                if (_currentEditGroupContainer != null)
                {
                    return _currentEditGroupContainer.Group;
                }

                return null;
            }
        }
        #endregion CurrentEditingGroup

        #region Register
        public static void Register(ViewDesignerServices services)
        {
            services.AdapterService
                    .Adapt<Group>().To<IRootContainer>()
                    .With(g => new GroupEditorRootContainer(g, services));
        }
        #endregion Register

        #region EditGroup
        /// <summary>
        /// Starts editing the content of the selected group, if the group has no child nodes canceling the edit can cause 
        /// the group to be removed, if the deleteIfEmpty is specified in this method.
        /// </summary>
        /// <param name="group"><see cref="Group"/> to open to edit</param>
        /// <param name="deleteIfEmpty">Indicates if the group must be removed if it when left empty after editing</param>
        public void EditGroup(Group group, bool deleteIfEmpty = false)
        {
            DataContract.NotNull(group, "group");
            // This method is called even on Edit interactions.
            // For example, clicking an already selected group will call this method, check for current editing group
            // If we have a strong business requirement of not calling EditGroup on an already selected group
            // that check could be included on the GroupEditPolicy.
            if (CurrentEditingGroup == group) 
            {
                return;
            }

            _services.ContainerEditServices.EditContainer(group);
        }
        #endregion EditGroup

        #region Does the group enable
        /// <summary>
        /// Used to determine whether an element can be added to a group
        /// </summary>
        /// <param name="group">The group the element would be added to</param>
        /// <param name="model">The element to check</param>
        /// <returns>True if the element can be added to the group, otherwise false</returns>
        public bool CanBeAddedToGroup(Group group, DataObject model)
        {
            if (model is IItem)
            {
                // item templates can't be added directly to a group
                return false;
            }

            var metadata = _services.ControlDesignServices.GetMetadata(model);
            if (!metadata.CanBeGrouped)
            {
                return false;
            }

            foreach (var ancestor in _services.TreeHelper.GetAncestors(model))
            {
                if (ancestor == group)
                {
                    // if the element is already a child of the group it can be added to the group
                    return true;
                }

                // The first shared control found above the element decides the result. The target
                // group must lie under that same shared control.
                if (ancestor is SharedControl)
                {
                    // the only group permitted to contain a shared control, is the shared control
                    return _services.TreeHelper.FirstAncestor<SharedControl>(group) == ancestor;
                }
            }

            // This is reached only when the element has no shared control above it before the
            // target group.
            if (_services.TreeHelper.FirstAncestor<SharedControl>(group) != null)
            {
                // groups inside of shared controls can't be included in another group
                return false;
            }

            // Can not group the root container
            if (model == _services.GetRootContainer().Control)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Used to determine whether grouping is enabled
        /// </summary>
        /// <param name="selection">A list of the selected <see cref="ViewElement"/> instances</param>
        /// <returns>True if grouping is enabled for this list of <see cref="ViewElement"/> instances, otherwise false</returns>
        public bool GroupEnabled(ISet<DataObject> selection)
        {   
            if (IsEditingGroup)
            {
                return false;
            }

            // Returns a list of top level elements so we can also consider descendant elements
            var topLevelElements = _services.TreeHelper.GetTopLevelElements(selection).ToList();
                
            if (topLevelElements.Count > 1)
            {
                // If multiple elements are selected, then only allow grouping 
                // if they are all not the RootNode and all have the same parent 
                // and are top level elements.
                if (topLevelElements.Any(t => t == _services.GetRootContainer().Control))
                {
                    return false;
                }

                // Elements under different shared controls, or some under one and some under none,
                // cannot share a group.
                if (topLevelElements.OfType<ViewElement>().Select(e => e.GetFirstAncestor<SharedControl>(false)).Distinct().Count() > 1)
                {
                    return false;
                }

                if (topLevelElements.Any(x => !_services.ControlDesignServices.GetMetadata(x).CanBeGrouped))
                {
                    return false;
                }

                // Everything is OK. Groups are enabled.
                return true; 
            }
            
            if (topLevelElements.Count == 1)
            {
                // If only one element is selected, then allow grouping 
                // if the elements has more than 1 child elements. 
                // the reason is because elements with only 1 child will render
                // almost the same groups on a single element without a group.
                // No group can ever enclose the root node.
                var container = topLevelElements[0] as IContainer;
                // A single non-group container with children can be wrapped. The root container
                // and groups are excluded.
                return container != null 
                    && !(container is Group) 
                    && container.Count > 0 
                    && container != _services.GetRootContainer();
            }

            // If no element is selected, then grouping is not enabled.
            return false;
        }

        /// <summary>
        /// Used to the determine whether the remove from group feature is currently enabled
        /// </summary>
        /// <param name="group">The group on which the elements may be removed</param>
        /// <param name="selection">The currently selected elements</param>
        /// <returns>True if the remove from group feature is enabled, otherwise false</returns>
        public bool RemoveFromGroupEnabled(Group group, IEnumerable<DataObject> selection)
        {
            foreach (var element in selection)
            {
                if (element is IItem)
                {
                    return false;
                }

                foreach (var ancestor in _services.TreeHelper.GetAncestors(element))
                {
                    // The ancestor walk stops at the group. Only shared controls between the
                    // element and the group can block removal.
                    if (ancestor == group)
                        break;

                    if (ancestor is SharedControl && _services.TreeHelper.FirstAncestor<SharedControl>(group) != ancestor)
                    {
                        // cant remove elements outside the container where the shared control is
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion Does the group enable

        #region UnGroupEnabled

        /// <summary>
        /// Indicates whether ungrouping is enabled, which requires every selected element to be a group
        /// </summary>
        public bool UnGroupEnabled(IEnumerable<DataObject> selection)
        {
            // An empty selection returns true here.
            return selection.All(c => c is Group);
        }
        #endregion

        #region Do Group
        /// <summary>
        /// Groups the selected elements into a <see cref="Group"/>. The new group is placed at the same place as the selected elements.
        /// </summary>
        /// <returns>The <see cref="Group"/> created.</returns>
        public Group Group(IEnumerable<DataObject> elementsToGroup)
        {
            var group = new Group();
            // The set removes duplicates and drops ignored types. If every element is ignored, no
            // group is created and null is returned, and the new Group instance is simply
            // discarded.
            var selection = new HashSet<DataObject>(elementsToGroup.Where(element => !_IgnoreTypes.Contains(element.GetType())));
            if (selection.Count == 0)
            {
                return null;
            }

            var topLevelElementsBeforeProcessing = _services.TreeHelper.GetTopLevelElements(selection).ToList();
            var commonAncestor = _services.TreeHelper.GetCommonAncestor(new HashSet<DataObject>(topLevelElementsBeforeProcessing));

            // The group is added at the end of the common ancestor's children. The loop further
            // down pushes it back into z-order.
            _services.AddChildTo(commonAncestor, group, false);
            var commonAncestorBounds = _services.Tree.GetBounds(commonAncestor);

            foreach (var element in topLevelElementsBeforeProcessing.ToList())
            {
                //When an element that is already a group is added to another one we must replace it 
                //by its children and remove it from the list of items to group.
                var elementsToAdd = RemoveChildGroups(element, null);
                // A selected group is dissolved into its children, which take its place in the
                // list. Composite parts are appended once each, so the whole composite moves
                // together.
                if (elementsToAdd.Count > 0)
                {
                    topLevelElementsBeforeProcessing.AddRange(elementsToAdd);
                    topLevelElementsBeforeProcessing.Remove(element);
                }

                var composite = element as ICompositeControlPart;
                if (composite != null)
                {
                    topLevelElementsBeforeProcessing.AddRange(composite.CompositeParts.Where(cp => !topLevelElementsBeforeProcessing.Contains(cp)));
                }
            }

            // Top level elements are recomputed because dissolving groups and adding composite
            // parts can create ancestor/descendant pairs in the list.
            var topLevelElementsAfterProcessing = _services.TreeHelper.GetTopLevelElements(new HashSet<DataObject>(topLevelElementsBeforeProcessing)).ToList();
            // Layout is forced so the visual bounds read next reflect the children that were just
            // moved out of dissolved groups.
            _services.ModelViewServices.LayerRootVisual.UpdateLayout();

            var boundsOfElementsBeingGrouped = CalculateElementsAbsoluteBounds(topLevelElementsAfterProcessing);

            // Absolute bounds are shifted by the common ancestor's origin. For example, elements
            // at absolute (150,80) inside an ancestor at (100,50) give a group position of
            // (50,30).
            var elementsAbsoluteBoundsRelativeToCommonAncestor = boundsOfElementsBeingGrouped.Move(
                -(int)commonAncestorBounds.Left,
                -(int)commonAncestorBounds.Top);

            // Width and height are 0 with auto size, so the group sizes itself to its content.
            var groupBounds = Bounds.CreateAutoSize(
                elementsAbsoluteBoundsRelativeToCommonAncestor.Left,
                elementsAbsoluteBoundsRelativeToCommonAncestor.Top,
                0, 0);

            BoundsHelper.SetBounds(group, groupBounds);

            // This is read before the elements move, while they still sit in the common ancestor
            // and their indexes are meaningful.
            var commonAncestorZOrder = GetMinChildZOrder(commonAncestor, topLevelElementsAfterProcessing);
            MoveElementsIntoGroup(topLevelElementsAfterProcessing.OfType<ViewElement>(), group, boundsOfElementsBeingGrouped);

            // Send Group to its Z-Order in the commonAncestor. This only needed for when we are dragging an element over the another top level element. 
            // Because we are adding the element to the group prior added it to the end of the list we need to push down the group so it follows Z-Order of the rest of the elements in the commonAncestor.
            for (var i = commonAncestorZOrder; i < commonAncestor.Children.Count - 1; i++)
            {
                // Send backward the group resulting on alternating the order in the Z-Order of Group, Element.
                _services.SendBackward(new List<DataObject>() { group });
            }

            _services.SelectionServices.SelectOnly(group);

            return group;
        }

        #endregion Do Group

        #region UnGroup

        /// <summary>
        /// This command removes a <see cref="Group"/> and puts its elements outside the group
        /// </summary>
        public void Ungroup(IEnumerable<DataObject> elements)
        {
            Collection<Control> elementsAbsoluteBoundsRelativeToCommonAncestor = new Collection<Control>();

            foreach (var element in elements)
            {
                Group e = element as Group;
                if (e != null)
                {
                    // The group id is removed from the current key frame's resized list because
                    // the group itself is about to be removed.
                    _services.SceneEditorServices.CurrentKeyFrame.ResizedGroups.Remove(e.Id);
                    // This could be cached based on every element of child group.
                    Panel commonAncestor = (Panel)e.ParentControl;
                    // Remove the Group to have the children to fill the gap left by group.
                    int groupZIndex = commonAncestor.Children.IndexOf(e);

                    foreach (Control childGroupElement in e.Children)
                    {
                        if (_services.IsSelectable(childGroupElement, false, false, false, true))
                        {
                            elementsAbsoluteBoundsRelativeToCommonAncestor.Add(childGroupElement);
                        }
                    }

                    //adjust the group child bounds for the new parent container
                    AdjustGroupChildBoundsForNewParent(commonAncestor, e);

                    //insert all of the group children into the new parent
                    while (e.Children.Count > 0)
                    {
                        Control element2 = e.Children[0];
                        AddChildTo(element2, commonAncestor, false, groupZIndex);
                        groupZIndex++;
                    }

                    _services.RemoveChild(e);
                }
            }

            if (elementsAbsoluteBoundsRelativeToCommonAncestor.Any())
            {
                _services.SelectionServices.SelectOnly(elementsAbsoluteBoundsRelativeToCommonAncestor);
            }
            else
            {
                _services.SelectionServices.UnselectAll();
            }
        }
        #endregion UnGroup

        #region GroupAncestorForElement

        /// <summary>
        /// Returns the closest <see cref="Group"/> that contains the element, or null if there is none.
        /// </summary>
        /// <param name="element">Element whose group ancestor is searched</param>
        public Group GroupAncestorForElement(ViewElement element)
        {
            if (element.ParentElement == null)
            {
                return null;
            }

            return element.ParentElement as Group ?? GroupAncestorForElement(element.ParentElement);
        }
        #endregion GroupAncestorForElement

        #region GetElementBounds

        /// <summary>
        /// Returns element bounds relative to the parent container.
        /// </summary>
        /// <param name="group">Group whose children bounds are measured</param>
        /// <returns><see cref="Bounds"/> object representing the bounds of the element</returns>
        public Bounds GetElementsRelativeBounds(Group group)
        {
            // From WPF behavior, if the visual does not exist then the Larger allowable value is returned.
            // but we don't want to return that bounds.
            if (group.Children.Count == 0)
            {
                return Bounds.Zero;
            }

            // Initialize the Coordinates to the larger possible value
            double minLeft = double.MaxValue;
            double minTop = double.MaxValue;

            // Initialize the Lengths to the lower possible value
            double maxRight = double.MinValue;
            double maxBottom = double.MinValue;

            for (int i = 0; i < group.Children.Count; i++)
            {
                var child = group.Children[i];

                var childBounds = BoundsHelper.GetBounds(child);
                var childRenderedBounds = _services.Tree.GetBounds(child);

                if (childBounds.Left < minLeft) minLeft = childBounds.Left;
                if (childBounds.Top < minTop) minTop = childBounds.Top;

                var width = childBounds.Width;
                var height = childBounds.Height;

                // Auto-sized children have no stored size, so the rendered size is used. A
                // negative rendered size keeps the stored value.
                if (childBounds.AutoWidth && childRenderedBounds.Width >= 0.0) { width = (int)childRenderedBounds.Width; }
                if (childBounds.AutoHeight && childRenderedBounds.Height >= 0.0) { height = (int)childRenderedBounds.Height; }

                if (childBounds.Left + width > maxRight)
                    maxRight = childBounds.Left + width;

                if (childBounds.Top + height > maxBottom)
                    maxBottom = childBounds.Top + height;
            }

            // The result is the union box in the group's own coordinates. For example, children at
            // (10,20,30x40) and (50,5,10x10) give (10,5,50x55).
            return Bounds.Create((int)minLeft, (int)minTop, (int)(maxRight - minLeft), (int)(maxBottom - minTop));
        }
        #endregion GetElementBounds

        #region AddGroupElementsForMouseOperation
        private static void AddGroupElementsForMouseOperation(ICollection<DataObject> elements, Group group)
        {
            // This recurses through nested groups so a drag or resize moves the leaf elements
            // along with the inner groups.
            foreach (Control child in group.Children)
            {                
                elements.Add(child);

                Group childGroup = child as Group;
                if (childGroup != null)
                {            
                    AddGroupElementsForMouseOperation(elements, childGroup);    
                }
            }
        }

        public void AddGroupElementsForMouseOperation(ICollection<DataObject> elements)
        {
            // Groups are copied to a list first because the loop adds to and removes from the same
            // collection.
            List<Group> groupsInSelection = elements.OfType<Group>().ToList();
            foreach (Group group in groupsInSelection)
            {
                AddGroupElementsForMouseOperation(elements, group);
                // The group itself is removed, so only its descendants (including inner groups)
                // are left for the mouse operation.
                elements.Remove(group);
            }   
        }
        #endregion AddGroupElementsForMouseOperation

        #region MarkGroupsAsResized
        public void MarkGroupsAsResized(IList<Group> elements)
        {
            if (elements == null || elements.Count == 0)
            {
                return;
            }

            // Groups created in the current key frame are skipped, and ids already listed are not
            // added again.
            List<string> elementsToMark = elements.Where(element => _services.SceneEditorServices.WasAddedInCurrentKeyFrame(element) == false).Select(g => g.Id).ToList();

            DataCollection<string> sceneResizedGroups = _services.SceneEditorServices.CurrentKeyFrame.ResizedGroups;
            foreach (string resizedGroup in elementsToMark.Where(resizedGroup => !sceneResizedGroups.Contains(resizedGroup)))
            {
                sceneResizedGroups.Add(resizedGroup);
            }
        }
        #endregion MarkGroupsAsResized

        #region AddCurrentGroupElement
        /// <summary>
        /// This method is used to manage elements while editing a group. The <see cref="CurrentEditingGroup"/> must not be null. 
        /// After calling this method the element bounds might stay the same or they might be adjusted to keep its relative 
        /// position inside the group.
        /// </summary>
        /// <param name="element">Element to be added to the current group.</param>
        public void AddElementToCurrentGroup(Control element)
        {
            DataContract.RequiresState(CurrentEditingGroup != null, "CurrentEditingGroup != null");

            // An element below the group in z-order goes to the bottom of the group, and any other
            // element goes to the top.
            int index = _services.TreeHelper.HasLowerZOrder(element, this.CurrentEditingGroup) 
                ? 0 
                : this.CurrentEditingGroup.Children.Count;

            var composite = element as ICompositeControlPart;
            if (composite != null)
            {
                AddCompositeElementToCurrentGroup(composite, index);
            }
            else
            {
                ProcessElementAndAddToCurrentGroup(element, index);
            }
        }
        #region AddElementsToGroup   

        public void AddElementsToGroup(IEnumerable<Control> elements, Group group, Control beforeElement)
        {
            //For the moment this method adds element to a group at a given position, but it always take the Group's adjustment to account.
            //Perhaps a more flexible version of this method is required, which responsibilities are well separated.
            int index = beforeElement == null 
                ? group.Children.Count 
                : group.Children.IndexOf(beforeElement);

            AddElementsToGroup(elements, group, index);
        }
        #endregion AddElementsToGroup   
        #endregion AddElementToCurrentGroup

        #region RemoveCurrentGroupElement
        /// <summary>
        /// This method is used to remove an element that is being edited. The <see cref="CurrentEditingGroup"/> 
        /// must not be null. The element gets its bounds adjusted to fit its new parent container.
        /// </summary>
        /// <param name="control">Element to be removed from the current group.</param>
        public void RemoveElementFromCurrentGroup(Control control)
        {
            DataContract.RequiresState(CurrentEditingGroup != null, "CurrentEditingGroup != null");

            // We should only remove controls that were previously added to the current group, wich was candidates to be re-positioned.
            if (!this.CurrentEditingGroup.IsAncestorOf(control))
            {
                return;
            }

            var groupParent = (Panel)this.CurrentEditingGroup.ParentControl;
            var absoluteBounds = _services.Tree.GetBounds(groupParent);
            // Removed elements are inserted at the group's own z-order slot in its parent.
            int index = groupParent.Children.IndexOf(this.CurrentEditingGroup);

            var compositeElement = control as ICompositeControlPart;
            if (compositeElement != null)
            {
                List<Control> compositeList = compositeElement.CompositeParts.ToList();

                foreach (var part in compositeList)
                {
                    //MoveToContainter will process the control bounds, this is the final removal of the element from the group
                    PanelManager.MoveToContainter(part,
                        _services.Tree.GetBounds(part), groupParent, absoluteBounds, index);

                    // Elements that leave the edited group are unselected, since selection while
                    // editing is scoped to the group.
                    if (_services.SelectionServices.IsSelected(part))
                    {
                        _services.SelectionServices.Unselect(part);
                    }
                }
            }
            else
            {
                //MoveToContainter will process the control bounds, this is the final removal of the element from the group
                PanelManager.MoveToContainter(control,
                    _services.Tree.GetBounds(control), groupParent, absoluteBounds, index);
                if (_services.SelectionServices.IsSelected(control))
                {
                    _services.SelectionServices.Unselect(control);
                }
            }
        }
        #endregion RemoveCurrentGroupElement

        #region ExitEdit
        /// <summary>
        /// This method is used to stop any group that is being with it initially was created.
        /// </summary>
        public void ExitGroupEdit()
        {
            //Loads current status editing
            if (_services.InteractiveOperationsServices.OperationInProgress)
            {
                _services.InteractiveOperationHelper.EndOperation();
            }

            _services.SelectionServices.UnselectAll();
            _services.ContainerEditServices.EndEditCurrentContainer();
        }
        #endregion ExitEdit
        #endregion Public Members

        #region Private Members

        internal void EnterEdit(GroupEditorRootContainer container)
        {
            _currentEditGroupContainer = container;
            NotifyCurrentEditingGroupChanged();
        }

        internal void ExitEdit(GroupEditorRootContainer container)
        {
            // Only the container that entered the edit can exit it.
            DataContract.Assert(container == _currentEditGroupContainer);

            Group group = container.Group;
            // Selections inside the group are cleared so no child stays selected once the edit
            // closes.
            group.Children.ToList<Control>().Where(group.IsAncestorOf).ToList<Control>().ForEach(_services.SelectionServices.Unselect);

            _currentEditGroupContainer = null;
            NotifyCurrentEditingGroupChanged();
        }

        /// <summary>        
        /// If the group has no children it is deleted.
        /// </summary>
        internal void DeleteIfEmpty(Group group)
        {
            if (group.Children.Count == 0)
            {
                // This runs in its own transaction so the removal can be undone as one step.
                _services.ExecuteInsideTransaction("RemoveGroup", () => _services.RemoveChild(group));
            }
        }

        internal List<Control> RemoveChildGroups(DataObject element, Group existingGroup)
        {
            var children = new List<Control>();
            var groupToRemove = element as Group;

            // The group already being edited is never dissolved here. Any other group has its
            // children moved into its parent at the group's index, and those children are
            // returned.
            if (groupToRemove != null && groupToRemove != existingGroup)
            {
                int index = 0;

                var groupParent = groupToRemove.ParentControl as Panel;

                // A group with no panel parent still returns its children, but they are not
                // reinserted anywhere.
                if (groupParent != null)
                {
                    AdjustGroupChildBoundsForNewParent(groupParent, groupToRemove);
                    index = groupParent.Children.IndexOf(groupToRemove);
                }

                // List of visible controls are required to be re-added to its parent at this point, rather 
                // than when we iterate the list of controls returned by this method since moving children
                // causes effects on the visibility of the controls as they are moved out.
                foreach (var child in groupToRemove.Children.ToList())
                {
                    if (groupParent != null)
                    {
                        AddChildTo(child, groupParent, false, index);
                        index++;
                    }
                    children.Add(child);
                }
            
                _services.RemoveChild(element);            
            }

            // Groups nested deeper in the element (or in its former tree node) are flattened as
            // well. This runs even when the element itself was not a group.
            var nodeItem = _services.Tree.Find(element);
            if (null != nodeItem)
            {
                //Remove inner groups
                this.BreakInnerGroups(nodeItem);
            }

            return children;
        }

        /// <summary>
        /// This returns the lowest index among parent children that are, or contain, one of the
        /// elements, or 0 when none match.
        /// </summary>
        private static int GetMinChildZOrder(Panel parent, IEnumerable<DataObject> elements)
        {
            // get the absolute top-level ancestors
            var ancestors = parent.Children.Where(child => elements.Any(topLevel => child.IsAncestorOf((ViewElement)topLevel) || child == topLevel)).ToList();
            if (!ancestors.Any())
            {
                return 0;
            }

            // get the minimum top-level ancestor zOrder.
            return ancestors.Select(ancestor => parent.Children.IndexOf(ancestor)).Min();
        }

        /// <summary>
        /// This method allows add a composite to a group during a drag and drop interaction.
        /// <remarks>
        /// When the composite is a better candidate for being added to the group, the method
        /// only adds the property that is a child the opposite remains where it was. In other
        /// cases both controls are added to a group.
        /// </remarks>
        /// </summary>
        /// <param name="compositeElement"><see cref="Control"/> composite element to be added to a <see cref="Group"/></param>
        /// <param name="index">Index in the <see cref="Group"/> where the element will be added.</param>
        private void AddCompositeElementToCurrentGroup(ICompositeControlPart compositeElement, int index)
        {
            List<Control> compositePartList = compositeElement.CompositeParts.ToList();
            // A part that already contains the edited group cannot become a child of that group
            // normally. It is moved in through AddAncestorToGroup without adjusting bounds.
            var ancestorPart = compositePartList.FirstOrDefault(part => part.IsAncestorOf(CurrentEditingGroup));

            if (ancestorPart != null)
            {
                ProcessElementAndAddToCurrentGroup(ancestorPart, index, false);
            }
            //Adding the part by part, since they might be inside children groups
            AddElementsToGroup(compositePartList.Where(p => p != ancestorPart), CurrentEditingGroup, index);
        }

        private void ProcessElementAndAddToCurrentGroup(Control element, int index, bool adjustBounds = true)
        {
            // An ancestor is a control that already contains the current editing group.
            // These controls should not modify its bounds since the will be getting its parent group resized.
            bool isAncestor = element.IsAncestorOf(this.CurrentEditingGroup);
            var elementToAdd = RemoveChildGroups(element, this.CurrentEditingGroup);

            if (elementToAdd.Count == 0)
            {
                //there are no child groups to remove, we can add the elements to the group
                AddElementToGroup(element, this.CurrentEditingGroup, index, adjustBounds, isAncestor);
            }
            else
            {
                //the child groups where removed, we have to add their children to the group
                AddElementsToGroup(elementToAdd, this.CurrentEditingGroup, index);
            }
        }
        /// <summary>
        /// Moves all the control whthin the group into a new <see cref="Group"/>
        /// </summary>
        /// <param name="elements">Child Elements to group</param>
        /// <param name="group">Group where the <paramref name="elements"/> will be moved into</param>
        /// <param name="index">Starting group index</param>
        private void AddElementsToGroup(IEnumerable<Control> elements, Group group, int index)
        {
            //We need to get the elements' adjustement before adding any of them to the group
            var elementsWithAdjustement = elements.Select(element => new
            {
                Element = element,
                Adjustment = this.GetChildBoundsAdjustmentForNewGroup(group, element)

            }).ToList();

            foreach (var item in elementsWithAdjustement)
            {
                var currentBounds = BoundsHelper.GetBounds(item.Element);
                var newBounds = currentBounds.Move(
                    (int)item.Adjustment.X,
                    (int)item.Adjustment.Y);
                BoundsHelper.SetBounds(item.Element, newBounds);
            }

            // Bounds were already shifted above, so the add passes adjustBounds false to avoid
            // translating the element a second time.
            foreach (var item in elementsWithAdjustement)
            {
                AddElementToGroup(item.Element, group, index++, false);
            }
        }

        private void NotifyCurrentEditingGroupChanged()
        {
            if (CurrentEditingGroup == null)
            {
                _groupEditPolicy.DeactivateCurrentItem();
            }
            else
            {
                _groupEditPolicy.ActivateOnItem(CurrentEditingGroup);
            }

            if (CurrentEditingGroupChanged != null)
            {
                CurrentEditingGroupChanged(CurrentEditingGroup, null);
            }
        }

        #region GetChildBoundsAdjustmentForNewGroup
        /// <summary>
        /// Calculates the absolute position in the new group of an element
        ///
        /// ancestorDisplacement indicates the offset of the ancestor inside a
        /// group contained by newGroup. This happens when an already existing
        /// group is added to another group. child.ParentControl is the group
        /// and its left and top properties indicates its position relative to the
        /// container in which it resides, but we need to know its position
        /// relative to the child's parent group.
        /// </summary>
        /// <param name="newGroup">Group where element is going to be added.</param>
        /// <param name="child">Element to add.</param>
        /// <returns>A point containing the adjustment for the child</returns>
        private Point GetChildBoundsAdjustmentForNewGroup(Group newGroup, Control child)
        {
            // A child already in the group needs no shift. The zero point keeps its bounds
            // unchanged.
            if(child.ParentControl == newGroup)
            {
                //there is no adjustment, the element is already a child of the group
                return new Point();
            }

            Bounds ancestorBounds = GetElementsRelativeBounds(newGroup);
            Bounds parentBounds;
            var ancestorParentGroup = child.ParentControl as Group;

            // When the child sits in another group, the target origin is taken relative to that
            // group's content origin.
            if (ancestorParentGroup != null)
            {
                parentBounds = GetElementsRelativeBounds(ancestorParentGroup);
                ancestorBounds = Bounds.Create(ancestorBounds.Left - parentBounds.Left,
                                               ancestorBounds.Top - parentBounds.Top, 0, 0);
            }

            Point relativePosition = CalculateRelativePositionVector(child.ParentContainer, newGroup);
            
            return new Point((int)relativePosition.X + ancestorBounds.Left, (int)relativePosition.Y + ancestorBounds.Top);
        }
        #endregion GetChildBounds

        #region Add Element To Group
        private void AddElementToGroup(Control element, Group group, int? index = null, bool adjustBounds = true, bool isAncestor = false)
        {
            DataContract.Assert(!(element is Group));
            // If the element was already added to the group then there is nothing else to do.
            if (object.ReferenceEquals(element.ParentControl, group))
            {
                return;
            }

            if (isAncestor)
            {
                AddAncestorToGroup(element, group);
                return;
            }

            // Invalidate the Parent Group
            var node = _services.Tree.Find(group);
            if (node != null)
            {
                node.IsDirty = true;
            }

            // Add the element to the new group.
            AddChildTo(element, group, adjustBounds, index);
        }

        /// <summary>
        /// When an ancestor (a control that already contains the current editing group) is 
        /// moved to the group, the element will be added and its bounds set to 0, 0 (global space), 
        /// the parent group will kee its bounds and all of the groups descendants will be relocated 
        /// to keep their position inside the group since they were positioned using global coordinates.
        /// </summary>
        /// <param name="element">Control to move into a group.</param>
        /// <param name="group">Target group to where the <paramref name="element"/> will be moved.</param>
        private void AddAncestorToGroup(Control element, Group group)
        {
            //since this is an ancestor, we need to remove all child groups
            this.RemoveChildGroups(element, null);
            // The position is read after inner groups are dissolved, so it is the element's final
            // position in its parent.
            var elementBounds = BoundsHelper.GetBounds(element); //keep the original position of the control.

            //we allow the group to resize based on its content
            BoundsHelper.SetBounds(group, Bounds.CreateAutoSize(elementBounds.Left, elementBounds.Top, 0, 0));

            //add the group to the container, and adjust the element's bounds to (0, 0)
            _services.AddChildTo(element.ParentContainer, group, false);
            BoundsHelper.SetBounds(element, BoundsHelper.GetBounds(element).MoveTo(0, 0));
            _services.AddChildTo(group, element, false);
        }

        /// <summary>
        /// Adjusts the group children bounds to conform with their new parent.
        /// </summary>
        /// <param name="newParent">Future parent of the group being adjusted.</param>
        /// <param name="group">Group whose children require their bounds to be set relative to the new parent</param>
        private void AdjustGroupChildBoundsForNewParent(Panel newParent, Group group)
        {
            Bounds groupBounds = GetElementsRelativeBounds(group);
            Point relativePosition = CalculateRelativePositionVector(group, newParent);
            // The offset makes the children land where they appear. For example, a group at
            // (100,40) in the new parent with content starting at (10,5) shifts each child by
            // (90,35).
            int adjustmentX = (int)relativePosition.X - groupBounds.Left;
            int adjustmentY = (int)relativePosition.Y - groupBounds.Top;
            
            foreach (Control child in group.Children)
            {
                Bounds currBounds = BoundsHelper.GetBounds(child);
                Bounds newBounds = currBounds.Move(adjustmentX, adjustmentY);
                BoundsHelper.SetBounds(child, newBounds);
            }
        }

        private void BreakInnerGroups(DataObjectTreeNode treeItem)
        {
            foreach (var child in treeItem.Children.ToList())
            {
                Group group = child.Model as Group;
                if (null != group)
                {
                    Panel groupParent = group.ParentControl as Panel;
                    int index = groupParent.Children.IndexOf(group);
                    AdjustGroupChildBoundsForNewParent(groupParent, group);

                    foreach (var childFromInnerGroup in group.Children.ToList())
                    {
                        // Children are inserted from the inner group's index upward, keeping its
                        // z-order slot. The index is captured before any move.
                        AddChildTo(childFromInnerGroup, groupParent, false, index++);
                    }
                    _services.RemoveChild(child.Model);
                }
                else
                {
                    // Non-group nodes are searched recursively. Inner groups are dissolved only
                    // one level, because the group node is not descended into.
                    BreakInnerGroups(child);
                }

            }
        }
        #endregion Add Element To group
        #endregion Add Current Element

        #region Monitor Groups Added/Removed

        // Monitors the Current Editing Group, when a transaction ends and the group has been removed 
        // exit the group so the treestructure is not corrupted.
        #region TransactionEnded
        /// <summary>
        /// Guarantees that any enqueued added/removed groups are processed. If the current editing group if removed 
        /// within the transaction, this method exits the group edit.
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event argument of type <see cref="UndoableTransactionEndedEventArgs"/></param>
        private void TransactionEnded(object sender, UndoableTransactionEndedEventArgs e)
        {
            // A forced pass runs at every transaction end, even if nothing is queued, so the
            // edited group's removal is handled before the next user action.
            this.ProcessAddedRemovedGroups(true);
        }
        #endregion TransactionEnded

        #region QueueProcessAddedRemovedGroups

        /// <summary>
        /// Enqueus a call to ProcessAddedRemovedGroups. If such a call is not already queued, it will queue the call so that changes such as the CurrentEditingGroup being 
        /// removed can be processed
        /// </summary>
        private void QueueProcessAddedRemovedGroups()
        {
            // Many node events can arrive within one change. Only one deferred pass is scheduled
            // until it runs or a transaction end forces it.
            if (_processAddedRemovedGroupsQueued)
            {
                return;
            }

            _processAddedRemovedGroupsQueued = true;

            // Call it on the Ui thread because sometimes it may happen when inside a transaction
            UIElementExtensions.RunOnUi(() => ProcessAddedRemovedGroups(false), true);
        }
        #endregion QueueProcessAddedRemovedGroups

        #region ProcessAddedRemovedGroups
        /// <summary>
        /// Exists the group edit if the current editing group was removed
        /// </summary>
        private void ProcessAddedRemovedGroups(bool force)
        {
            // A queued call that runs after TransactionEnded has already forced processing finds
            // the flag cleared and does nothing. This keeps the two paths from exiting the edit
            // twice.
            if (force == false && _processAddedRemovedGroupsQueued == false)
            {
                return;
            }

            // The flag is cleared before ExitGroupEdit runs, because exiting can remove nodes and
            // queue a new pass. That pass must then be allowed to schedule itself.
            _processAddedRemovedGroupsQueued = false;


            // Determine if we have to process changes to the group
            bool groupExitsEditModeImmediatelyAfterBeingAdded = 
                _removedGroups.Contains(this.CurrentEditingGroup) 
                && _addedGroups.Contains(this.CurrentEditingGroup) == false;
            
            _removedGroups.Clear();
            _addedGroups.Clear();

            if (groupExitsEditModeImmediatelyAfterBeingAdded)
            {
                ExitGroupEdit();
            }
        }

        #endregion ProcessAddedRemovedGroups

        #region TreeServices_NodeAdded

        private void TreeServicesNodeAdded(object sender, NodeEventArgs e)
        {
            var group = e.Node.Model as Group;
            if (group != null)
            {
                _addedGroups.Add(group);
                QueueProcessAddedRemovedGroups();
            }
        }
        #endregion TreeServices_NodeAdded

        #region TreeServices_NodeRemoved

        private void TreeServicesNodeRemoved(object sender, NodeEventArgs e)
        {
            var group = e.Node.Model as Group;

            if (group != null)
            {
                // A group added and then removed within the same batch is dropped from the added
                // set, so it counts only as removed.
                _addedGroups.Remove(group);

                if (_removedGroups.Contains(group) == false)
                {
                    _removedGroups.Add(group);
                }

                QueueProcessAddedRemovedGroups();
            }
        }
        #endregion TreeServices_NodeRemoved

        #endregion Monitor Groups Added/Removed

        #region Helper methods

        private Bounds CalculateElementsAbsoluteBounds(IEnumerable<DataObject> elements)
        {
            // The rectangle is truncated to ints and marked auto size.
            Rect elementsBounds = _services.GetVisualBounds(elements);
            return Bounds.CreateAutoSize((int)elementsBounds.Left, (int)elementsBounds.Top, (int)elementsBounds.Width, (int)elementsBounds.Height);
        }

        private void MoveElementsIntoGroup(IEnumerable<ViewElement> elements, Panel target, Bounds elementsAbsoluteBounds)
        {
            // Pending elements are kept in a set. Each one is removed when moved, so the panel
            // scan can stop early.
            var elementList = new HashSet<ViewElement>(elements);
            var children = elementList.GroupBy(element => element.ParentElement);

            foreach (var child in children)
            {
                var panel = (Panel)child.Key;
                // The index advances only when nothing moved, because moving a child shifts the
                // later children down one slot.
                for (int i = 0; i < panel.Children.Count; )
                {
                    var childElement = panel.Children[i];

                    // The rendered bounds are read before reparenting, while the element still has
                    // its old absolute position.
                    var childRect = _services.Tree.GetBounds(childElement);

                    if (elementList.Remove(childElement))
                    {
                        AddChildTo(childElement, target, false);
                        var elementBounds = BoundsHelper.GetBounds(childElement);

                        // move to the new position relative the to topleft corner element rect
                        BoundsHelper.SetBounds(
                            childElement,
                            elementBounds.MoveTo(
                                (int)childRect.Left - elementsAbsoluteBounds.Left,
                                (int)childRect.Top - elementsAbsoluteBounds.Top));

                        // remove from the pending ancestor list
                        if (elementList.Count == 0)
                        {
                            break;
                        }
                    }
                    else
                    {
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Calculates the position of current container relative to its target
        /// container.
        /// </summary>
        /// <param name="currentContainer">Container of a child</param>
        /// <param name="targetContainer">Container to which child is going to be moved</param>
        /// <returns></returns>
        private Point CalculateRelativePositionVector(Control currentContainer, Control targetContainer)
        {
            var currentChildrenVisual = _services.ToVisual(currentContainer);
            GeneralTransform gtTargetGroup = currentChildrenVisual.TransformToVisual(_services.ToVisual(targetContainer));
            // This is the origin of the current container expressed in the target's coordinate
            // space.
            Point absoluteOriginGroup = gtTargetGroup.Transform(new Point(0, 0)); 
            
            return absoluteOriginGroup;
        }

        #region AddChildTo
        private void AddChildTo(Control control, Panel newParent, bool translateControl = true, int? index = null)
        {
            // Account when reparenting, if the control is reparented to the same container then there are one less Z-Order positions.
            if (index.HasValue)
            {
                // When the control already lives in newParent, moving it removes it first, so the
                // last valid slot is Count - 1. Otherwise Count is valid and means append. For
                // example, with 3 children a reparent within the same panel clamps index 5 to 2,
                // while a move from elsewhere clamps it to 3.
                index = newParent == control.ParentContainer 
                    ? Math.Min(newParent.Children.Count - 1, index.Value) 
                    : Math.Min(newParent.Children.Count, index.Value);
            }
            _services.AddChildTo(newParent, control, translateControl, index);
        }
        #endregion AddChildTo

        #endregion Helper Methods
    }
}
