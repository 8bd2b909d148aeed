using System;
using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Primitives
{
	/// <summary>
	/// Object representing dimensions that can have an empty value as well.
	/// </summary>
	public struct OptionalDimensions
	{
		#region Fields

		/// <summary>
		/// Meaningful only while HasValue is true. default(OptionalDimensions) is empty and so
		/// equals Empty.
		/// </summary>
		private Dimensions _value;
		#endregion

		#region Methods

		#region Static operators

		/// <summary>
		/// Returns an empty <see cref="OptionalDimensions"/> instance.
		/// </summary>
		public static OptionalDimensions Empty { get { return new OptionalDimensions { HasValue = false }; } }

		/// <summary>
		/// Tests if two <see cref="Dimensions"/> values are equal.
		/// </summary>
		/// <param name="pos1">First <see cref="Dimensions"/> value to compare.</param>
		/// <param name="pos2">Second <see cref="Dimensions"/> value to compare.</param>
		/// <returns>True if the positions are equal; otherwise false.</returns>
		public static bool operator ==(OptionalDimensions pos1, OptionalDimensions pos2)
		{
			// Two empty instances are equal whatever _value holds. An empty instance and a filled
			// one are never equal.
			if (pos1.HasValue || pos2.HasValue)
			{
				return pos1.HasValue && pos2.HasValue &&
					pos1.Value.Width == pos2.Value.Width &&
					pos1.Value.Height == pos2.Value.Height;
			}
			return true;
		}

		/// <summary>
		/// Tests if two <see cref="Dimensions"/> values are different.
		/// </summary>
		/// <param name="pos1">First <see cref="Dimensions"/> value to compare.</param>
		/// <param name="pos2">Second <see cref="Dimensions"/> value to compare.</param>
		/// <returns>True if the positions are different; otherwise false.</returns>
		public static bool operator !=(OptionalDimensions pos1, OptionalDimensions pos2)
		{
			return !(pos1 == pos2);
		}

		/// <summary>
		/// Converts a <see cref="Dimensions"/> instance to an <see cref="OptionalDimensions"/> having a value.
		/// </summary>
		/// <param name="position">Optional position with value to convert from.</param>
		/// <returns>An optional instance having a value (<see cref="HasValue"/> is true).</returns>
		public static implicit operator OptionalDimensions(Dimensions position)
		{
			// Assigning through the Value setter makes the result non-empty, even for
			// Dimensions.Zero.
			return new OptionalDimensions { Value = position };
		}
		#endregion
		#endregion

		#region Properties

		/// <summary>
		/// Gets the value or sets the actual dimensions value and sets <see cref="HasValue"/>
		/// to true.
		/// </summary>
		/// <exception cref="InvalidOperationException">
		/// Property accessed when <see cref="HasValue"/> is false.
		/// </exception>
		public Dimensions Value
		{
			get
			{
				// Guards reads of an empty instance. Setting HasValue to true without assigning
				// Value exposes whatever _value holds, which is 0,0 on a new instance.
				if (!HasValue)
					throw new InvalidOperationException(EX.OptionalAccessException);
				return _value;
			}
			set
			{
				// Assigning the value is the only step needed to fill the instance, because
				// HasValue follows it.
				_value = value;
				HasValue = true;
			}
		}

		/// <summary>
		/// Gets or sets if this instance has a value at all; if it doesn't
		/// accessing the <see cref="Value"/> property results in an exception.
		/// </summary>
		public bool HasValue { get; set; }
		#endregion

		#region Overrides

		/// <summary>
		/// Tests if this <see cref="OptionalDimensions"/> instance is the same as another object instance.
		/// </summary>
		/// <param name="obj">The object to compare.</param>
		/// <returns>
		/// True if no value is found in this instance and obj is <see cref="OptionalDimensions.Empty"/>.
		/// Otherwise returns true if an <see cref="OptionalDimensions"/> instance with equal values
		/// is found; otherwise returns false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// A boxed Dimensions does not match, even though it converts implicitly.
			return obj is OptionalDimensions && this == (OptionalDimensions)obj;
		}

		/// <summary>
		/// Returns a hash value for this instance.
		/// </summary>
		/// <returns>A hash value for this instance.</returns>
		public override int GetHashCode()
		{
			// An empty instance gives 0, and so does the value 0,0. The OR merges bits, so 1,2 and
			// 1,0 both hash to 31; equality still decides.
			if (HasValue)
				return Value.Width * 31 | Value.Height;
			return 0;
		}
		#endregion
	}
}
