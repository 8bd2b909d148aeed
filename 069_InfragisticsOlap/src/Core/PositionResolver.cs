using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Infragistics.Olap.Core
{
    /// <summary>
    /// Resolves a position out of hierarchical positions.
    /// </summary>
    /// <typeparam name="TKey">The key type.</typeparam>
    /// <typeparam name="TSortKey">The sort key type.</typeparam>
    public class PositionResolver<TKey, TSortKey> where TKey : class
    {
        private readonly object _asyncLookupLock = new object();
        private int _registeredPositionsCount;
        private PositionItemInfo<TKey, TSortKey> _rootPositionInfo;
        private TKey _rootTupleInfoKey;
        private TKey _rootTupleInfoParentKey;
        /// <summary>
        /// Occurs when positions indexes getted.
        /// </summary>
        public event EventHandler<AsyncCompletedEventArgs> GetPositionIndexCompleted;
        /// <summary>
        /// Initializes a new instance of <see cref="PositionResolver{TKey, TSortKey}"/> class.
        /// </summary>
        /// <param name="positions">The positions to resolve.</param>
        /// <param name="positionSize">Size of the position.</param>
        internal PositionResolver(IEnumerable<IPosition<TKey, TSortKey>> positions, int positionSize)
        {
            // The positions are copied into a list once. The indexes stored in the tree refer to
            // this list, so its order must not change afterwards.
            this.Positions = positions.ToList();
            this.PositionSize = positionSize;
        }

        /// <summary>
        /// Gets the positions.
        /// </summary>
        /// <value>The positions.</value>
        public List<IPosition<TKey, TSortKey>> Positions { get; private set; }

        /// <summary>
        /// Gets the size of the position.
        /// </summary>
        /// <value>The size of the position.</value>
        public int PositionSize { get; private set; }

        /// <summary>
        /// Gets the rool position info for the resolver.
        /// </summary>
        /// <value>The rool position info for the resolver.</value>
        public PositionItemInfo<TKey, TSortKey> RootPositionInfo
        {
            get
            {
                if (_rootPositionInfo == null)
                {
                    _rootPositionInfo = this.ResolverRootPositionInfo(this.PositionSize);
                }
                return _rootPositionInfo;
            }
        }

        /// <summary>
        /// Resolves the root position info.
        /// </summary>
        /// <param name="positionSize">Size of the position.</param>
        /// <returns></returns>
        protected virtual PositionItemInfo<TKey, TSortKey> ResolverRootPositionInfo(int positionSize)
        {
            // The root has no item and index -1, which AddChildObject treats as an empty tuple
            // that always matches.
            return new PositionItemInfo<TKey, TSortKey>(null, -1, -1, positionSize);
        }

        /// <summary>
        /// Gets a value indicating whether this instance has unregisterd positions.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance has unregisterd positions; otherwise, <c>false</c>.
        /// </value>
        public bool HasUnregisterdPositions
        {
            // Registration is lazy and only moves forward. Positions before this count are already
            // in the tree.
            get { return _registeredPositionsCount < Positions.Count; }
        }

        /// <summary>
        /// Registers all unregistered  positions in the resolver.
        /// </summary>
        public void CompleteRegisterPositions()
        {
            if (HasUnregisterdPositions)
                RegisterAndGetPositionIndex(null);
        }

        /// <summary>
        /// Resolves the parent PositionItem for a specified PositionItem.
        /// </summary>
        /// <param name="positionItem">The PositionItem.</param>
        /// <param name="parentPositionIndex">Index of the parent position.</param>
        /// <returns>PositionItem instance or null if position item not resolved.</returns>
        public IPositionItem<TKey, TSortKey> ResolveParentPositionItem(IPositionItem<TKey, TSortKey> positionItem, out int parentPositionIndex)
        {
            parentPositionIndex = -1;
            IHierarchicalPositionItem<TKey, TSortKey> hpi = positionItem as IHierarchicalPositionItem<TKey, TSortKey>;
            if (hpi == null || hpi.ParentKey == null)
                return null;
            // The parent position is this position with the item at colIndex replaced by its
            // ParentKey. For example, for keys [A, B.child] it looks up [A, B].
            int colIndex = hpi.Position.IndexOf(hpi);
            TKey[] keys = new TKey[hpi.Position.ItemsCount];
            for (int i = 0; i < hpi.Position.ItemsCount; i++)
                keys[i] = hpi.Position[i].Key;
            keys[colIndex] = hpi.ParentKey;
            // This uses only the positions registered so far, so a parent that is not yet
            // registered gives -1 and null.
            parentPositionIndex = this.RootPositionInfo.GetIndex(keys);
            if (parentPositionIndex == -1)
                return null;
            IPosition<TKey, TSortKey> parentPosition = this.Positions[parentPositionIndex];
            IPositionItem<TKey, TSortKey> parentHmi = parentPosition[colIndex];
            return parentHmi;
        }

        /// <summary>
        /// Gets the host position item info for a specified position and position item index.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="positionItemIndex">The PositionItem index.</param>
        /// <returns>The host position info item.</returns>
        public PositionItemInfo<TKey, TSortKey> GetHostPositionItemInfo(IPosition<TKey, TSortKey> position, int positionItemIndex)
        {
            PositionItemInfo<TKey, TSortKey> posTupleInfo = this.RootPositionInfo;
            IPositionItem<TKey, TSortKey> hostPosmem = position[positionItemIndex];

            // Descends one level per item before the host item. A missing key at any level means
            // the position is not indexed.
            for (int i = 0; i < positionItemIndex; i++)
            {
                PositionItemInfo<TKey, TSortKey> sub;
                if (posTupleInfo.TryGetValue(position[i].Key, out sub) == false)
                {
                    posTupleInfo = null;
                    break;
                }
                else
                    posTupleInfo = sub;
            }
            if (posTupleInfo == null)
                return null;
            if (posTupleInfo.ContainsKey(hostPosmem.Key) == false)
                return null;
            return posTupleInfo;
        }

        internal IEnumerable<int> GetChildPositionsIndexes(IPositionItem<TKey, TSortKey> positionItem, ListSortDirection sortDirection)
        {
            // This returns null rather than an empty list when nothing is registered or the item
            // is not found; it does not register positions itself.
            if (RootPositionInfo.Count == 0)
                return null;
            PositionItemInfo<TKey, TSortKey> posTupleInfo = this.RootPositionInfo;
            int positionItemIndex = positionItem.Position.IndexOf(positionItem);
            for (int i = 0; i < positionItemIndex; i++)
            {
                PositionItemInfo<TKey, TSortKey> sub;
                if (posTupleInfo.TryGetValue(positionItem.Position[i].Key, out sub) == false)
                {
                    posTupleInfo = null;
                    break;
                }
                else
                    posTupleInfo = sub;
            }
            if (posTupleInfo == null)
                return null;
            if (posTupleInfo.ContainsKey(positionItem.Key) == false)
                return null;
            List<int> positions = new List<int>();
            this.GetChildPositionsIndexes(positionItem.Key, posTupleInfo, positions);
            if (sortDirection == ListSortDirection.Descending)
            {
                // Comparers for descending and ascending order of position index, not of sort key.
                positions.Sort((x, y) => x == y ? 0 : x <= y ? 1 : -1);
                return positions;
            }
            positions.Sort((x, y) => x == y ? 0 : x <= y ? -1 : 1);
            return positions;
        }

        private void GetChildPositionsIndexes(TKey parentUniqueName, PositionItemInfo<TKey, TSortKey> indexInfo, IList<int> resultList)
        {
            // Direct children sit in the same dictionary as their parent, linked by ParentKey.
            // Expanded children are followed for further descendants, down to the deepest depth
            // present.
            foreach (PositionItemInfo<TKey, TSortKey> tii in indexInfo.Values.Where((tii) => parentUniqueName.Equals((tii.ParentKey))))
            {
                if (tii.Count == 0)
                {
                    resultList.Add(tii.PositionIndex);
                }
                else
                {
                    FillMemberTuplesIndexes(tii, resultList);
                }
                if (tii.IsExpanded && tii.PositionItemDepth < indexInfo.PositionItemDepthMax)
                    GetChildPositionsIndexes(tii.Key, indexInfo, resultList);
            }
        }

        private void FillMemberTuplesIndexes(PositionItemInfo<TKey, TSortKey> indexInfo, IList<int> resultList)
        {
            // Enters a nested node and collects positions from its top-level items and their
            // descendants. Here expansion is not checked.
            var cihs = indexInfo.Values.Where((tii) => tii.ParentKey == null);
            foreach (PositionItemInfo<TKey, TSortKey> tii in cihs)
            {
                if (tii.Count == 0)
                {
                    resultList.Add(tii.PositionIndex);
                }
                else
                {
                    FillMemberTuplesIndexes(tii, resultList);
                }
                if (tii.PositionItemDepth < indexInfo.PositionItemDepthMax)
                    GetChildPositionsIndexes(tii.Key, indexInfo, resultList);
            }
        }

        /// <summary>
        /// Gets the children for a specified PositionItem.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <param name="positionItemIndex">Index of the PositionItem.</param>
        /// <returns></returns>
        public IEnumerable<PositionItemInfo<TKey, TSortKey>> GetChildren(IPosition<TKey, TSortKey> position, int positionItemIndex)
        {
            PositionItemInfo<TKey, TSortKey> posTupleInfo;
            if (this.HasUnregisterdPositions)
                this.CompleteRegisterPositions();
            posTupleInfo = this.GetHostPositionItemInfo(position, positionItemIndex);
            IPositionItem<TKey, TSortKey> positionItem = position[positionItemIndex];
            // Throws if the host is not found. Callers must pass an item whose position is
            // registered.
            return posTupleInfo.Values.Where((pi) => positionItem.Key.Equals(pi.ParentKey));
        }

        /// <summary>
        /// Determines whether a memeber is expanded.
        /// </summary>
        /// <param name="positionItem">The position item.</param>
        /// <returns></returns>
        public bool? IsMemberExpanded(IPositionItem<TKey, TSortKey> positionItem)
        {
            if (this.HasUnregisterdPositions)
                this.CompleteRegisterPositions();
            int tupleIndex = this.GetPositionIndex(positionItem.Position);
            if (tupleIndex == -1 || this.RootPositionInfo.Count == 0)
                return null;
            int index = positionItem.Position.IndexOf(positionItem);
            PositionItemInfo<TKey, TSortKey> infoItem = this.RootPositionInfo;
            for (int i = 0; i < index; i++)
            {
                PositionItemInfo<TKey, TSortKey> sub;
                if (infoItem.TryGetValue(positionItem.Position[i].Key, out sub) == false)
                {
                    infoItem = null;
                    break;
                }
                else
                    infoItem = sub;
            }
            if (infoItem == null)
                return null;
            if (infoItem.ContainsKey(positionItem.Key) == false)
                return null;
            PositionItemInfo<TKey, TSortKey> subItem = null;
            var Values = infoItem.Values;
            foreach (PositionItemInfo<TKey, TSortKey> value in Values)
            {
                if (positionItem.Key.Equals(value.ParentKey))
                {
                    subItem = value;
                    break;
                }
            }
            // True means at least one child of the item is present at its level, not the
            // IsExpanded flag.
            return subItem != null;
        }

        /// <summary>
        /// Gets position index by specified position.
        /// </summary>
        /// <param name="position">The position.</param>
        /// <returns></returns>
        public int GetPositionIndex(IPosition<TKey, TSortKey> position)
        {
            if (position == null)
                return -1;
            if (position.ItemsCount != this.PositionSize)
                return -1;
            // The single empty position is index 0 and is never placed in the tree.
            if (position.IsEmpty &&  this.Positions.Count == 1 && this.Positions[0].IsEmpty)
                return 0;
            if (_registeredPositionsCount > 0)
            {
                // Registered positions are looked up first, and further positions are registered
                // only on a miss.
                int index = GetPositionIndexImpl(position);
                if (index > -1)
                    return index;
                if (_registeredPositionsCount == Positions.Count)
                    return -1; // position does not exist
            }
            // This registers positions only until the first match, so later lookups go on from
            // where this one stopped.
            return RegisterAndGetPositionIndex(position);
        }

        /// <summary>
        /// Gets the index of the position async.
        /// </summary>
        /// <param name="position">The position.</param>
        public void GetPositionIndexAsync(IPosition<TKey, TSortKey> position)
        {
            // Each call uses its own worker, but every worker runs the registration code under a
            // shared lock, so overlapping calls take turns with _registeredPositionsCount and the
            // tree.
            BackgroundWorker bgw = new BackgroundWorker();
            bgw.DoWork += new DoWorkEventHandler(DoWork);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            bgw.RunWorkerAsync(position);
        }

        /// <summary>
        /// Raises the <see cref="GetPositionIndexCompleted"/> event.
        /// </summary>
        /// <param name="args">The <see cref="Infragistics.Olap.Core.GetPositionIndexCompletedEventArgs"/> instance containing the event data.</param>
        protected void OnGetPositionIndexCompleted(GetPositionIndexCompletedEventArgs args)
        {
            if (this.GetPositionIndexCompleted != null)
                this.GetPositionIndexCompleted(this, args);
        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            int index = -1;
            IPosition<TKey, TSortKey> position = null;
            if (e.Error == null && e.Cancelled == false)
            {
                index = (int)e.Result;
                if (index != -1)
                    position = Positions[index];
            }
            // The matched position is passed on as the event's UserState; it is null when nothing
            // was found or the work failed.
            GetPositionIndexCompletedEventArgs args = new GetPositionIndexCompletedEventArgs(index, e.Error, e.Cancelled, position);
            this.OnGetPositionIndexCompleted(args);
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            IPosition<TKey, TSortKey> position = (IPosition<TKey, TSortKey>)e.Argument;
            int index;
            lock (_asyncLookupLock)
                index = GetPositionIndex(position);
            e.Result = index;
        }

        private int GetPositionIndexImpl(IPosition<TKey, TSortKey> position)
        {
            if (position.IsEmpty && this.Positions.Count == 1 && this.Positions[0].IsEmpty)
                return 0;
            return RootPositionInfo.GetIndex(position.GetItems().ToList());
        }

        private int RegisterAndGetPositionIndex(IPosition<TKey, TSortKey> lookupPosition)
        {
            // With no lookup position, every position is registered and the first position
            // registered is returned.
            bool returnFirst = lookupPosition == null;
            int result = -1;
            for (int i = _registeredPositionsCount; i < this.Positions.Count; i++)
            {
                IPosition<TKey, TSortKey> p = this.Positions[i];
                bool found = RootPositionInfo.AddChildObject(p, i, lookupPosition);
                // The count goes up even when nothing matches, so each position is added to the
                // tree exactly once.
                _registeredPositionsCount++;
                if (result == -1)
                {
                    if (found)
                    {
                        result = i;
                        if (returnFirst == false)
                            break;
                    }
                }
            }
            return result;
        }

    }
}
