using System;
using System.Collections.Generic;

namespace Infragistics.Olap.Core
{
    /// <summary>
    /// Helps to determine the position index.
    /// The instance of this class is a tree-structure node.
    /// </summary>
    public class PositionItemInfo<TKey, TSortKey> : Dictionary<TKey, PositionItemInfo<TKey, TSortKey>> where TKey : class
    {
        private IDictionary<TKey, object> _parentsToExpand = new Dictionary<TKey, object>();

        internal PositionItemInfo(IHierarchicalPositionItem<TKey, TSortKey> positionItem, int positionIndex, int positionItemIndex, int positionSize)
        {
            this.PositionItem = positionItem;
            this.PositionIndex = positionIndex;
            this.PositionItemIndex = positionItemIndex;
            this.PositionItemDepth = 0;
            this.PositionItemDepthMin = -1;
            this.PositionItemDepthMax = int.MaxValue;
            this.PositionSize = positionSize;
            if (positionItem != null)
            {
                this.PositionItemDepth = this.PositionItem.Depth;
                this.Key = this.PositionItem.Key;
                this.ParentKey = this.PositionItem.ParentKey;
                this.HierarchyKey = this.PositionItem.HierarchyKey;
                this.HierarchyLevelKey = this.PositionItem.HierarchyLevelKey;
                this.SortKey = this.PositionItem.SortKey;
                this.Caption = this.PositionItem.Caption;
            }
        }

        /// <summary>
        /// Factory method.
        /// </summary>
        /// <param name="positionItem">The PositionItem instance.</param>
        /// <param name="index">The position index.</param>
        /// <param name="memberIndex">The member index.</param>
        /// <param name="positionSize">Size of the position.</param>
        /// <returns></returns>
        protected virtual PositionItemInfo<TKey, TSortKey> CreateInstance(IHierarchicalPositionItem<TKey, TSortKey> positionItem, int index, int memberIndex, int positionSize)
        {
            return new PositionItemInfo<TKey, TSortKey>(positionItem, index, memberIndex, positionSize);
        }

        /// <summary>
        /// Gets the minimum member depth.
        /// </summary>
        public int PositionItemDepthMin
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the maximum member depth.
        /// </summary>
        public int PositionItemDepthMax
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the hierarchy member.
        /// </summary>
        public IHierarchicalPositionItem<TKey, TSortKey> PositionItem
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the tuple index.
        /// </summary>
        public int PositionIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the member level.
        /// </summary>
        public int PositionItemDepth
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the index of the member on which the tuple shaped.
        /// </summary>
        public int PositionItemIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the tuple size.
        /// </summary>
        /// <value>The size of the Tuple.</value>
        public int PositionSize
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the key.
        /// </summary>
        public TKey Key
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the parent key.
        /// </summary>
        /// <value>The parent key.</value>
        public TKey ParentKey
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the hierarchy key or of the PositionItem.
        /// </summary>
        /// <value>The hierarchy key.</value>
        public TKey HierarchyKey
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the level key of the PositionItem.
        /// </summary>
        /// <value>The level key.</value>
        public TKey HierarchyLevelKey
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the PositionItem caption.
        /// </summary>
        /// <value>The caption.</value>
        public string Caption
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the PositionItem sort key.
        /// </summary>
        /// <value>The sort key.</value>
        public TSortKey SortKey
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is expandable.
        /// By expandable it means that the PositionItem Position is a hierarchical position.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is expandable; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpandable
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is expanded.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is expanded; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpanded
        {
            get;
            set;
        }

        internal bool AddChildObject(IPosition<TKey, TSortKey> position, int index, IPosition<TKey, TSortKey> lookupPosition)
        {
            bool result = false;
            // The root node has index -1 and matches everything, so a null lookup position or an
            // empty tuple passes here.
            if (this.PositionItemIndex == -1)
            { // if empty tuple
                result = true;
            }
            else if (lookupPosition != null && position[this.PositionItemIndex].Key != null)
            {
                IPositionItem<TKey, TSortKey> memberLookup = lookupPosition[this.PositionItemIndex];
                result = (position[this.PositionItemIndex].Key.Equals(memberLookup.Key));
            }

            if (this.PositionItemIndex + 1 == PositionSize)
                return result;

            bool child = AddChildObject(position, index, (this.PositionItemIndex + 1), lookupPosition);
            // The next item is always registered, even when this level does not match, so the tree
            // stays complete. Only the match result depends on this level.
            if (result == true)
                return child;

            return false;
        }

        /// <summary>
        /// Raised when a child position item added to the index tree.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="childItemInfo">The new child position item info.</param>
        protected virtual void OnChildAdded(IPosition<TKey, TSortKey> position, PositionItemInfo<TKey, TSortKey> childItemInfo)
        {
        }

        /// <summary>
        /// Inserts or finds the child node for the item at positionItemIndex and returns whether
        /// the rest of the position matches lookupPosition.
        /// </summary>
        private bool AddChildObject(IPosition<TKey, TSortKey> position, int index, int positionItemIndex, IPosition<TKey, TSortKey> lookupPosition)
        {
            bool result;
            IHierarchicalPositionItem<TKey, TSortKey> positionItem = (IHierarchicalPositionItem<TKey, TSortKey>)position[positionItemIndex];

            if (base.ContainsKey(positionItem.Key) == false)
            {
                PositionItemInfo<TKey, TSortKey> pii = this.CreateInstance(positionItem, index, positionItemIndex, this.PositionSize);
                pii.IsExpandable = positionItem.IsExpandable;
                // A child that arrives after its parent is added here. When a parent arrives after
                // its children, it picks up the expanded flag that its children left behind.
                if (_parentsToExpand.ContainsKey(pii.Key))
                {
                    _parentsToExpand.Remove(pii.Key);
                    pii.IsExpanded = true;
                }

                if (positionItem.ParentKey != null)
                {
                    PositionItemInfo<TKey, TSortKey> parent = null;
                    if (base.TryGetValue(positionItem.ParentKey, out parent))
                    {
                        // If the parent is already present at this level, a child showing up means
                        // the parent is expanded.
                        parent.IsExpanded = true;
                    }
                    else if (_parentsToExpand.ContainsKey(positionItem.ParentKey) == false)
                    {
                        _parentsToExpand.Add(positionItem.ParentKey, null);
                    }
                }
                // The descendants are registered before this node is added and before OnChildAdded
                // runs, so overrides see a fully built subtree.
                result = pii.AddChildObject(position, index, lookupPosition);
                base.Add(positionItem.Key, pii);
                // -1 and int.MaxValue mean "no child yet". The first child sets both bounds; for
                // example, depths 2, 0, 3 give Min 0 and Max 3.
                if (PositionItemDepthMin == -1)
                    PositionItemDepthMin = positionItem.Depth;
                else
                    PositionItemDepthMin = Math.Min(PositionItemDepthMin, positionItem.Depth);

                if (PositionItemDepthMax == int.MaxValue)
                {
                    PositionItemDepthMax = positionItem.Depth;
                }
                else
                    PositionItemDepthMax = Math.Max(PositionItemDepthMax, positionItem.Depth);
                OnChildAdded(position, pii);
            }
            else
            {
                var pii = base[positionItem.Key];
                result = pii.AddChildObject(position, index, lookupPosition);
            }
            return result;
        }


        /// <summary>
        /// Gets the index of the current position.
        /// </summary>
        /// <param name="positionItems">The position items.</param>
        /// <returns></returns>
        public int GetIndex(IList<IPositionItem<TKey, TSortKey>> positionItems)
        {
            TKey[] keys = new TKey[positionItems.Count];
            for (int i = 0; i < keys.Length; i++)
                keys[i] = positionItems[i].Key;
            return GetIndex(keys);
        }

        /// <summary>
        /// Gets the index of the current tuple.
        /// </summary>
        /// <param name="keys">The tuple members.</param>
        /// <returns></returns>
        public int GetIndex(TKey[] keys)
        {
            return GetIndex(keys, keys.Length);
        }

        /// <summary>
        /// Walks one key per level. At the node for the last item, it returns that node's
        /// PositionIndex; it returns -1 when a key is missing.
        /// </summary>
        private int GetIndex(TKey[] keys, int itemsCount)
        {
            if (this.PositionItemIndex == itemsCount - 1)
            {
                return PositionIndex;
            }
            PositionItemInfo<TKey, TSortKey> subItem;
            if (base.TryGetValue(keys[this.PositionItemIndex + 1], out subItem) == false)
                return -1;
            // A leaf found before the last key ends the walk early and returns that leaf's index,
            // so the remaining keys are not checked.
            if (subItem.Count == 0)
                return subItem.PositionIndex;
            return subItem.GetIndex(keys, itemsCount);
        }
    }
}
