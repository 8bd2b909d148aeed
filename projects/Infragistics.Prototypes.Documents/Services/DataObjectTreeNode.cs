/*
 * Carries a node whose dirty state changed, and defines the tree node that holds a model, its
 * visual, its parent/child links and lazily computed bounds. A node starts dirty. Reading Bounds
 * or OldBounds recomputes through the bounds resolver while the node is dirty, keeps the previous
 * value as OldBounds and clears the flag. Each change of the flag is passed to the owning tree, if
 * there is one.
 */
namespace Infragistics.Prototypes.Documents.Services
{
    using DataObject = Infragistics.Models.Data.DataObject;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
	using System.Windows;
    using Infragistics.Models.Data;
    using Infragistics.Designers;


    public class NodeBoundsChangedEventArgs : EventArgs
    {
        private readonly DataObjectTreeNode _node;

        public NodeBoundsChangedEventArgs(DataObjectTreeNode node)
        {
            _node = node;
        }

        public DataObjectTreeNode Node
        {
            get { return _node; }
        }
    }

    public class DataObjectTreeNode : DependencyObject
    {
        #region .ctor

        private readonly DataObjectTree _tree;

        /// <summary>
        /// Nodes built here have no owning tree, so their dirty-flag changes raise only
        /// BecameDirty.
        /// </summary>
        public DataObjectTreeNode(FrameworkElement visual, DataObject model, IDataObjectBoundsResolver boundsCalculation, DataObjectTreeNode parent = null)
            : this(null, visual, model, boundsCalculation, parent)
        {
        }

        internal DataObjectTreeNode(DataObjectTree tree, FrameworkElement visual, DataObject model, IDataObjectBoundsResolver boundsCalculation, DataObjectTreeNode parent = null)
        {
            _tree = tree;
            _model = model;
            _boundsCalculation = boundsCalculation;
            _visual = visual;
            _parent = parent;
            _isDirty = true;
        }

        #endregion

        #region Properties

        public DataObjectTreeNode Parent
        {
            get
            {
                return _parent;
            }
        }

        public IDataObjectBoundsResolver BoundsCalculation
        {
            get { return _boundsCalculation; }
        }

        /// <summary>
        /// Starts with immediate family lineage to Parent until top most parent (tier 0).
        /// </summary>
        public IEnumerable<DataObjectTreeNode> Ancestors
        {
            get
            {
                var parent = this._parent;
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
                // The collection is created on first read; IsChildless checks the field so that
                // asking does not create it.
                return _children ?? (_children = new ObservableCollection<DataObjectTreeNode>());
            }
        }

        public bool IsChildless
        {
            get
            {
                return _children == null || _children.Count == 0;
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
            set
            {
                if (_isDirty != value)
                {
                    _isDirty = value;
                    // BecameDirty fires only when the flag becomes true, while the tree is told of
                    // changes both ways.
                    if (value && BecameDirty != null)
                    {
                        BecameDirty(this, EventArgs.Empty);
                    }
                    if (_tree != null)
                    {
                        _tree.NotifyNodeDirty(this);
                    }
                }
            }
        }

        public Rect Bounds
        {
            get
            {
                // Reading bounds may recompute them and clear IsDirty, which in turn notifies the
                // tree.
                UpdateWhenDirty();
                return _bounds;
            }
        }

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

        #endregion

        #region Property backing fields

        private readonly DataObject _model;

        private readonly FrameworkElement _visual;
        private readonly IDataObjectBoundsResolver _boundsCalculation;

        private DataObjectTreeNode _parent;
        private ObservableCollection<DataObjectTreeNode> _children;
        private Rect _bounds = Rect.Empty;
        /// <summary>
        /// Holds the default Rect (0,0,0,0) until the first recompute copies _bounds into it; the
        /// first recompute stores Rect.Empty here.
        /// </summary>
        private Rect _oldBounds;
        private bool _isDirty;

        #endregion

        public void WasUnloaded()
        {
            // The flag is cleared before the bounds, so the Rect.Empty set next is not replaced by
            // a recompute on the next read.
            IsDirty = false;
            _bounds = Rect.Empty;
        }

        public override string ToString()
        {
            return _visual.GetType().Name + "#" + _visual.GetHashCode() + "["
                + (_children != null ? _children.Count : 0) + "]";
        }

        public void AddChildren(List<DataObjectTreeNode> children)
        {
            for (int i = 0; i < children.Count; i++)
            {
                Children.Add(children[i]);
                // Children are appended in list order and each one's parent is set to this node.
                children[i]._parent = this;
            }
        }

        public void ReplaceChild(int index, DataObjectTreeNode newChild)
        {
            DataObjectTreeNode oldChild = _children[index];
            // The replaced child is unlinked from this node before the new one takes its place.
            oldChild._parent = null;
            _children[index] = newChild;
            newChild._parent = this;
        }

        public void AddChild(DataObjectTreeNode child, int index)
        {
            // Example: index 0 puts the child first, while -1 appends it; an index above
            // Children.Count makes Insert throw ArgumentOutOfRangeException.
            if (index >= 0)
            {
                Children.Insert(index, child);
            }
            else
            {
                Children.Add(child);
            }
            child._parent = this;
        }

        public void RemoveChild(DataObjectTreeNode child)
        {
            _children.Remove(child);
            child._parent = null;
        }

        public void RemovedNotification()
        {
            if (RemovedFromTree != null)
            {
                RemovedFromTree(this, EventArgs.Empty);
            }
        }

        private void UpdateWhenDirty()
        {
            // Without a resolver the node stays dirty and Bounds keeps its current value,
            // Rect.Empty if never computed.
            if (!IsDirty || _boundsCalculation == null)
            {
                return;
            }

            // The old value is saved before the new one is computed so OldBounds and Bounds
            // describe the same change.
            _oldBounds = _bounds;
            _bounds = _boundsCalculation.GetBounds(Model);
            // Clearing the flag last stops a recompute on later reads until the node is marked
            // dirty again.
            IsDirty = false;
        }
    }
}
