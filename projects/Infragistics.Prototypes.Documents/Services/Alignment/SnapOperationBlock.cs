/*
 * Groups snap operations under one priority and applies them as a single ISnapOperation, passing
 * each operation's output bounds into the next in array order. Construction sets every member's
 * ParentBlock to this block.
 */
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Documents.Services.Alignment
{
	public sealed class SnapOperationBlock : ISnapOperation
	{
		#region Memebers

		private readonly SnapOperation[] _operations;
		private readonly byte _priority;

		#endregion

		#region Constructors
		public SnapOperationBlock(byte priority, params SnapOperation[] operations)
		{
			_priority = priority;
			_operations = operations;
			foreach (var op in operations)
			{
				op.ParentBlock = this;
			}
		}

		/// <summary>
		/// Blocks built without a priority get 0, the repository's starting level.
		/// </summary>
		public SnapOperationBlock(params SnapOperation[] operations)
			: this (0, operations)
		{
		}

		#endregion

		#region Properties
		public byte									Priority						{ get { return _priority; } } 
		public SnapOperation[]						Operations						{ get { return _operations; } } 
		#endregion
		#region ISnapOperation Members

		public Bounds Apply(Bounds bounds)
		{
			// Order matters: each operation sees the bounds already changed by the ones before it.
			foreach (var operation in Operations)
			{
				bounds = operation.Apply(bounds);
			}
			return bounds;
		}

		#endregion
	}
}
