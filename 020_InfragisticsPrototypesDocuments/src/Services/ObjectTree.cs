/*
 * Keeps a tree of nodes that pairs each DataObject with its FrameworkElement. The tree follows the
 * parent and child order given by IDataObjectParentResolver, and it also keeps lookups by model
 * and by DataType. Add and Remove keep the node links, both lookups and the INotifyChangesService
 * registration in step. The service calls back through IReportableElement to mark a node dirty or
 * to clear it on unload. Each node computes its bounds lazily through IDataObjectBoundsResolver
 * when they are read while dirty, and keeps the previous value as OldBounds. A node with no model
 * sits above every root and is never yielded by GetNodes.
 */
namespace Infragistics.Prototypes.Documents.Services
{
    using DataObject = Infragistics.Models.Data.DataObject;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Diagnostics;
    using System.Windows;
    using Infragistics.Designers.Services;
    using Infragistics.Models.Data;

    public sealed class DataObjectTree : IReportableElement
    {
        /// <summary>
        /// Groups tracked nodes by their model's DataType. A group is dropped once its last node
        /// leaves, so no empty sets remain.
        /// </summary>
        private readonly Dictionary<DataType, HashSet<DataObjectTreeNode>> _modelsByType = new Dictionary<DataType, HashSet<DataObjectTreeNode>>();
        /// <summary>
        /// Main lookup from model to node. A model's presence here is what Add, Find, Remove and
        /// the bounds queries treat as being in the tree.
        /// </summary>
        private readonly Dictionary<DataObject, DataObjectTreeNode> _models;
        private readonly IDataObjectParentResolver _parentResolver;
        private readonly IDataObjectBoundsResolver _boundsCalculation;
        /// <summary>
        /// Sentinel above all roots, with no model, visual or bounds resolver. GetRoot stops when
        /// it reaches a parent whose Model is null.
        /// </summary>
        private readonly DataObjectTreeNode _topLevel;
        private readonly INotifyChangesService _notifyChangeServices;

        public DataObjectTree(INotifyChangesService notifyChangeService, IDataObjectParentResolver parentResolver, IDataObjectBoundsResolver boundsCalculation)
        {
            _notifyChangeServices = notifyChangeService;
            _boundsCalculation = boundsCalculation;
            _parentResolver = parentResolver;
            
            _topLevel = new DataObjectTreeNode(null, null, null, null);
            _models = new Dictionary<DataObject, DataObjectTreeNode>();
        }
        
        public enum VisitingCriteria
        {
            /// <summary>
            /// The node is returned and its children are visited.
            /// </summary>
            Visit,
            /// <summary>
            /// Neither the node nor its children are visited.
            /// </summary>
            Ignore,
            /// <summary>
            /// The node is not returned, but its children are visited.
            /// </summary>
            IgnoreSelfAndVisitChildren,
        }
        
        /// <summary>
        /// Starts below the sentinel, so every root is a candidate.
        /// </summary>
        public IEnumerable<DataObjectTreeNode> GetNodes(Func<DataObjectTreeNode, VisitingCriteria> visitCriteria)
        {
            return GetNodes(visitCriteria, _topLevel);
        }

        /// <summary>
        /// Breadth-first walk over the descendants of parent, never yielding parent itself. The
        /// callback runs when a node is queued and again when it is dequeued, so it must give the
        /// same answer both times.
        /// </summary>
        public IEnumerable<DataObjectTreeNode> GetNodes(Func<DataObjectTreeNode, VisitingCriteria> visitCriteria, DataObjectTreeNode parent)
        {
            DataContract.NotNull(visitCriteria, "visitCriteria");
            DataContract.NotNull(parent, "parent");

            var queue = new Queue<DataObjectTreeNode>();
            DataObjectTreeNode current = parent;
            do
            {
                // Children are queued only when their parent becomes current, which gives
                // level-by-level order.
                for (int i = 0; i < current.Children.Count; i++)
                {
                    var child = current.Children[i];
                    if (visitCriteria(child) != VisitingCriteria.Ignore)
                        queue.Enqueue(current.Children[i]);
                }
                // Nothing is left to examine: every queued node has been handled and the current
                // node added nothing.
                if(queue.Count == 0)
                    yield break;
                current = queue.Dequeue();
                // A skipped node still falls through to the loop condition, so its children get
                // queued on the next pass. For example, a node that answers
                // IgnoreSelfAndVisitChildren is not yielded, but its children are examined next.
                if(visitCriteria(current) != VisitingCriteria.Visit)
                    continue;
                yield return current;

            } while (queue.Count > 0 || !current.IsChildless);
        }

        public int GetModelCount()
        {
            return _models.Count;
        }

        /// <summary>
        /// Searches strictly above node, from its parent up to the sentinel, so the criteria may
        /// receive the sentinel with a null Model. Returns null when nothing matches.
        /// </summary>
        public DataObjectTreeNode GetFirstAncestor(DataObjectTreeNode node, Func<DataObjectTreeNode, bool> criteria)
        {
            DataContract.NotNull(node, "node");
            DataContract.NotNull(criteria, "criteria");
            Debug.Assert(node.Parent != null);

            var parent = node.Parent;
            while (parent != null)
            {
                if (criteria(parent)) 
                    return parent;
                parent = parent.Parent;
            }
            return null;
        }

        public DataObjectTreeNode Find(DataObject element)
        {
            return Find(element, false);
        }
        
        /// <summary>
        /// An unknown model gives null unless throwExceptionIfNotFound is set.
        /// </summary>
        public DataObjectTreeNode Find(DataObject element, bool throwExceptionIfNotFound)
        {            
            DataContract.NotNull(element, "element");
            DataObjectTreeNode node;
            if (!_models.TryGetValue(element, out node))
                if (throwExceptionIfNotFound)
                    throw new ArgumentException(SR.EX_DataObjectTreeNodeNotFound(element));
            return node;
        }

        /// <summary>
        /// Returns null and changes nothing when the model is already tracked. It also returns null
        /// when a non-root model's parent is null or not yet in the tree, so parents must be added
        /// before their children. Roots hang directly under the sentinel.
        /// </summary>
        public DataObjectTreeNode Add(DataObject model, FrameworkElement visual, bool isRoot = false)
        {
            DataContract.NotNull(model, "model");
            DataContract.NotNull(visual, "visual");

            if (_models.ContainsKey(model))
                return null;

            DataObjectTreeNode parent = null;
            if (isRoot == false)
            {
                DataObject parentModel = _parentResolver.GetParent(model);
                if (parentModel == null || !_models.TryGetValue(parentModel, out parent))
                    return null;
            }
            else
            {
                parent = _topLevel;
            }

            // The node is linked under its parent before the lookups are filled, and registration
            // comes last, so the service only learns of a model once its node is complete.
            DataObjectTreeNode node = BuildNode(visual, model);
            Insert(parent, node);
            AddToInternalStructures(node);

            _notifyChangeServices.RegisterElement(model, this);

            return node;
        }

        /// <summary>
        /// An untracked model gives false and a null node. Only the removed node leaves the type
        /// groups and raises RemovedFromTree. Its descendants are dropped from the model lookup and
        /// unregistered, but they stay attached under it.
        /// </summary>
        public bool Remove(DataObject model, out DataObjectTreeNode removedNode)
        {
            DataContract.NotNull(model, "model");

            if (!_models.TryGetValue(model, out removedNode))
                return false;

            RemoveFromInternalStructures(removedNode);
            _notifyChangeServices.UnregisterElement(model, this);

            DataObjectTreeNode parent = removedNode.Parent;
            if (parent != null)
            {
                parent.RemoveChild(removedNode);
            }
            
            if (!removedNode.IsChildless)
                CleanChildren(removedNode);
            
            return true;
        }

        /// <summary>
        /// Reading Bounds recomputes them first if the node is dirty. An untracked model gives
        /// Rect.Empty.
        /// </summary>
        public Rect GetBounds(DataObject model)
        {
            DataContract.NotNull(model, "model");

            DataObjectTreeNode node;
            if (!_models.TryGetValue(model, out node))
                return Rect.Empty;

            return node.Bounds;
        }

        public void GetBounds(DataObject model, out Rect lastBounds, out Rect newBounds)
        {
            DataContract.NotNull(model, "model");

            DataObjectTreeNode node;
            if (!_models.TryGetValue(model, out node))
            {
                lastBounds = Rect.Empty;
                newBounds = Rect.Empty;
                return;
            }
            // Reading OldBounds first runs any pending recompute, so both values come from the
            // same update.
            lastBounds = node.OldBounds;
            newBounds = node.Bounds;
        }

        /// <summary>
        /// Climbs until the next parent is the sentinel and returns that ancestor's model. For
        /// sentinel → A → B, GetRoot(B) steps to A, sees that A's parent has no model, and returns
        /// A's model. A node with no parent returns its own model.
        /// </summary>
        public DataObject GetRoot(DataObjectTreeNode node)
        {
            DataContract.NotNull(node, "node");

            while (node.Parent != null && node.Parent.Model != null)
            {
                node = node.Parent;
            }
            return node.Model;
        }

        public DataObject GetRoot(DataObject model)
        {
            DataContract.NotNull(model, "model");

            DataObjectTreeNode node;
            if (!_models.TryGetValue(model, out node))
                return null;
            return GetRoot(node);
        }

        #region IReportableElement Members
        /// <summary>
        /// Only flags the node. Bounds are recalculated on the next read, and BecameDirty fires
        /// only if the node was clean.
        /// </summary>
        void IReportableElement.UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            DataObjectTreeNode node;
            if (_models.TryGetValue(model, out node))
                node.IsDirty = true;
        }

        /// <summary>
        /// Clears the dirty flag and empties the bounds, so reads give Rect.Empty until the node is
        /// marked dirty again.
        /// </summary>
        void IReportableElement.ElementUnloaded(DataObject model, FrameworkElement visual)
        {
            DataObjectTreeNode node;
            if (_models.TryGetValue(model, out node))
                node.WasUnloaded();
        }
        #endregion

        #region Privates Members
        private DataObjectTreeNode BuildNode(FrameworkElement visual, DataObject model)
        {
            DataObjectTreeNode node = new DataObjectTreeNode(visual, model, _boundsCalculation); 
            return node;
        }

        /// <summary>
        /// The model must not already be present, since Dictionary.Add throws on a duplicate key.
        /// Add checks this first.
        /// </summary>
        private void AddToInternalStructures(DataObjectTreeNode node)
        {
            _models.Add(node.Model, node);
            HashSet<DataObjectTreeNode> typeValues;
            DataType type = node.Model.GetDataType();
            if (!_modelsByType.TryGetValue(type, out typeValues))
            {
                typeValues = new HashSet<DataObjectTreeNode>();
                _modelsByType.Add(type, typeValues);
            }
            typeValues.Add(node);
        }

        /// <summary>
        /// RemovedFromTree fires last, after the node has left both lookups.
        /// </summary>
        private void RemoveFromInternalStructures(DataObjectTreeNode node)
        {
            _models.Remove(node.Model);
            HashSet<DataObjectTreeNode> typeValues;
            DataType type = node.Model.GetDataType();
            if (_modelsByType.TryGetValue(type, out typeValues))
            {
                typeValues.Remove(node);
                if (typeValues.Count == 0)
                    _modelsByType.Remove(type);
            }

            node.RemovedNotification();
        }
        
        /// <summary>
        /// The resolver supplies the index among siblings. A negative index appends.
        /// </summary>
        private void Insert(DataObjectTreeNode parent, DataObjectTreeNode element)
        {
            parent.AddChild(element, _parentResolver.GetPositionInParent(element.Model));
        }
        
        /// <summary>
        /// Recursively drops every descendant from the model lookup and the change service, without
        /// detaching them or raising RemovedFromTree.
        /// </summary>
        private void CleanChildren(DataObjectTreeNode node)
        {
            for (int i = 0; i < node.Children.Count; i++)
            {
                var child = node.Children[i];
                _models.Remove(child.Model);
                _notifyChangeServices.UnregisterElement(child.Model, this);
                if (!child.IsChildless)
                    CleanChildren(child);
            }
        }
        #endregion
    }

    /// <summary>
    /// Holds one model and visual pair, its tree links and its lazily computed bounds. Parent links
    /// are set only by the child-editing methods below.
    /// </summary>
    public class DataObjectTreeNode : DependencyObject
    {
        private readonly DataObject _model;
        private readonly FrameworkElement _visual;
        private readonly IDataObjectBoundsResolver _boundsCalculation;
        private DataObjectTreeNode _parent;
        private ObservableCollection<DataObjectTreeNode> _children;
        private Rect _bounds;
        private Rect _oldBounds;
        private bool _isDirty;

        public DataObjectTreeNode(FrameworkElement visual, DataObject model, IDataObjectBoundsResolver boundsCalculation, DataObjectTreeNode parent = null)
        {
            _model = model;
            _boundsCalculation = boundsCalculation;
            _visual = visual;
            _parent = parent;

            // New nodes start dirty so that the first Bounds read computes real bounds.
            _isDirty = true;
        }

        public DataObjectTreeNode Parent
        {
            get
            {
                return _parent;
            }
        }

        /// <summary>
        /// Yields from the immediate parent upwards, ending with the sentinel for nodes in a tree.
        /// </summary>
        public IEnumerable<DataObjectTreeNode> Ancestors
        {
            get
            {
                var parent = _parent;
                while (parent != null)
                {
                    yield return parent;
                    parent = parent.Parent;
                }
            }
        }

        public ObservableCollection<DataObjectTreeNode> Children
        {
            get
            {
                // The collection is created on first access. IsChildless reads the field directly,
                // so checking it never allocates.
                return _children ?? (_children = new ObservableCollection<DataObjectTreeNode>());
            }
        }

        public bool IsChildless
        {
            get
            {
                return (_children == null || _children.Count == 0);
            }
        }

        public DataObject Model
        {
            get
            {
                return _model;
            }
        }

        public FrameworkElement Visual
        {
            get
            {
                return _visual;
            }
        }

        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            // Only a change from false to true raises BecameDirty. Clearing the flag is silent.
            set
            {
                if (_isDirty != value)
                {
                    _isDirty = value;
                    if (value && BecameDirty != null)
                        BecameDirty(this, EventArgs.Empty);
                }
            }
        }

        public Rect Bounds
        {
            get
            {
                UpdateWhenDirty();
                
                return _bounds;
            }
        }
        
        /// <summary>
        /// Holds the bounds from before the latest recalculation. The first read leaves it at
        /// default(Rect) and sets Bounds to A. After the node is marked dirty and read again,
        /// OldBounds is A and Bounds is the new value B.
        /// </summary>
        public Rect OldBounds
        {
            get
            {
                UpdateWhenDirty();

                return _oldBounds;
            }
        }

        public event EventHandler BecameDirty;

        public event EventHandler RemovedFromTree;

        /// <summary>
        /// Leaves OldBounds as it was.
        /// </summary>
        public void WasUnloaded()
        {
            IsDirty = false;
            _bounds = Rect.Empty;
        }

        public override string ToString()
        {
            return Visual.GetType().Name + "#" + Visual.GetHashCode() + "[" + (_children != null ? _children.Count : 0) + "]";
        }

        /// <summary>
        /// Appends in list order and points each child at this node. Children are not taken out of
        /// any previous parent's collection.
        /// </summary>
        public void AddChildren(List<DataObjectTreeNode> children)
        {            
            for (int i = 0; i < children.Count; i++)
            {
                Children.Add(children[i]);
                children[i]._parent = this;
            }
        }

        /// <summary>
        /// The children collection must exist and index must be in range. The outgoing child loses
        /// its parent link.
        /// </summary>
        public void ReplaceChild(int index, DataObjectTreeNode newChild)
        {
            var replacedChild = _children[index];
            replacedChild._parent = null;
            _children[index] = newChild;
            newChild._parent = this;
        }
        
        /// <summary>
        /// A non-negative index inserts there and must not exceed the current count. Any negative
        /// index appends.
        /// </summary>
        public void AddChild(DataObjectTreeNode child, int index)
        {
            if(index >= 0)
                Children.Insert(index, child);
            else
                Children.Add(child);
            child._parent = this;
        }

        /// <summary>
        /// The children collection must already exist. The child's parent link is cleared even if
        /// it was not in the collection.
        /// </summary>
        public void RemoveChild(DataObjectTreeNode child)
        {
            _children.Remove(child);
            child._parent = null;
        }

        public void RemovedNotification()
        {
            if (RemovedFromTree != null)
                RemovedFromTree(this, EventArgs.Empty);
        }

        /// <summary>
        /// Copies the current bounds into OldBounds before asking the resolver, then clears the
        /// flag through the property, which raises no event.
        /// </summary>
        private void UpdateWhenDirty()
        {
            if (IsDirty)
            {
                _oldBounds = _bounds;
                _bounds = _boundsCalculation.GetBounds(Model);
                IsDirty = false;
            }
        }
    }
}
