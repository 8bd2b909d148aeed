/*
 * Mirrors the visual nesting of rendered models in a private tree and pushes position- and
 * size-dependent updates to the IReportableElement listeners registered for each model.
 * Registering a listener keys a node by its DataObject and subscribes to the model's
 * PropertyChanged and to its view's SizeChanged, Loaded, Unloaded and explicit update events; most
 * of these handlers only mark nodes dirty. Each LayoutUpdated of the layer root then drains the
 * dirty set, calling UpdateRelativeProperties on a node's listeners and on every node below it,
 * and raises NotificationFinished when there was work. A viewport change runs a full pass over the
 * whole tree at once, and a layer root resize requests one for the next layout pass.
 */
namespace Infragistics.Designers.Services
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;

    using Infragistics.Designers.Layers;
    using Models.Data;
    using Models.Presentation;
    using DataObject = Infragistics.Models.Data.DataObject;

    using UX.Logging;

    /// <summary>
    /// Exported to MEF under INotifyChangesService; the importing constructor wires it to the
    /// viewport and to the layer root visual.
    /// </summary>
    [Export(typeof(INotifyChangesService))]
    public class NotifyChangesService : INotifyChangesService
    {
        /// <summary>
        /// Keeps nodes arranged by visual ancestry: a node's parent is its nearest registered
        /// ancestor visual, and nodes whose visuals share a direct visual parent form a sibling
        /// group in which only the head sits in the parent's Children list.
        /// </summary>
        private class Tree<T> where T : class, new()
        {
            private readonly Node<T> _topLevel;
            private readonly FrameworkElement _rootElement;
            /// <summary>
            /// Holds the layer root and every node currently in the tree, keyed by visual;
            /// Dictionary.Add throws on a duplicate key, so a visual can be inserted only once.
            /// </summary>
            private readonly Dictionary<FrameworkElement, Node<T>> _elementToNode;

            /// <summary>
            /// The layer root is both the top node's visual and the first map entry, so Add stops
            /// there when it climbs from any visual beneath it.
            /// </summary>
            public Tree(FrameworkElement visualRoot)
            {
                this._rootElement = visualRoot;
                this._elementToNode = new Dictionary<FrameworkElement, Node<T>>();
                this._topLevel = new Node<T>(null)
                {
                    Visual = visualRoot
                };
                this._elementToNode.Add(visualRoot, this._topLevel);
            }
            public Node<T> Top { get { return this._topLevel; } }

            /// <summary>
            /// Walks up from the node's visual parent and stops at the first ancestor already in
            /// the tree, at the application's RootVisual, or at null. Reaching RootVisual without a
            /// match places the node under the top node. Insert then positions it among existing
            /// children, possibly moving some of them beneath it. Preconditions: the visual is set
            /// and the node is not yet in the tree.
            /// </summary>
            public bool Add(Node<T> node)
            {
                DataContract.NotNull(node, "node");
                DataContract.Requires(node.Visual != null, "node.Visual != null");
                DataContract.Requires(node.Parent == null, "node.Parent == null");

                Node<T> foundParentNode = null;
                var expectedParent = Application.Current.RootVisual;
                DependencyObject parent;
                for (parent = VisualTreeHelper.GetParent(node.Visual); parent != expectedParent && parent != null; parent = VisualTreeHelper.GetParent(parent))
                {
                    FrameworkElement parentElement = parent as FrameworkElement;
                    if (parentElement != null &&
                        this._elementToNode.TryGetValue(parentElement, out foundParentNode))
                    {
                        break;
                    }
                }

                // Reaching RootVisual leaves parent non-null, so only a visual with no connection
                // to it is rejected; the caller can retry later, as OnLoaded does.
                if (foundParentNode == null && parent == null)
                {
                    return false;
                }

                this.Insert(foundParentNode ?? this._topLevel, node);
                // Insert is expected to attach the node as a child or as a sibling; an unattached
                // node is rejected before it is recorded in the map.
                if (node.Parent == null)
                    throw new ArgumentException();

                this._elementToNode.Add(node.Visual, node);

                DataContract.Assert(node.Parent != null);
                return true;
            }

            /// <summary>
            /// Detaches the node through its parent's RemoveChild, which also hands the node's own
            /// children to that parent and promotes a sibling if the node headed a group, then
            /// forgets the visual. Precondition: the node is in the tree.
            /// </summary>
            public void Remove(Node<T> node)
            {
                DataContract.NotNull(node, "node");
                DataContract.Requires(node.Visual != null, "node.Visual != null");
                DataContract.Requires(node.Parent != null, "node.Parent != null");

                var parent = node.Parent;
                parent.RemoveChild(node);
                this._elementToNode.Remove(node.Visual);

                DataContract.Assert(node.Parent == null);
            }


            /// <summary>
            /// Places element among parent's children by comparing visual depth with each child in
            /// turn, pruning children whose visual has left the visual tree. If a child's visual is
            /// an ancestor of element, the search descends into that child; if element is an
            /// ancestor of the child, element takes the child's slot and the child goes beneath it;
            /// if both share a direct visual parent, element joins the child's sibling group;
            /// otherwise a sibling that contains element receives it. With no match, element
            /// becomes a new child.
            /// </summary>
            private void Insert(Node<T> parent, Node<T> element)
            {
                var elements = parent.Children;
                for (int i = 0; i < elements.Count; i++)
                {
                    var node = elements[i];
                    bool hasSameParent, existingNotInTreeAnyMore;
                    int deep = CompareDepth(_rootElement, element.Visual, node.Visual, out hasSameParent, out existingNotInTreeAnyMore);
                    // Removing a stale child lifts its children into this list and may put a
                    // promoted sibling at index i, so i steps back to re-examine that slot.
                    // Example: with children [X, Y] and X detached, the list becomes [Y, then X's
                    // former children], i returns to 0 and Y is compared next.
                    if (existingNotInTreeAnyMore)
                    {
                        Remove(node);
                        i--;
                        continue;
                    }

                    if (deep == -1)
                    {
                        Insert(node, element);
                        return;
                    }
                    else if (deep == 1)
                    {
                        // Later entries from i + 1 may also lie inside element's visual, so
                        // PushChildrenDown moves them beneath it, keeping each node under its
                        // nearest registered ancestor.
                        parent.ReplaceChild(i, element);
                        Insert(element, node);
                        this.PushChildrenDown(_rootElement, elements, i + 1, element);
                        return;
                    }
                    else if (hasSameParent)
                    {
                        // Element joins node's group and so gets node's parent; later children
                        // whose visuals lie inside element are then moved beneath it.
                        node.AddSibling(element);
                        this.PushChildrenDown(_rootElement, elements, i + 1, element);
                        return;
                    }
                    else if (node.HasSiblings)
                    {
                        // Siblings are not in the Children list, so they are checked here only as
                        // possible ancestors of element; if none contains it, the loop goes on
                        // with the next child.
                        var siblings = node.Siblings;
                        for (int j = 0; j < siblings.Count; j++)
                        {
                            var sibling = siblings[j];
                            if (IsParentOf(_rootElement, sibling.Visual, element.Visual))
                            {
                                Insert(sibling, element);
                                return;
                            }
                        }
                    }
                }

                // No child is related to element, so it becomes a direct child; an empty list
                // reaches this line at once.
                parent.AddChild(element);
            }

            /// <summary>
            /// Moves each node from offset onward whose visual lies inside parent's visual under
            /// parent, together with its subtree. The index advances only when a node stays,
            /// because RemoveChild either shifts the list left or refills the same slot with the
            /// node's promoted sibling, which must be checked as well.
            /// </summary>
            private void PushChildrenDown(FrameworkElement root, List<Node<T>> nodes, int offset, Node<T> parent)
            {
                var i = offset;
                while (i < nodes.Count)
                {
                    var node = nodes[i];
                    if (IsParentOf(root, parent.Visual, node.Visual))
                    {
                        node.Parent.RemoveChild(node, i);
                        Insert(parent, node);
                    }
                    else
                    {
                        ++i;
                    }
                }
            }

            /// <summary>
            /// Starts at element itself, so it also returns true when element equals
            /// expectedParent; reaching root or a detached top without a match gives false.
            /// </summary>
            private static bool IsParentOf(DependencyObject root, DependencyObject expectedParent, DependencyObject element)
            {
                for (var parent = element; parent != root && parent != null; parent = VisualTreeHelper.GetParent(parent))
                {
                    if (parent == expectedParent)
                    {
                        return true;
                    }
                }

                return false;
            }

            /// <summary>
            /// Climbs from both visuals' parents in lockstep until the two paths meet. Returns -1
            /// when existing is an ancestor of target and 1 when target is an ancestor of existing;
            /// otherwise it returns 0, setting sameParent for a shared direct parent or the other
            /// flag when existing is detached. Example: under root R, existing E is a child of R
            /// and target T sits under A under E. The first round compares A with E and R with T;
            /// then A climbs to E while R stays at root, and the second round finds targetParent
            /// equal to existing, returning -1.
            /// </summary>
            private static int CompareDepth(DependencyObject root, DependencyObject target, DependencyObject existing, out bool sameParent, out bool exisitingNotInTreeAnyMore)
            {
                exisitingNotInTreeAnyMore = false;
                sameParent = false;
                var targetParent = VisualTreeHelper.GetParent(target);
                var existingParent = VisualTreeHelper.GetParent(existing);
                if (existingParent == null)
                {
                    exisitingNotInTreeAnyMore = true;
                    return 0;
                }

                if (targetParent == existingParent)
                {
                    sameParent = true;
                    return 0;
                }

                while (targetParent != existingParent)
                {
                    if (targetParent == existing)
                        return -1;
                    else if (existingParent == target)
                        return 1;
                    // Neither path climbs past root, so a side that reaches root waits there; two
                    // unrelated visuals both end at root, the loop exits and 0 is returned.
                    if (targetParent != root)
                        targetParent = VisualTreeHelper.GetParent(targetParent);
                    if (existingParent != root)
                    {
                        existingParent = VisualTreeHelper.GetParent(existingParent);
                        if (existingParent == null)
                        {
                            exisitingNotInTreeAnyMore = true;
                            return 0;
                        }
                    }
                }

                return 0;
            }
        }

        /// <summary>
        /// One registered model, or with a null model the layer root, together with its visual, its
        /// tree links and a Value of type T created at construction, which the service uses as the
        /// model's listener list. The parent is stored only on group heads; other group members
        /// read it through the shared SiblingList.
        /// </summary>
        private class Node<T> where T : class, new()
        {
            private readonly DataObject _model;
            private FrameworkElement _visual;
            private Node<T> _parent;
            private List<Node<T>> _children;
            private SiblingList _siblingList;

            public Node(DataObject model)
            {
                this._model = model;
                this.Value = new T();
            }

            /// <summary>
            /// The tree's top node is built with a null model; nodes created by RegisterElement
            /// carry their DataObject.
            /// </summary>
            public bool IsVisualRoot { get { return this._model == null; } }

            public Node<T> Parent
            {
                get { return _siblingList != null ? this._siblingList.Parent : this._parent; }
            }

            public T Value { get; set; }

            public List<Node<T>> Children
            {
                get
                {
                    if (this._children == null)
                    {
                        this._children = new List<Node<T>>();
                    }

                    return this._children;
                }
            }

            /// <summary>
            /// Reads the shared list, which holds every group member except the head; callers check
            /// HasSiblings first, since the list exists only after AddSibling.
            /// </summary>
            public List<Node<T>> Siblings
            {
                get { return this._siblingList.Siblings; }
            }

            public bool HasChildren
            {
                get { return this._children != null && this._children.Count > 0; }
            }

            public bool HasSiblings
            {
                get { return this._siblingList != null && this._siblingList.Count > 0; }
            }

            public DataObject Model { get { return this._model; } }

            public FrameworkElement Visual { get { return this._visual; } set { this._visual = value; } }

            public override string ToString()
            {
                return this._visual.GetType().Name + "#" + this._visual.GetHashCode() + "[" + (_children != null ? _children.Count : 0) + "]";
            }


            /// <summary>
            /// True for a node outside any group or for a group's head; these are the nodes that
            /// appear in a parent's Children list.
            /// </summary>
            private bool IsTopSibling
            {
                get { return this._siblingList == null || this._siblingList.HeadNode == this; }
            }

            /// <summary>
            /// Shared by all members of one group; the head is kept apart from the list, so Count
            /// is the number of non-head members.
            /// </summary>
            private class SiblingList
            {
                private readonly List<Node<T>> _siblings = new List<Node<T>>();
                /// <summary>
                /// Group members take their parent from the head, so changing the head's parent
                /// moves the whole group.
                /// </summary>
                public Node<T> Parent { get { return this._headNode._parent; } }
                public Node<T> HeadNode { get { return this._headNode; } set { this._headNode = value; } }
                public List<Node<T>> Siblings { get { return this._siblings; } }
                public int Count { get { return this._siblings.Count; } }
                
                private Node<T> _headNode;

                /// <summary>
                /// Removes and returns the last non-head member, which callers make the new head
                /// when the current head leaves. Precondition: the list is not empty.
                /// </summary>
                public Node<T> PopSibling()
                {
                    var lastSibling = this._siblings[this._siblings.Count - 1];
                    this._siblings.RemoveAt(this._siblings.Count - 1);
                    return lastSibling;
                }

                public void Remove(Node<T> child)
                {
                    this._siblings.Remove(child);
                }

                public void Add(Node<T> child)
                {
                    this._siblings.Add(child);
                }
            }

            /// <summary>
            /// Creates the group lazily with this node as head and lets the newcomer share it,
            /// which gives the newcomer this node's parent without touching Children.
            /// </summary>
            public void AddSibling(Node<T> sibling)
            {
                DataContract.Requires(sibling.Parent == null, "sibling.Parent == null");
                if (this._siblingList == null)
                {
                    this._siblingList = new SiblingList();
                    this._siblingList.HeadNode = this;
                }

                this._siblingList.Add(sibling);
                sibling._siblingList = this._siblingList;
            }

            /// <summary>
            /// Appends the given nodes and points them here; RemoveChild uses it to lift a removed
            /// node's children one level up.
            /// </summary>
            public void AddChildren(List<Node<T>> children)
            {
                this.Children.AddRange(children);
                for (int i = 0; i < children.Count; i++)
                {
                    children[i]._parent = this;
                }
            }

            /// <summary>
            /// Puts newChild in slot i and detaches the old child, whose sibling group stays
            /// attached to it; Insert then places the old child beneath newChild.
            /// </summary>
            public void ReplaceChild(int i, Node<T> newChild)
            {
                DataContract.Requires(newChild.Parent == null, "newChild.Parent == null");
                var oldChild = this._children[i];
                oldChild._parent = null;
                this._children[i] = newChild;
                newChild._parent = this;
            }

            public void AddChild(Node<T> child)
            {
                DataContract.Requires(child.Parent == null, "child.Parent == null");
                child._parent = this;
                this.Children.Add(child);
            }

            /// <summary>
            /// Removes a head from slot index while keeping its own children with it. If the head
            /// had siblings, the last one is promoted into the same slot, so the rest of the group
            /// stays in the tree; PushChildrenDown relies on the slot being either emptied by a
            /// shift or refilled.
            /// </summary>
            public void RemoveChild(Node<T> child, int index)
            {
                DataContract.Requires(child.IsTopSibling, "child.IsTopSibling");
                DataContract.Requires(this.Children[index] == child, "Children[index] == child");

                if (child.HasSiblings)
                {
                    var head = child._siblingList.PopSibling();
                    head._parent = child._parent;
                    head._siblingList.HeadNode = head;
                    this._children[index] = head;
                }
                else
                {
                    this._children.RemoveAt(index);
                }

                child._siblingList = null;
                child._parent = null;
            }

            /// <summary>
            /// Removes any member: a head is handled like the indexed overload after finding its
            /// slot, while a non-head simply leaves the group. Either way the child's own children
            /// are then lifted into this node, so removing a middle node keeps every node below it
            /// in the tree.
            /// </summary>
            public void RemoveChild(Node<T> child)
            {
                DataContract.Requires(child.Parent == this, "child.Parent == this");
                if (child.IsTopSibling)
                {
                    var index = this._children.IndexOf(child);
                    if (child.HasSiblings)
                    {
                        var head = child._siblingList.PopSibling();
                        head._parent = child._parent;
                        head._siblingList.HeadNode = head;
                        this._children[index] = head;
                    }
                    else
                    {
                        this._children.RemoveAt(index);
                    }

                    child._siblingList = null;
                    child._parent = null;
                }
                else
                {
                    child._siblingList.Remove(child);
                    child._siblingList = null;
                }

                if (child.HasChildren)
                {
                    this.AddChildren(child.Children);
                    child.Children.Clear();
                }

                DataContract.Assert(child.Parent == null);
                DataContract.Assert(!child.HasSiblings);
                DataContract.Assert(!child.HasChildren);
            }
        }

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(NotifyChangesService));

        /// <summary>
        /// Nodes waiting for the next pass; a set, so repeated marks for one node cost one
        /// notification.
        /// </summary>
        private readonly HashSet<Node<List<IReportableElement>>> _dirties;
        private readonly Tree<List<IReportableElement>> _tree;
        /// <summary>
        /// One node per registered model; the node's Value lists every listener for that model.
        /// </summary>
        private readonly Dictionary<DataObject, Node<List<IReportableElement>>> _models;
        private readonly IModelViewServices _modelViewServices;
        /// <summary>
        /// Nodes being notified by Update or an immediate MarkForUpdate; a node already present is
        /// skipped, so a listener that updates its own model does not recurse.
        /// </summary>
        private readonly HashSet<Node<List<IReportableElement>>> _updating;
        /// <summary>
        /// Allows at most one deferred size-change callback in the dispatcher queue at a time.
        /// </summary>
        private bool _pendingDispatch;
        /// <summary>
        /// Set by viewport or layer root size changes; the next pass then notifies the whole tree
        /// instead of only the dirty nodes.
        /// </summary>
        private bool _updateAll;
        /// <summary>
        /// True while UpdateDirtyRelativeProperties runs, so MarkForUpdate can notify at once
        /// instead of marking.
        /// </summary>
        private bool _notifying;

        [ImportingConstructor]
        public NotifyChangesService(IViewportServices viewportServices, IModelViewServices modelViewServices)
        {
            _modelViewServices = modelViewServices;

            _dirties = new HashSet<Node<List<IReportableElement>>>();
            _tree = new Tree<List<IReportableElement>>(modelViewServices.LayerRootVisual);
            // A viewport change runs a full pass right away; a layer root resize only sets the
            // flag, so its full pass happens on the next LayoutUpdated, which also drives every
            // ordinary pass.
            viewportServices.ViewportChanged += (sender, args) =>
            {
                _updateAll = true; 
                this.UpdateDirtyRelativeProperties();
            };

            modelViewServices.LayerRootVisual.SizeChanged += (sender, args) => _updateAll = true;
            modelViewServices.LayerRootVisual.LayoutUpdated += VisualLayoutUpdated;

            modelViewServices.ModelAddedToVisualTree += OnModelAddedToVisualTree;
            modelViewServices.ModelRemovedFromVisualTree += OnModelRemovedFromVisualTree;

            _models = new Dictionary<DataObject, Node<List<IReportableElement>>>();
            _updating = new HashSet<Node<List<IReportableElement>>>();
        }

        public void RegisterElement(DataObject sourceModel, IReportableElement targetElement)
        {
            this.RegisterElement(sourceModel, targetElement, true);
        }

        /// <summary>
        /// As above; with notify false the element is not marked for an update at once (the caller
        /// reads the model itself).
        /// </summary>
        public void RegisterElement(DataObject sourceModel, IReportableElement targetElement, bool notify)
        {
            // The first listener for a model creates its node, subscribes to the model's
            // PropertyChanged and inserts the node if a view already exists; later listeners are
            // added once each, duplicates ignored. The node is marked dirty only when it sits in
            // the tree, since a node outside it gets no update call on a normal pass.
            Node<List<IReportableElement>> node;

            if (!TryGet(sourceModel, out node))
            {
                node = new Node<List<IReportableElement>>(sourceModel);
                node.Value.Add(targetElement);
                _models.Add(sourceModel, node);
                sourceModel.PropertyChanged += OnModelPropertyChanged;

                var ui = _modelViewServices.GetViewFor(sourceModel) as FrameworkElement;
                if (ui != null)
                {
                    this.RegisterVisual(ui, node);
                }
            }
            else
            {
                if (!node.Value.Contains(targetElement))
                {
                    node.Value.Add(targetElement);
                }
            }

            if (notify && node.Parent != null)
            {
                this.MarkAsDirty(node);
            }
        }

        public void MarkForUpdate(DataObject model)
        {
            this.MarkForUpdate(model, false);
        }

        public void MarkForUpdate(DataObject model, bool onNextCycle)
        {
            // During a pass, unless the caller asks for the next cycle, the node and its subtree
            // are notified at once: a dirty mark could be lost here, because when the pass ends it
            // removes every node of its snapshot from the dirty set. Outside a pass the node is
            // only marked. Untracked models and nodes outside the tree are ignored.
            Node<List<IReportableElement>> node;
            if (TryGet(model, out node) &&
                node.Parent != null)
            {
                if (_notifying && !onNextCycle)
                {
                    if (_updating.Add(node))
                    {
                        try
                        {
                            NotifyNodeReportableElements(node, false);
                        }
                        finally 
                        {
                            _updating.Remove(node);
                        }
                    }
                }
                else
                {
                    this.MarkAsDirty(node);
                }
            }
        }

        public void Update(DataObject model)
        {
            // Notifies the node's listeners and those of every node below it synchronously, pass
            // or no pass, under the same reentrancy guard.
            Node<List<IReportableElement>> node;
            if (TryGet(model, out node) && node.Parent != null)
            {
                if (_updating.Add(node))
                {
                    try
                    {
                        NotifyNodeReportableElements(node, false);
                    }
                    finally 
                    {
                        _updating.Remove(node);
                    }                    
                }
            }
        }

        /// <summary>
        /// Attaches the visual and tries to insert the node; Tree.Add returns false for a visual
        /// not yet connected to the application's root, and the node then waits for Loaded. Change
        /// events are subscribed either way, and the node is marked dirty only when it entered the
        /// tree.
        /// </summary>
        private void RegisterVisual(FrameworkElement sourceVisual, Node<List<IReportableElement>> node)
        {
            node.Visual = sourceVisual;

            if (node.Parent == null)
            {
                _tree.Add(node);
            }

            var observable = sourceVisual as IExplicitUpdateNotifier;
            if (observable != null)
            {
                observable.VisualUpdated += OnVisualUpdated;
            }

            sourceVisual.SizeChanged += OnSizeChanged;
            sourceVisual.Loaded += OnLoaded;
            sourceVisual.Unloaded += OnUnloaded;

            if (node.Parent != null)
            {
                this.MarkAsDirty(node); // recalcutate parent dependent properties.
            }
        }

        /// <summary>
        /// Reverses RegisterVisual; removing the node moves its children to its parent, and
        /// clearing its dirty mark keeps a pass from notifying a node that has lost its visual.
        /// </summary>
        private void UnregisterVisual(FrameworkElement sourceVisual, Node<List<IReportableElement>> node)
        {
            if (node.Parent != null)
            {
                _tree.Remove(node);
            }

            node.Visual = null;

            var observable = sourceVisual as IExplicitUpdateNotifier;
            if (observable != null)
            {
                observable.VisualUpdated -= OnVisualUpdated;
            }

            sourceVisual.SizeChanged -= OnSizeChanged;
            sourceVisual.Loaded -= OnLoaded;
            sourceVisual.Unloaded -= OnUnloaded;

            this.MarkAsClean(node);
        }

        /// <summary>
        /// Drops one listener; when the last one goes, the model is forgotten, its node leaves the
        /// dirty set and the tree, and the model and visual subscriptions are released. Untracked
        /// models are ignored.
        /// </summary>
        public void UnregisterElement(DataObject sourceModel, IReportableElement element)
        {
            Node<List<IReportableElement>> node;
            if (!TryGet(sourceModel, out node))
            {
                return;
            }

            node.Value.Remove(element);
            if (node.Value.Count == 0)
            {
                _models.Remove(node.Model);
                if (node.Parent != null)
                {
                    this.MarkAsClean(node);
                }

                if (node.Visual != null)
                {
                    this.UnregisterVisual(node.Visual, node);
                }

                sourceModel.PropertyChanged -= OnModelPropertyChanged;
            }
        }

        private bool TryGet(DataObject sourceModel, out Node<List<IReportableElement>> node)
        {
            return _models.TryGetValue(sourceModel, out node);
        }

        /// <summary>
        /// Maps a visual back to its model through the model-view services; a visual without a
        /// model gives false.
        /// </summary>
        private bool TryGet(UIElement visual, out Node<List<IReportableElement>> node)
        {
            var model = _modelViewServices.GetModelFor(visual);
            if (model != null)
            {
                return this.TryGet(model, out node);
            }

            node = null;
            return false;
        }

        private void MarkAsDirty(Node<List<IReportableElement>> node)
        {
            _dirties.Add(node);
        }

        private void MarkAsClean(Node<List<IReportableElement>> node)
        {
            _dirties.Remove(node);
        }

        #region observe model

        /// <summary>
        /// A newly shown view is tracked only when its model already has listeners.
        /// </summary>
        private void OnModelAddedToVisualTree(object sender, RenderedViewEventArgs e)
        {
            Node<List<IReportableElement>> node;
            if (this.TryGet(e.DataObject, out node))
            {
                var ui = e.UIElement as FrameworkElement;
                if (ui != null)
                {
                    this.RegisterVisual(ui, node);
                }
            }
        }

        private void OnModelRemovedFromVisualTree(object sender, RenderedViewEventArgs e)
        {
            Node<List<IReportableElement>> node;
            if (this.TryGet(e.DataObject, out node))
            {
                var ui = e.UIElement as FrameworkElement;
                if (ui != null)
                {
                    this.UnregisterVisual(ui, node);
                }
            }
        }

        /// <summary>
        /// Every property change of a tracked model goes through MarkForUpdate, so it is notified
        /// at once during a pass and deferred otherwise.
        /// </summary>
        private void OnModelPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            this.MarkForUpdate((DataObject)sender);
        }

        #endregion

        #region observe view

        private void VisualLayoutUpdated(object sender, EventArgs args)
        {
            this.UpdateDirtyRelativeProperties();
        }

        /// <summary>
        /// Inserts a node that could not enter the tree at registration or that left it on
        /// Unloaded; on success its node and subtree are notified at once instead of waiting for
        /// the next pass.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            var fe = (FrameworkElement)sender;

            Node<List<IReportableElement>> node;
            if (this.TryGet(fe, out node))
            {
                if (node.Parent == null)
                {
                    if (_tree.Add(node))
                    {
                        NotifyNodeReportableElements(node, false);
                    }
                }
            }
        }

        /// <summary>
        /// Takes the node out of the tree and the dirty set, then calls ElementUnloaded on its
        /// listeners. Tree.Remove has already moved the node's children to its parent, so only its
        /// own listeners hear of it, and the unloaded flag lets NotifyNodeReportableElements reach
        /// a node whose parent is now null.
        /// </summary>
        private void OnUnloaded(object sender, EventArgs e)
        {
            var fe = (FrameworkElement)sender;

            Node<List<IReportableElement>> node;
            if (this.TryGet(fe, out node))
            {
                if (node.Parent != null)
                {
                    _tree.Remove(node);
                    this.MarkAsClean(node);
                    NotifyNodeReportableElements(node, true);
                }
            }
        }

        /// <summary>
        /// Runs one pass. With _updateAll set, the dirty set is discarded and the whole tree is
        /// notified from the top; otherwise a snapshot of the dirty set is notified, so marks added
        /// by listeners do not alter the set being enumerated. Exceptions are logged, _notifying is
        /// always reset, and NotificationFinished fires only after a pass that had work.
        /// </summary>
        private void UpdateDirtyRelativeProperties()
        {
            _notifying = true;
            var hadDirty = false;
            try
            {
                if (_updateAll)
                {
                    hadDirty = true;
                    _updateAll = false;
                    _dirties.Clear();
                    // The top node is not in _models and so has no listeners; this call reaches
                    // every tree node through NotifyChildrenReportableElements.
                    NotifyNodeReportableElements(_tree.Top, false);
                }
                else if (_dirties.Count > 0)
                {
                    hadDirty = true;
                    var dirtyNodes = _dirties.ToArray();
                    try
                    {
                        foreach (var dirtyNode in dirtyNodes)
                        {
                            NotifyNodeReportableElements(dirtyNode, false);
                        }
                    }
                    finally
                    {
                        // Every node of the snapshot is removed even when a listener throws, so a
                        // failing node is not retried on every layout pass; nodes first marked
                        // during the pass stay.
                        _dirties.ExceptWith(dirtyNodes);
                    }
                }
            }
            catch(Exception ex)
            {
                _Log.Warn(ex, "Update relative properties failed");
            }
            finally
            {
                _notifying = false;
            }

            if (hadDirty)
            {
                try
                {
                    if (NotificationFinished != null)
                    {
                        NotificationFinished(this, EventArgs.Empty);
                    }
                }
                catch (Exception ex)
                {
                    _Log.Error(ex, "Notification finished handler did not manage exception.");
                }
            }
        }

        /// <summary>
        /// For a node in the tree, a new size that already matches ActualWidth and ActualHeight
        /// marks it dirty at once. A mismatch defers the work to a dispatcher callback that marks
        /// the node dirty if it is still in the tree and invalidates the arrange, so a later layout
        /// pass picks it up. While one callback is pending, further mismatched changes from any
        /// visual queue nothing.
        /// </summary>
        private void OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            var changedVisual = sender as FrameworkElement;
            if (changedVisual != null)
            {
                Node<List<IReportableElement>> node;
                if (this.TryGet(changedVisual, out node) && node.Parent != null)
                {
                    if (e.NewSize.Width != changedVisual.ActualWidth ||
                        e.NewSize.Height != changedVisual.ActualHeight)
                    {
                        if (!_pendingDispatch)
                        {
                            _pendingDispatch = true;
                            Deployment.Current.Dispatcher.BeginInvoke(() =>
                            {
                                _pendingDispatch = false;
                                if (node.Parent != null)
                                {
                                    this.MarkAsDirty(node);
                                }

                                changedVisual.InvalidateArrange();
                            });
                        }
                    }
                    else
                    {
                        this.MarkAsDirty(node);
                    }
                }
            }
        }

        /// <summary>
        /// Raised by views that implement IExplicitUpdateNotifier; the node is processed on the
        /// next pass.
        /// </summary>
        private void OnVisualUpdated(object sender, EventArgs e)
        {
            var visual = sender as FrameworkElement;
            Node<List<IReportableElement>> node;
            if (visual != null && this.TryGet(visual, out node) && node.Parent != null)
            {
                this.MarkAsDirty(node);
            }
        }

        /// <summary>
        /// Calls each listener of the node, then recurses through its descendants. A node's own
        /// listeners run only when it is in the tree, is the top node or is being unloaded; its
        /// children are visited either way. Update failures are logged per listener so the rest
        /// still run; ElementUnloaded failures are not caught here.
        /// </summary>
        private static void NotifyNodeReportableElements(Node<List<IReportableElement>> node, bool unloaded)
        {
            var elements = node.Value;
            if (node.Parent != null || node.IsVisualRoot || unloaded)
            {
                for (int i = 0; i < elements.Count; i++)
                {
                    if (!unloaded)
                    {
                        try
                        {
                            elements[i].UpdateRelativeProperties(node.Model, node.Visual);
                        }
                        catch(Exception ex)
                        {
                            _Log.Warn(ex, "NotifyNodeReportableElements failed");
                        }
                    }
                    else
                    {
                        elements[i].ElementUnloaded(node.Model, node.Visual);
                    }
                }
            }

            NotifyChildrenReportableElements(node, unloaded);
        }

        /// <summary>
        /// Children lists hold only group heads, so each head's siblings are visited after the
        /// head's own subtree; e.g. Children [A] with siblings [B, C] gives A and its descendants,
        /// then B and its descendants, then C and its descendants.
        /// </summary>
        private static void NotifyChildrenReportableElements(Node<List<IReportableElement>> node, bool unloaded)
        {
            if (!node.HasChildren)
            {
                return;
            }

            var children = node.Children;
            for (int i = 0; i < children.Count; i++)
            {
                var child = children[i];
                NotifyNodeReportableElements(child, unloaded);
                if (child.HasSiblings)
                {
                    var siblings = child.Siblings;
                    for (int j = 0; j < siblings.Count; j++)
                    {
                        NotifyNodeReportableElements(siblings[j], unloaded);
                    }
                }
            }
        }
     
        #endregion

        #region public event NotificationFinished
        /// <summary>
        /// Raised after a pass that processed the whole tree or at least one dirty node; exceptions
        /// thrown by handlers are logged.
        /// </summary>
        public event EventHandler<EventArgs> NotificationFinished;
        #endregion
    }
}
