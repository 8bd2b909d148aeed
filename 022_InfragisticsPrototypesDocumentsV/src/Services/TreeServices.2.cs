/*
 * Keeps a tree of design-surface models and, per tree root, a set of drop-target containers, and
 * stores visibility, lock and selectability flags on the tree nodes as attached properties. The
 * base tree manager calls OnNodeAdded and OnNodeRemoved. OnNodeAdded registers drop-capable
 * containers under their root and initialises the node's flags. OnNodeRemoved unregisters them.
 * Model property changes for visibility or locking push the flags down through descendants and
 * drop nodes that became unselectable from the selection. Drag-and-drop queries filter the
 * registered containers of a root by bounds and by CanMoveObjectToContainer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.PropertyEditor;
using Infragistics.Prototypes.Activation;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model.Views;
using Infragistics.Prototypes.Services;

namespace Infragistics.Prototypes.Documents.Views.Services
{
    using System.Linq;
    

    public class  TreeServices : DataObjectTreeManager
    {
        #region dependency properties

        /// <summary>
        /// These flags live on tree nodes, not on models. The four registered with null metadata
        /// default to false, while IsSelectable defaults to true.
        /// </summary>
        public static readonly DependencyProperty VisibleProperty = DependencyProperty.RegisterAttached("Visible", typeof(bool), typeof(TreeServices), null);
        public static readonly DependencyProperty LockedProperty = DependencyProperty.RegisterAttached("Locked", typeof(bool), typeof(TreeServices), null);
        public static readonly DependencyProperty AncestorInvisibleProperty = DependencyProperty.RegisterAttached("AncestorInvisible", typeof(bool), typeof(TreeServices), null);
        public static readonly DependencyProperty AncestorLockedProperty = DependencyProperty.RegisterAttached("AncestorLocked", typeof(bool), typeof(TreeServices), null);
        public static readonly DependencyProperty IsSelectableProperty = DependencyProperty.RegisterAttached("IsSelectable", typeof(bool), typeof(TreeServices), new PropertyMetadata(true));

        #endregion 

        private readonly ViewDesignerServices _services;
        private readonly TreeHelper _treeHelper;
        
        /// <summary>
        /// Maps each tree root to the drop-capable containers registered under it.
        /// UnregisterContainer removes a root's entry once its set becomes empty, so a root present
        /// here always has at least one container.
        /// </summary>
        private readonly Dictionary<DataObject, HashSet<IContainer>> _surfaceContainers;
        /// <summary>
        /// Reverse index from container to its root, so a container can be unregistered without
        /// knowing its root. Its key set matches the union of the sets in _surfaceContainers.
        /// </summary>
        private readonly Dictionary<IContainer, DataObject> _surfaceContainerToRoot;

        public TreeServices(ViewDesignerServices services, TreeHelper treeHelper)
            : base(services.NotifyChangesServices, services.ModelViewServices,
                  new ParentResolver(),
                  new BoundsResolver(services.ModelViewServices))
        {
            _services = services;
            _treeHelper = treeHelper;

            _surfaceContainers = new Dictionary<DataObject, HashSet<IContainer>>();
            _surfaceContainerToRoot = new Dictionary<IContainer, DataObject>();

            // Visibility and lock changes on models reach OnModelPropertyChanged through this
            // handler, which keeps the node flags current after InitNode.
            _services.ModelServices.ModelPropertyChanged += OnModelPropertyChanged;
        }

        /// <summary>
        /// Counts registered containers across all roots, since each container appears once in the
        /// reverse map.
        /// </summary>
        public int SurfaceContainersCount
        {
            get { return _surfaceContainerToRoot.Count; }
        }

        #region attached properties

        public static bool GetLocked(DependencyObject node)
        {
            return (bool)node.GetValue(LockedProperty);
        }

        public static void SetLocked(DependencyObject node, bool value)
        {
            node.SetValue(LockedProperty, value);
        }

        public static bool GetIsSelectable(DependencyObject node)
        {
            return (bool)node.GetValue(IsSelectableProperty);
        }

        public static void SetIsSelectable(DependencyObject node, bool value)
        {
            node.SetValue(IsSelectableProperty, value);
        }

        public static void SetAncestorLocked(DependencyObject node, bool value)
        {
            node.SetValue(AncestorLockedProperty, value);
        }

        public static bool GetAncestorLocked(DependencyObject node)
        {
            return (bool)node.GetValue(AncestorLockedProperty);
        }

        public static void SetAncestorInvisible(DependencyObject node, bool value)
        {
            node.SetValue(AncestorInvisibleProperty, value);
        }

        public static bool GetAncestorInvisible(DependencyObject node)
        {
            return (bool)node.GetValue(AncestorInvisibleProperty);
        }

        public static bool GetVisible(DependencyObject node)
        {
            return (bool)node.GetValue(VisibleProperty);
        }

        public static void SetVisible(DependencyObject node, bool value)
        {
            node.SetValue(VisibleProperty, value);
        }

        #endregion

        #region model-related services

        public bool InModelVisualTree(DataObject model)
        {
            return _services.ControlDesignServices.GetMetadata(model).InVisualTree;
        }

        public Rect GetModelBounds(DataObject model)
        {
            return Tree.GetBounds(model);
        }

        /// <summary>
        /// Shifts the model's bounds into the coordinate space of relativeTo. For example, a model
        /// at (150,80) sized 40x20 relative to a root at (100,50) gives (50,30,40,20).
        /// </summary>
        public Rect GetModelBounds(DataObject relativeTo, DataObject model)
        {
            var bounds = GetModelBounds(model);
            var rootBounds = GetModelBounds(relativeTo);
            return new Rect(bounds.Left - rootBounds.Left, bounds.Top - rootBounds.Top, bounds.Width, bounds.Height);
        }

        /// <summary>
        /// Builds the union rectangle of all items by tracking the extreme edges. For example,
        /// items at (0,0,10,10) and (20,5,10,10) give (0,0,30,15). Callers pass at least one item.
        /// </summary>
        public Rect GetModelBounds(IEnumerable<DataObject> items)
        {
            var minx = double.MaxValue;
            var miny = double.MaxValue;
            var maxx = double.MinValue;
            var maxy = double.MinValue;
            foreach (var item in items)
            {
                var bounds = GetModelBounds(item);
                if (bounds.Left < minx)
                    minx = bounds.Left;
                if (bounds.Top < miny)
                    miny = bounds.Top;
                if (bounds.Right > maxx)
                    maxx = bounds.Right;
                if (bounds.Bottom > maxy)
                    maxy = bounds.Bottom;
            }
            return new Rect(minx, miny, maxx - minx, maxy - miny);
        }

        /// <summary>
        /// This is a lazy iterator, so nothing is checked until it is enumerated. It yields the
        /// containers under rootBranch whose bounds fully contain the given rectangle and that
        /// accept the moved objects. A root with no registered containers yields nothing. Order
        /// follows HashSet enumeration, not visual stacking.
        /// </summary>
        public IEnumerable<IContainer> GetTargetContainersBelow(Rect bounds, DataObject rootBranch, IEnumerable<DataObject> objectsToMove)
        {
            HashSet<IContainer> containers;
            if (!_surfaceContainers.TryGetValue(rootBranch, out containers))
                yield break;

            foreach (var container in containers)
            {
                if (!Tree.GetBounds(container.Control).Contains(bounds))
                    continue;

                if (!CanMoveObjectToContainer(objectsToMove, container.Control))
                    continue;

                yield return container;
            }
        }

        /// <summary>
        /// Works like GetTargetContainersBelow, but a container qualifies when its bounds contain
        /// the point rather than a whole rectangle.
        /// </summary>
        public IEnumerable<IContainer> GetTargetContainersAt(Point position, DataObject rootBranch, IEnumerable<DataObject> objectsToMove)
        {
            HashSet<IContainer> containers;
            if (!_surfaceContainers.TryGetValue(rootBranch, out containers))
                yield break;

            foreach (var container in containers)
            {
                Rect bounds = Tree.GetBounds(container.Control);
                if (!bounds.Contains(position))
                    continue;

                if (!CanMoveObjectToContainer(objectsToMove, container.Control))
                    continue;

                yield return container;
            }
        }

        /// <summary>
        /// Looks in the rectangle for models whose metadata blocks drops over containers, leaving
        /// out those the tree helper reports as descendants of controlA. The first candidate
        /// decides the result, so it depends on the order GetModelsIn yields. Reaching controlA
        /// itself returns false. Candidates that are excluded, or have an excluded ancestor, are
        /// skipped. Any other candidate returns true.
        /// </summary>
        public bool HasSomeOuterElementOnTop(DataObject controlA, Rect position, HashSet<DataObject> excludedElements)
        {
            var models = ModelViewServices.GetModelsIn(position, m =>
              {
                  return _services.ControlDesignServices.GetMetadata(m).BlocksElementsDroppedOverContainers &&
                         !_treeHelper.IsAncestor(controlA, m);
              });

            foreach (var model in models)
            {
                if (model == controlA)
                    return false;

                if (excludedElements.Contains(model))
                    continue;

                var hasExcludedAncestors = false;
                foreach (var ancestor in _treeHelper.GetAncestors(model))
                {    
                    if (excludedElements.Contains(ancestor))
                    {
                        hasExcludedAncestors = true;
                        break;
                    }
                }

                if (hasExcludedAncestors)
                    continue;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Walks the hit-test results at the position and returns true if controlA's view comes
        /// before controlB's. It returns false when B comes first or neither is hit.
        /// </summary>
        public bool IsVisualOver(DataObject controlA, DataObject controlB, Point position)
        {
            var elementA = ModelViewServices.GetViewFor(controlA);
            var elementB = ModelViewServices.GetViewFor(controlB);
            foreach (var item in ModelViewServices.HitTest(position, ModelViewServices.LayerRootVisual))
            {
                if (item == elementA)
                    return true;
                if (item == elementB)
                    return false;
            }

            return false;
        }

        #endregion

        #region Locking

        /// <summary>
        /// A model counts as locked when its lock extension is set, or when its data type is not in
        /// the supported-controls feature list.
        /// </summary>
        public bool IsLocked(DataObject sceneModel)
        {
            return sceneModel.GetLocked() || !Features.SupportsControl(sceneModel.GetDataType().FullName);
        }

        /// <summary>
        /// Changes the lock through the scene editor instead of writing the node flag directly.
        /// Node flags follow only through OnModelPropertyChanged.
        /// </summary>
        public void SetLocked(DataObject sceneModel, bool locked)
        {
            _services.SceneEditorServices.UpdateViewObject(sceneModel, model => model.SetLocked(locked), null, processEvents: true);
        }

        public bool IsAnyAncestorOrSelfLocked(DataObject model)
        {
            return IsLocked(model) || IsAnyAncestorLocked(model);
        }

        /// <summary>
        /// Returns false for models that are not in the tree. Only ancestors are tested here;
        /// IsAnyAncestorOrSelfLocked adds the model itself.
        /// </summary>
        public bool IsAnyAncestorLocked(DataObject model)
        {
            var node = Tree.Find(model);
            if (node == null)
                return false;

            var lockedParent = Tree.GetFirstAncestor(node, n => n.Model != null && IsLocked(n.Model));
            return lockedParent != null;
        }

        public bool InsideScreenPart(DataObject model)
        {
            var node = Tree.Find(model);
            if (node == null)
                return false;

            var screenPartParent = Tree.GetFirstAncestor(node, n => n.Model is ScreenPartInstance);
            return screenPartParent != null;
        }
        /// <summary>
        /// Models that are not controls are never treated as hidden. The control's own visibility
        /// is checked before the tree lookup, so a hidden control that is not in the tree still
        /// reports true.
        /// </summary>
        public bool IsAnyAncestorOrSelfHidden(DataObject model)
        {
            var control = model as Control;
            if (control == null)
                return false;

            if (!control.IsVisible)
                return true;
            
            var node = Tree.Find(model);
            if (node == null)
                return false;

            var hiddenParent = Tree.GetFirstAncestor(node, n => n.Model is Control && !((Control)n.Model).IsVisible);
            return (hiddenParent != null);
        }
        #endregion

        #region private methods

        /// <summary>
        /// Applies the drop rules in order and rejects at the first one that fails: group scope,
        /// locked ancestors, hidden self or ancestors, each moved element's own CanMoveTo, then the
        /// composite-control rules.
        /// </summary>
        private bool CanMoveObjectToContainer(IEnumerable<DataObject> objectsToMove, Control container)
        {
            if (_services.GroupingServices.IsEditingGroup)
            {
                // While a group is being edited, only containers inside that group can receive
                // objects. Outside group editing, containers nested in any group are rejected.
                if(!_services.TreeHelper.IsAncestor(_services.GroupingServices.CurrentEditingGroup, container))
                    return false;
            }
            else if(_services.TreeHelper.FirstAncestor<Group>(container) != null)
                return false;

            // Only the container's ancestors are checked for locks here; its own lock flag is not
            // consulted.
            if (IsAnyAncestorLocked(container))
                return false;

            if (IsAnyAncestorOrSelfHidden(container))
                return false;

            foreach (var model in objectsToMove)
            {
                var element = model as ViewElement;
                if (element != null && !element.CanMoveTo(container))
                    return false;
            }

            if (!_services.CompositeControlsServices.CanMoveObjectsToContainer(objectsToMove, container))
                    return false;

            return true;
        }

        /// <summary>
        /// Unregisters the container before raising NodeRemoved, so handlers no longer see it among
        /// the drop targets.
        /// </summary>
        protected override void OnNodeRemoved(DataObjectTreeNode node, DataObject model)
        {
            var container = model as IContainer;
            if (container != null)
                UnregisterContainer(container);

            if (NodeRemoved != null)
                NodeRemoved(this, new NodeEventArgs { Node = node });
        }

        /// <summary>
        /// Only container models that have a visual and whose metadata supports drops are
        /// registered, keyed by the root of their tree. InitNode runs before NodeAdded is raised,
        /// so handlers see the node's flags already set.
        /// </summary>
        protected override void OnNodeAdded(DataObjectTreeNode node)
        {
            var container = node.Model as IContainer;
            if (container != null)
            {
                var element = node.Visual;
                var metadata = _services.ControlDesignServices.GetMetadata(node.Model);

                if (element != null && metadata.IsDropSupported)
                {
                    var containerRoot = Tree.GetRoot(node);
                    RegisterContainer(containerRoot, container);
                }
            }

            InitNode(node);

            if (NodeAdded != null)
                NodeAdded(this, new NodeEventArgs { Node = node });
        }

        /// <summary>
        /// Creates the root's set on first use. Each container may be registered once; a second
        /// registration throws from Dictionary.Add.
        /// </summary>
        private void RegisterContainer(DataObject root, IContainer container)
        {
            HashSet<IContainer> containers;
            if (!_surfaceContainers.TryGetValue(root, out containers))
            {
                containers = new HashSet<IContainer>();
                _surfaceContainers[root] = containers;
            }
            containers.Add(container);

            _surfaceContainerToRoot.Add(container, root);
        }

        /// <summary>
        /// Does nothing for containers that were never registered. It removes an empty root set so
        /// later queries for that root stop at TryGetValue.
        /// </summary>
        private void UnregisterContainer(IContainer container)
        {
            DataObject root;
            if (_surfaceContainerToRoot.TryGetValue(container, out root))
            {
                _surfaceContainerToRoot.Remove(container);
                var rootContainers = _surfaceContainers[root];
                if (rootContainers.Remove(container))
                {
                    if (rootContainers.Count == 0)
                        _surfaceContainers.Remove(root);
                }
            }
        }

        /// <summary>
        /// Here visible means the whole ancestor chain above the children is visible. Each child
        /// gets AncestorInvisible = !visible. Recursion stops at children that are themselves
        /// hidden, because their subtree stays invisible either way. For example, hiding A marks
        /// visible child B and recomputes it as unselectable before continuing, while hidden child
        /// C is only flagged.
        /// </summary>
        private void SetAncestorInvisibleForDescendants(DataObjectTreeNode treeNode, bool visible)
        {
            foreach (var child in treeNode.Children)
            {
                SetAncestorInvisible(child, !visible);
                if (GetVisible(child))
                {
                    UpdateSelectable(child, GetLocked(child), visible);
                    SetAncestorInvisibleForDescendants(child, visible);
                }
            }
        }

        /// <summary>
        /// Mirrors the visibility walk for locks. Each child gets AncestorLocked = locked.
        /// Recursion and the selectability update stop at children that are locked themselves,
        /// since their subtree stays locked regardless.
        /// </summary>
        private void SetAncestorLockedForDescendants(DataObjectTreeNode treeNode, bool locked)
        {
            foreach (var child in treeNode.Children)
            {
                SetAncestorLocked(child, locked);
                if (!GetLocked(child))
                {
                    UpdateSelectable(child, locked, GetVisible(child));
                    SetAncestorLockedForDescendants(child, locked);
                }
            }
        }
        /// <summary>
        /// Sets the node's own flag before deriving its ancestor flag from the parent, and does so
        /// for locks first and then visibility. A locked or hidden node also pushes its state to
        /// any children it already has. Children added later read it from their parent when their
        /// own InitNode runs. Models that are not controls count as not visible.
        /// </summary>
        private void InitNode(DataObjectTreeNode node)
        {
            var locked = IsLocked(node.Model);
            SetLocked(node, locked);
            if (locked)
                SetAncestorLockedForDescendants(node, locked);

            SetAncestorLocked(node, node.Parent != null && (GetLocked(node.Parent) || GetAncestorLocked(node.Parent)));

            var visible = node.Model is Control ? ((Control)node.Model).IsVisible : false;
            SetVisible(node, visible);
            if (!visible)
                SetAncestorInvisibleForDescendants(node, false);

            SetAncestorInvisible(node, node.Parent != null && (!GetVisible(node.Parent) || GetAncestorInvisible(node.Parent)));

            // Initial selectability comes from the designer services, not from UpdateSelectable,
            // so it is not derived from the lock and visibility flags set above.
            var selectable = _services.IsSelectable(node.Model);
            SetIsSelectable(node, selectable);
        }

        /// <summary>
        /// A node is selectable only when it is not locked, is visible, its metadata allows
        /// selection, and no ancestor is locked or hidden. For example, a visible, unlocked node
        /// under a locked parent evaluates to false. The result is returned so callers can clear
        /// the selection.
        /// </summary>
        private bool UpdateSelectable(DataObjectTreeNode node, bool locked, bool visible)
        {
            var selectable = !locked &&
                             visible != false &&
                             _services.ControlDesignServices.GetMetadata(node.Model).IsSelectable &&
                             !GetAncestorLocked(node) && !GetAncestorInvisible(node);
            
            SetIsSelectable(node, selectable);
            return selectable;
        }

        /// <summary>
        /// Only visibility and lock changes matter here. The sender is cast to Control, so these
        /// properties are expected only on controls. Models that are not in the tree are ignored.
        /// </summary>
        private void OnModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == Control.IsVisibleProperty || e.Property == ControlExtensions.LockedExtensionProperty)
            {
                var control = (Control)sender;
                var node = Tree.Find(control);
                if (node != null)
                {
                    if (e.Property == Control.IsVisibleProperty)
                    {
                        var visible = control.IsVisible;

                        SetVisible(node, visible);
                        // Combines the node's own visibility with its AncestorInvisible flag.
                        // Showing a node that sits under a hidden ancestor therefore keeps its
                        // descendants marked invisible.
                        SetAncestorInvisibleForDescendants(node, visible && !GetAncestorInvisible(node));

                        // When the node becomes unselectable, it and all its descendants are
                        // removed from the current selection.
                        var selectable = UpdateSelectable(node, GetLocked(node), visible);
                        if (!selectable)
                            RemoveFromSelection(node);
                    }
                    else if (e.Property == ControlExtensions.LockedExtensionProperty)
                    {
                        // Uses IsLocked rather than the raw extension value, so unsupported
                        // control types stay locked after unlocking.
                        var locked = IsLocked(control);
                        SetLocked(node, locked);
                        // An inherited lock keeps descendants locked even when the node itself is
                        // unlocked.
                        SetAncestorLockedForDescendants(node, locked || GetAncestorLocked(node));

                        var selectable = UpdateSelectable(node, locked, GetVisible(node));
                        if (!selectable)
                            RemoveFromSelection(node);
                    }
                }
            }
        }

        /// <summary>
        /// Unselects the node's model together with every descendant model, all gathered by
        /// GetDescendants.
        /// </summary>
        private void RemoveFromSelection(DataObjectTreeNode node)
        {
            ((ISelectionServices)_services.SelectionServices).Unselect(GetDescendants(node).Prefix(node.Model));
        }

        /// <summary>
        /// Depth-first, pre-order recursive walk: each child's model is yielded before its own
        /// descendants.
        /// </summary>
        private IEnumerable<DataObject> GetDescendants(DataObjectTreeNode node)
        {
            foreach (DataObjectTreeNode child in node.Children)
            {
                yield return child.Model;
                foreach (var descendant in GetDescendants(child))
                {
                    yield return descendant;
                }
            }
        }
        #endregion

        #region events

        /// <summary>
        /// NodeAdded is raised after the node's flags and container registration are in place.
        /// NodeRemoved is raised after unregistration.
        /// </summary>
        public event EventHandler<NodeEventArgs> NodeAdded;
        public event EventHandler<NodeEventArgs> NodeRemoved;

        #endregion

        #region private classes

        /// <summary>
        /// Gives the base tree manager model bounds by delegating to the model-view services.
        /// </summary>
        private class BoundsResolver : IDataObjectBoundsResolver
        {
            private readonly IModelViewServices _services;

            public BoundsResolver(IModelViewServices services)
            {
                _services = services;
            }

            public Rect GetBounds(DataObject element)
            {
                return _services.GetBounds(element);
            }
        }

        private class ParentResolver : IDataObjectParentResolver
        {
            public DataObject GetParent(DataObject o)
            {
                // Prefers the design-time parent. Without one, the model is cast to ViewElement,
                // so it must be a view element.
                return o.GetDesignTimeParent() ?? ((ViewElement)o).ParentElement;
            }

            /// <summary>
            /// Returns the index among a Panel's children or a container's children list. It
            /// returns -1 when the parent is null or of any other type, or when the object is not
            /// found.
            /// </summary>
            public int GetPositionInParent(DataObject o)
            {
                DataObject parent = GetParent(o);
                var panel = parent as Panel;
                if (panel != null)
                    return panel.Children.IndexOf((Control) o);

                var container = parent as IContainer;
                if (container != null)
                    return ((System.Collections.IList)container.Children).IndexOf(o);

                return -1;
            }
        }

        #endregion
    }   
}
