/*
 * Compares change operations so that lookups treat two operations as the same entry when they
 * touch the same thing: the same property and target for Set, the same element id for Add, and the
 * same target for Move, Resize and item-less Remove. GetHashCode puts a distinct tag for each
 * operation kind in the high bits and takes the low bits from the fields that Equals compares, so
 * operations of different kinds never share a hash.
 */
using System;
using System.Collections.Generic;



namespace Infragistics.Prototypes.Model.Views.Operations
{
    /// <summary>
    /// Defines a class used to compare 2 operations and whether they are equal.
    /// </summary>
    public class OperationSearchComparer : IEqualityComparer<ChangeOperation>
    {
        #region OperationSearchComparer

        /// <summary>
        /// Determines whether 2 operations are equal.
        /// </summary>
        /// <param name="x">The first operation to compare.</param>
        /// <param name="y">The second operation to compare.</param>
        /// <returns>True if the objects are equal, False if not.</returns>
        public Boolean Equals(ChangeOperation x, ChangeOperation y)
        {
            // Check whether any of the compared objects is null.
            if (x == null || y == null || x.GetType() != y.GetType())
            {
                // Null or differing runtime types are never equal, so the casts of y below only
                // run when y is the same class as x.
                return false;
            }

            switch (x.OperationType)
            {
                case OperationType.Set:
                    Set set1 = (Set)x;
                    Set set2 = (Set)y;
                    // The property is compared by reference and the target strings by value.
                    return ReferenceEquals(set1.Property, set2.Property) && set1.Target == set2.Target;

                case OperationType.Add:
                    Add add1 = (Add)x;
                    Add add2 = (Add)y;
                    var element1 = add1.Item as ViewElement;
                    var element2 = add2.Item as ViewElement;
                    // Adds match only when both items are view elements with equal ids; an Add of
                    // any other item matches nothing, not even itself.
                    return element1 != null && element2 != null && element1.Id == element2.Id;

                case OperationType.Remove:
                    Remove remove1 = (Remove)x;
                    Remove remove2 = (Remove)y;
                    // Only removals that carry no Item can match, and then by target alone.
                    return remove1.Item == null && remove2.Item == null && remove1.Target == remove2.Target;

                case OperationType.Move:
                    Move move1 = (Move)x;
                    Move move2 = (Move)y;
                    // Moves match on target alone, so moves to different positions or parents
                    // count as the same entry.
                    return move1.Target == move2.Target;

                case OperationType.Resize:
                    Resize resize1 = (Resize)x;
                    Resize resize2 = (Resize)y;
                    return resize2.Target == resize1.Target;
            }

            return false;
        }

        /// <summary>
        /// Generates a has code for the current object.
        /// </summary>
        /// <param name="obj">The object to geneerate the has code for.</param>
        /// <returns>The hash code of the object.</returns>
        public Int32 GetHashCode(ChangeOperation obj)
        {
            if (obj == null)
            {
                return 0;
            }

            int mask;
            int hashCode;

            switch (obj.OperationType)
            {
                case OperationType.Set:
                    Set set = (Set)obj;
                    // OR-ing is enough here, because the hash only has to agree for operations
                    // that Equals calls equal.
                    hashCode = set.Property.GetHashCode() | set.Target.GetHashCode();
                    mask = 0x10000000;
                    break;

                case OperationType.Add:
                    Add add = (Add)obj;
                    var element = add.Item as ViewElement;
                    // Falling back to the operation's own hash is consistent, since Equals never
                    // matches an Add whose item is not an element.
                    hashCode = element != null ? element.Id.GetHashCode() : add.GetHashCode();
                    mask = 0x20000000;
                    break;

                case OperationType.Remove:
                    Remove remove = (Remove)obj;
                    hashCode = remove.Item == null ? remove.Target.GetHashCode() : remove.GetHashCode();
                    mask = 0x30000000;
                    break;

                case OperationType.Move:
                    Move move = (Move)obj;
                    hashCode = move.Target.GetHashCode();
                    mask = 0x40000000;
                    break;

                case OperationType.Resize:
                    Resize resize = (Resize)obj;
                    hashCode = resize.Target.GetHashCode();
                    mask = 0x50000000;
                    break;

                default:
                    hashCode = obj.GetHashCode();
                    mask = 0x60000000;
                    break;
            }

            // Subtraction binds tighter than &, so the low 28 bits are kept; a Move whose target
            // hashes to 0x7ABCDEF1 gives 0x0ABCDEF1 | 0x40000000 = 0x4ABCDEF1.
            return mask | (hashCode & 0x10000000 -1);
        }

        #endregion //OperationSearchComparer
    }
}
