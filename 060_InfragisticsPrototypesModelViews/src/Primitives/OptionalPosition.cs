/*
 * Wraps a Position with a flag that says whether it is set, much like a nullable value. Reading
 * Value on an unset instance throws, and assigning Value sets the flag. Equality treats all unset
 * instances as equal whatever position they hold. An implicit conversion lets a plain Position be
 * used wherever an OptionalPosition is expected.
 */
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Model.Views.Primitives
{
    public struct OptionalPosition
    {
        #region Fields

        private Position _value;

        #endregion

        #region Properties

        public static OptionalPosition Empty
        {
            get
            {
                var result = new OptionalPosition();
                result.HasValue = false;

                return result;
            }
        }

        /// <summary>
        /// Gets the value of the position or throws <see cref="System.InvalidOperationException"/> when <i>HasValue</i> returns <i>false</i>.
        /// </summary>
        public Position Value
        {
            get
            {
                if (!HasValue)
                {
                    throw new System.InvalidOperationException(SR.PositionAccessException);
                }

                return this._value;
            }
            // Assigning Value always marks the struct as set. HasValue can still be cleared
            // afterward, which leaves the old position stored but unreadable.
            set
            {
                this._value = value;
                this.HasValue = true;
            }
        }

        public bool HasValue { get; set; }

        #endregion

        #region Methods

        public static bool operator ==(OptionalPosition pos1, OptionalPosition pos2)
        {
            // equal if both structs do not have values
            if (!pos1.HasValue && !pos2.HasValue)
                return true;

            // unequal if only one struct has a value
            else if (pos1.HasValue && !pos2.HasValue || !pos1.HasValue && pos2.HasValue)
                return false;

            // otherwise, equal when the positions are equal
            else
                return pos1.Value.X == pos2.Value.X && pos1.Value.Y == pos2.Value.Y;
        }

        public static bool operator !=(OptionalPosition pos1, OptionalPosition pos2)
        {
            return !(pos1 == pos2);
        }

        public static implicit operator OptionalPosition(Position position)
        {
            return new OptionalPosition { Value = position };
        }

        public override bool Equals(object obj)
        {
            return obj is OptionalPosition && this == (OptionalPosition)obj;
        }

        public override int GetHashCode()
        {
            // Unset instances hash to 0, which matches their equality. For a set one, * binds
            // before |, so X=1, Y=2 gives 31 | 2 = 31.
            return HasValue ? Value.X * 31 | Value.Y : 0;
        }

        #endregion
    }
}
