using System;
using Infragistics.Olap.Core;

namespace Infragistics.Olap.Data.Base
{
    /// <summary>
    /// Helps to determine the tuple index.
    /// The instance of this class is a tree-structure node.
    /// </summary>
    public class TupleIndexInfo : PositionItemInfo<string, object>
    {
        internal TupleIndexInfo(Member member, int index, int memberIndex, int positionSize)
            : base(member, index, memberIndex, positionSize)
        {
        }

        /// <summary>
        /// Gets the member level.
        /// </summary>
        public int MemberLevelDepth
        {
            get { return PositionItemDepth; }
        }

        /// <summary>
        /// Gets the index of the member on which the tuple shaped.
        /// </summary>
        public int HierarchyDepth
        {
            get { return PositionItemIndex; }
        }

        /// <summary>
        /// Gets the tuple size.
        /// </summary>
        /// <value>The size of the Tuple.</value>
        public int MembersCount
        {
            get { return PositionSize; }
        }


        /// <summary>
        /// Gets the tuple index.
        /// </summary>
        public int Index
        {
            get { return PositionIndex; }
        }


        internal bool AddChildObject(ITuple tuple, int index, int membersCount, ITuple lookupTuple)
        {
            // These casts fail with an exception unless the arguments are really Tuple instances;
            // membersCount is ignored, and the size comes from the node instead.
            return this.AddChildObject((Tuple)tuple, index, (Tuple)lookupTuple);
        }

        protected override PositionItemInfo<string, object> CreateInstance(IHierarchicalPositionItem<string, object> positionItem, int index, int memberIndex, int positionSize)
        {
            // Overrides the factory so every node in this tree is a TupleIndexInfo built from a
            // Member.
            return new TupleIndexInfo((Member)positionItem, index, memberIndex, positionSize);
        }

    }
}
