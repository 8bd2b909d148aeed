/*
 * Pairs a Position with a HasValue flag, giving a value that may be absent. Assigning Value also
 * sets HasValue, and reading Value while HasValue is false throws. default(OptionalPosition) and
 * Empty are both empty.
 */
using System;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    public struct OptionalPosition
    {
        private Position _value;


        public static OptionalPosition Empty
        {
            get { return new OptionalPosition { HasValue = false }; }
        }


        public Position Value
        {
            get
            {
                if (HasValue == false)
                    throw new InvalidOperationException(SR.PositionAccessException);
                return _value;
            }
            set
            {
                _value = value;
                HasValue = true;
            }
        }

        public bool HasValue { get; set; }


        /// <summary>
        /// Two empty values are equal, an empty and a set value are not, and two set values compare
        /// X and Y only. A stale _value left after HasValue is cleared is ignored.
        /// </summary>
        public static bool operator ==(OptionalPosition pos1, OptionalPosition pos2)
        {
            if (pos1.HasValue || pos2.HasValue)
            {
                if (pos1.HasValue && pos2.HasValue)
                {
                    return pos1.Value.X == pos2.Value.X && pos1.Value.Y == pos2.Value.Y;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
        public static bool operator !=(OptionalPosition pos1, OptionalPosition pos2)
        {
            return !(pos1 == pos2);
        }
        /// <summary>
        /// Lets a plain Position be used where an OptionalPosition is expected, producing a set
        /// value.
        /// </summary>
        public static implicit operator OptionalPosition(Position position)
        {
            return new OptionalPosition { Value = position };
        }

        public override bool Equals(object obj)
        {
            return obj is OptionalPosition && this == (OptionalPosition)obj;
        }
        /// <summary>
        /// Empty gives 0; equal positions give equal hashes. Example: X=1, Y=2 gives 31 | 2 = 31.
        /// </summary>
        public override int GetHashCode()
        {
            if (HasValue == false) return 0;
            return Value.X*31 | Value.Y;
        }
    }
}
