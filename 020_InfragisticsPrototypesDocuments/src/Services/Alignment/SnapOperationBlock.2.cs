/*
 * Groups several snap operations under one priority byte and applies them in array order, each
 * operation's output feeding the next. The constructor sets this block as the ParentBlock of every
 * operation it is given.
 */
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
    /// <summary>
    /// a class to encapsulate multiple operation plans
    /// </summary>
    public sealed class SnapOperationBlock : ISnapOperation
    {
        private readonly SnapOperation[] _operations;
        private readonly byte _priority;
        public SnapOperationBlock(byte priority, params SnapOperation[] operations)
        {
            _priority = priority;
            _operations = operations;
            foreach (SnapOperation operation in operations)
            {
                operation.ParentBlock = this;
            }
        }

        /// <summary>
        /// A block built without a priority gets 0, the lowest byte value, which the repository
        /// only accepts while no higher priority has been stored.
        /// </summary>
        public SnapOperationBlock(params SnapOperation[] operations)
            : this((byte) 0, operations)
        {
        }

        public byte Priority { get { return _priority; } }
        public SnapOperation[] Operations { get { return _operations; } }

        /// <summary>
        /// invokes Bounds.Apply on all operations in our Operations
        /// </summary>
        public Bounds Apply(Bounds bounds)
        {
            foreach (SnapOperation op in Operations)
            {
                // Order matters: each operation sees the bounds already changed by the ones before
                // it. An empty array returns the input bounds unchanged.
                bounds = op.Apply(bounds);
            }

            return bounds;
        }
    }
}
