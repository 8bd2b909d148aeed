/*
 * Keeps a tree of nodes that mirrors the parent/child structure of data objects, with lookups by
 * model and by data type, and gives bounds for each model. Add resolves a model's parent through
 * the parent resolver and puts the new node under that parent's node, so a parent must be added
 * before its children; isRoot nodes go under a hidden top-level node that has no model. Each added
 * or removed model is registered or unregistered with the notify-changes service. Those change
 * reports mark nodes dirty, and each change of a node's dirty flag is raised again as
 * NodeBoundsChanged.
 */
namespace Infragistics.Prototypes.Documents.Services
{
	using DataObject = Infragistics.Models.Data.DataObject;
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using Infragistics.Models.Data;
	using Infragistics.Designers;
	using Infragistics.Designers.Services;

    public sealed class DataObjectTree : IReportableElement
    {
        /// <summary>
        /// Groups nodes by their model's DataType; a type's set is dropped when its last node is
        /// removed.
        /// </summary>
        private readonly Dictionary<DataType, HashSet<DataObjectTreeNode>> _modelsByType = new Dictionary<DataType, HashSet<DataObjectTreeNode>>();
        /// <summary>
        /// Main index from model to node; Find, GetBounds, GetRoot and the IReportableElement
        /// callbacks only see models listed here.
        /// </summary>
        private readonly Dictionary<DataObject, DataObjectTreeNode> _models;

        private readonly IDataObjectParentResolver _parentResolver;
        private readonly IDataObjectBoundsResolver _boundsCalculation;
        /// <summary>
        /// Hidden root with no visual, model or bounds resolver; nodes added with isRoot hang under
        /// it, and GetRoot stops below it because its Model is null.
        /// </summary>
        private readonly DataObjectTreeNode _topLevel;
        private readonly INotifyChangesService _notifyChangeServices;

        public event EventHandler<NodeBoundsChangedEventArgs> NodeBoundsChanged;

        public DataObjectTree(INotifyChangesService notifyChangeService, IDataObjectParentResolver parentResolver, IDataObjectBoundsResolver boundsCalculation)
        {
            _notifyChangeServices = notifyChangeService;
            _boundsCalculation = boundsCalculation;
            _parentResolver = parentResolver;
            // The tree is passed in so dirty-flag changes on this node reach NotifyNodeDirty.
            _topLevel = new DataObjectTreeNode(this, null, null, null, null);
            _models = new Dictionary<DataObject, DataObjectTreeNode>();
        }

        public enum VisitingCriteria
        {
            Visit,
            Ignore,
            IgnoreSelfAndVisitChildren
        }
        /// <summary>
        /// Visit node breadth-first on all children subtree using visitCriteria delegate.
        /// </summary>
        public IEnumerable<DataObjectTreeNode> GetNodes(Func<DataObjectTreeNode, VisitingCriteria> visitCriteria)
        {
            return GetNodes(visitCriteria, _topLevel);
        }

        /// <summary>
        /// Visit node breadth-first on a subtree given by parent parameter. Nodes for which visitCriteria returns Ignore will be omitted
        /// (children also will be omitted); for IgnoreSelfAndVisitChildren only the node itself is omitted.
        /// </summary>
        public IEnumerable<DataObjectTreeNode> GetNodes(Func<DataObjectTreeNode, VisitingCriteria> visitCriteria, DataObjectTreeNode parent)
        {
            DataContract.NotNull(visitCriteria, "visitCriteria");
            DataContract.NotNull(parent, "parent");

            var queue = new Queue<DataObjectTreeNode>();
            DataObjectTreeNode treeObject = parent;
            // The loop ends when the queue is empty and the last dequeued node has no children.
            // Example: children A (Visit), B (IgnoreSelfAndVisitChildren), C (Ignore): A and B are
            // queued and C's subtree is skipped, then A is yielded and B is passed over, but B's
            // children are still queued on the next pass.
            while (queue.Count > 0 || !treeObject.IsChildless)
            {
                for (int i = 0; i < treeObject.Children.Count; i++)
                {
                    // visitCriteria runs once here when a child is queued and again after it is
                    // dequeued, so it should give the same answer both times.
                    if (visitCriteria(treeObject.Children[i]) != VisitingCriteria.Ignore)
                    {
                        queue.Enqueue(treeObject.Children[i]);
                    }
                }

                if (queue.Count == 0)
                {
                    break;
                }

                treeObject = queue.Dequeue();

                // A node dequeued here still has its children queued on the next pass, even when
                // it is not yielded itself.
                if (visitCriteria(treeObject) != VisitingCriteria.Visit)
                {
                    continue;
                }
                yield return treeObject;
            }
        }

        public int GetModelCount()
        {
            return _models.Count;
        }

        /// <summary>
        /// Resolves the first ancestor of model that matches criteria
        /// </summary>
        /// <param name="node">node whose ancestors are searched</param>
        /// <param name="criteria">return true for model you are searching for</param>
        public DataObjectTreeNode GetFirstAncestor(DataObjectTreeNode node, Func<DataObjectTreeNode, bool> criteria)
        {
            DataContract.NotNull(node, "node");
            DataContract.NotNull(criteria, "criteria");

            DataObjectTreeNode parent = node.Parent;

            while (parent != null)
            {
                if (criteria(parent))
                {
                    return parent;
                }
                parent = parent.Parent;
            }
            return null;
        }

        /// <summary>
        /// Find model, by default return null if doesn't exist.
        /// </summary>
        public DataObjectTreeNode Find(DataObject element)
        {
            return Find(element, false);
        }

        /// <summary>
        /// Find model, use paramter to specify if you want exception or returning null.
        /// </summary>
        /// <exception cref="System.ArgumentException">If model isn't present in tree.</exception>
        public DataObjectTreeNode Find(DataObject element, bool throwExceptionIfNotFound)
        {
            DataContract.NotNull(element, "element");

            DataObjectTreeNode found;
            // On a miss, found is left null, so null is returned when no exception is asked for.
            if (!_models.TryGetValue(element, out found))
            {
                if (throwExceptionIfNotFound)
                {
                    throw new ArgumentException(SR.EX_DataObjectTreeNodeNotFound(element));
                }
            }
            return found;
        }

        public DataObjectTreeNode Add(DataObject model, FrameworkElement visual, bool isRoot = false)
        {
            DataContract.NotNull(model, "model");
            DataContract.NotNull(visual, "visual");
            // A model already in the tree is not added again and gives null, the same result as an
            // unresolved parent.
            if (_models.ContainsKey(model))
            {
                return null;
            }

            DataObjectTreeNode parentTreeNode;
            if (isRoot)
            {
                parentTreeNode = _topLevel;
            }
            else
            {
                var parentModel = _parentResolver.GetParent(model);
                // A parent that is not yet in the tree makes Add return null without changing
                // anything.
                if (parentModel == null || !_models.TryGetValue(parentModel, out parentTreeNode))
                {
                    return null;
                }
            }

            DataObjectTreeNode element = BuildNode(visual, model);

            // The node is linked into its parent before it is indexed and registered, so Find only
            // sees nodes that already sit in the tree.
            Insert(parentTreeNode, element);
            AddToInternalStructures(element);
            _notifyChangeServices.RegisterElement(model, this);
            return element;
        }

        public bool Remove(DataObject model, out DataObjectTreeNode removedNode)
        {
            DataContract.NotNull(model, "model");

            if (!_models.TryGetValue(model, out removedNode))
            {
                return false;
            }

            // Removing from the indexes also raises the node's RemovedFromTree event.
            RemoveFromInternalStructures(removedNode);
            _notifyChangeServices.UnregisterElement(model, this);
            var parentsAsNode = removedNode.Parent;
            if (parentsAsNode != null)
            {
                parentsAsNode.RemoveChild(removedNode);
            }

            // Descendants are only taken out of the model index and unregistered; they stay linked
            // under removedNode.
            if (!removedNode.IsChildless)
            {
                CleanChildren(removedNode);
            }
            return true;
        }

        public Rect GetBounds(DataObject model)
        {
            DataContract.NotNull(model, "model");
            DataObjectTreeNode found;
            if (_models.TryGetValue(model, out found))
            {
                // Reading Bounds recomputes it first if the node is dirty.
                return found.Bounds;
            }
            return Rect.Empty;
        }

        public void GetBounds(DataObject model, out Rect lastBounds, out Rect newBounds)
        {
            DataContract.NotNull(model, "model");
            DataObjectTreeNode found;
            if (!_models.TryGetValue(model, out found))
            {
                lastBounds = newBounds = Rect.Empty;
                return;
            }
            // OldBounds is read first; that read does any pending recompute, so lastBounds is the
            // value from before it and newBounds the fresh one.
            lastBounds = found.OldBounds;
            newBounds= found.Bounds;
        }

        
        /// <summary>
        /// Returns the model of the top-level node above the given node.
        /// </summary>
        public DataObject GetRoot(DataObjectTreeNode node)
        {
            DataContract.NotNull(node, "node");
            // Climbs until the parent is the model-less top-level node, so the result is the model
            // of the top-level child above node.
            while (node.Parent != null && node.Parent.Model != null)
            {
                node = node.Parent;
            }
            return node.Model;
        }

        /// <summary>
        /// Returns the root model of the subtree containing model, or null if model isn't in the tree.
        /// </summary>
        public DataObject GetRoot(DataObject model)
        {
            DataContract.NotNull(model, "model");
            DataObjectTreeNode foundNode;
            if (!_models.TryGetValue(model, out foundNode))
            {
                return null;
            }

            return GetRoot(foundNode);
        }

        #region "IReportableElement"
        void IReportableElement.UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            DataObjectTreeNode data;
            if (_models.TryGetValue(model, out data))
            {
                // Setting the flag goes through NotifyNodeDirty, so NodeBoundsChanged fires, and
                // the next Bounds read recomputes.
                data.IsDirty = true;
            }
        }

        void IReportableElement.ElementUnloaded(DataObject model, FrameworkElement visual)
        {
            DataObjectTreeNode data;
            if (_models.TryGetValue(model, out data))
            {
                // Clears the dirty flag and the bounds, so Bounds gives Rect.Empty until the node
                // is marked dirty again.
                data.WasUnloaded();
            }
        }
        #endregion

        /// <summary>
        /// Called by nodes on every change of IsDirty, both when set and when cleared after a
        /// recompute.
        /// </summary>
        internal void NotifyNodeDirty(DataObjectTreeNode dataObjectTreeNode)
        {
            if (NodeBoundsChanged != null)
            {
                NodeBoundsChanged.Invoke(this, new NodeBoundsChangedEventArgs(dataObjectTreeNode));
            }
        }

        private DataObjectTreeNode BuildNode(FrameworkElement visual, DataObject model)
        {
            // Bounds are computed lazily by the node through the shared resolver.
            var newNode = new DataObjectTreeNode(this, visual, model, _boundsCalculation);
            return newNode;
        }

        private void AddToInternalStructures(DataObjectTreeNode node)
        {
            _models.Add(node.Model, node);

            HashSet<DataObjectTreeNode> typedSet;
            var key = node.Model.GetDataType();
            if (!_modelsByType.TryGetValue(key, out typedSet))
            {
                typedSet = new HashSet<DataObjectTreeNode>();
                _modelsByType.Add(key, typedSet);
            }
            typedSet.Add(node);
        }

        private void RemoveFromInternalStructures(DataObjectTreeNode node)
        {
            _models.Remove(node.Model);

            HashSet<DataObjectTreeNode> typedSet;
            var key = node.Model.GetDataType();
            if (_modelsByType.TryGetValue(key, out typedSet))
            {
                typedSet.Remove(node);
                if (typedSet.Count == 0)
                {
                    // Empty sets are dropped so _modelsByType keeps keys only for types that still
                    // have nodes.
                    _modelsByType.Remove(key);
                }
            }

            node.RemovedNotification();
        }

        /// <summary>
        /// Adds element as child of parent
        /// </summary>
        private void Insert(DataObjectTreeNode parent, DataObjectTreeNode element)
        {
            // The resolver gives the index within the parent's children; a negative index appends.
            parent.AddChild(element, _parentResolver.GetPositionInParent(element.Model));
        }

        private void CleanChildren(DataObjectTreeNode node)
        {
            // Descendants are handled depth-first, and each node's own entries are removed before
            // its children's.
            for (int i = 0; i < node.Children.Count; i++)
            {
                DataObjectTreeNode child = node.Children[i];
                _models.Remove(child.Model);
                _notifyChangeServices.UnregisterElement(child.Model, this);
                if (!child.IsChildless)
                {
                    CleanChildren(child); // recursive call
                }
            }
        }

    }
}
