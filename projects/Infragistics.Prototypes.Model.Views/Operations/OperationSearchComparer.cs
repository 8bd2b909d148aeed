using System;
using System.Collections.Generic;

namespace Infragistics.Prototypes.Model.Views.Operations
{
	/// <summary>
	/// Comprarison implementation for searching a <see cref="ChangeOperation"/> across different operation containers(i.e. StoryboardInstance).
	/// </summary>
	public class OperationSearchComparer : IEqualityComparer<ChangeOperation>
	{
		#region IEqualityComparer<ChangeOperation> implementation
		/// <summary>
		/// Check whether two <see cref="ChangeOperation"/> instances are the same using loose comparison.
		/// </summary>
		/// <param name="x">The source operation.</param>
		/// <param name="y">The destination operation.</param>
		/// <returns>Returns whether the source operation matches the destination.</returns>
		public Boolean Equals(ChangeOperation x, ChangeOperation y)
		{
			// Operations of different runtime types never match, even if their targets are equal.
			if (x == null || y == null || x.GetType() != y.GetType())
			{
				return false;
			}
			switch (x.OperationType)
			{
				case OperationType.Set:
					{
						var sx = (Set)x;
						var sy = (Set)y;

						return sx.Property == sy.Property
							&& sx.Target == sy.Target;
					}
				case OperationType.Add:
					{
						var ax = (Add)x;
						var ay = (Add)y;

						var ex = ax.Item as ViewElement;
						var ey = ay.Item as ViewElement;

						// Adds match only when both items are ViewElements with the same Id. Adds
						// of plain values never match, and their hash falls back to the instance
						// hash.
						return ex != null && ey != null && ex.Id == ey.Id;
					}
				case OperationType.Remove:
					{
						var rx = (Remove)x;
						var ry = (Remove)y;

						// Only element removals, which have a null Item, can match. Removals of a
						// collection item never compare equal.
						return rx.Item == null && ry.Item == null
							&& rx.Target == ry.Target;
					}
				case OperationType.Move:
					{
						var mx = (Move)x;
						var my = (Move)y;

						return mx.Target == my.Target;
					}
				case OperationType.Resize:
					{
						var rx = (Resize)x;
						var ry = (Resize)y;

						return ry.Target == rx.Target;
					}
				default: return false;
			}
		}
		/// <summary>
		/// Computes the unique instance hash of the specified instance; unique within specific operation type.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns>Returns the operation's hash.</returns>
		public Int32 GetHashCode(ChangeOperation obj)
		{
			if (obj == null)
			{
				return 0;
			}
			Int32 a, b;
			switch (obj.OperationType)
			{
				case OperationType.Set:
					{
						var sx = (Set)obj;

						// The operation type goes in the top 4 bits and the member hash fills the
						// low 28 bits. For example, b = 0x3ABCDEF1 keeps 0x0ABCDEF1. Equal
						// operations share a type and their compared members, so their hashes
						// agree.
						a = ((Int32)OperationType.Set) << 28;
						// The property and target hashes are OR-ed. This loses detail but stays
						// consistent with Equals, which compares exactly these two.
						b = sx.Property.GetHashCode() | sx.Target.GetHashCode();
						break;
					}
				case OperationType.Add:
					{
						var ax = (Add)obj;
						var ex = ax.Item as ViewElement;

						a = ((Int32)OperationType.Add) << 28;
						b = ex != null ? ex.Id.GetHashCode() : ax.GetHashCode();
						break;
					}
				case OperationType.Remove:
					{
						var rx = (Remove)obj;

						a = ((Int32)OperationType.Remove) << 28;
						b = rx.Item == null ? rx.Target.GetHashCode() : rx.GetHashCode();
						break;
					}
				case OperationType.Move:
					{
						var mx = (Move)obj;

						a = ((Int32)OperationType.Move) << 28;
						b = mx.Target.GetHashCode();
						break;
					}
				case OperationType.Resize:
					{
						var mx = (Resize)obj;

						a = ((Int32)OperationType.Resize) << 28;
						b = mx.Target.GetHashCode();
						break;
					}
				default:
					// Tag 6 marks types the comparer does not know. They only match themselves
					// through the instance hash, and Equals returns false for them anyway.
					a = 6 << 28;
					b = obj.GetHashCode();
					break;
			}

			// Apply mask to leave uniqueness on first 4 bits of the hash.
			return a | (b & 0xFFFFFFF);
		}
		#endregion
	}
}
