using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Primitives
{
	/// <summary>
	/// Position of a generic shape.
	/// </summary>
	public struct Position
	{
		#region Fields

		/// <summary>
		/// Equal to default(Position), since both fields are 0.
		/// </summary>
		private static readonly Position _Zero = new Position(0, 0);
		private readonly int _x;
		private readonly int _y;
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="Position"/> instance.
		/// </summary>
		/// <param name="x">X value.</param>
		/// <param name="y">Y value.</param>
		public Position(int x, int y)
		{
			_x = x;
			_y = y;
		}
		#endregion

		#region Methods

		#region Static operators

		/// <summary>
		/// Tests if two <see cref="Position"/> values are equal.
		/// </summary>
		/// <param name="pos1">First <see cref="Position"/> value to compare.</param>
		/// <param name="pos2">Second <see cref="Position"/> value to compare.</param>
		/// <returns>True if the positions are equal; otherwise false.</returns>
		public static bool operator ==(Position pos1, Position pos2)
		{
			return pos1._x == pos2._x && pos1._y == pos2._y;
		}

		/// <summary>
		/// Tests if two <see cref="Position"/> values are different.
		/// </summary>
		/// <param name="pos1">First <see cref="Position"/> value to compare.</param>
		/// <param name="pos2">Second <see cref="Position"/> value to compare.</param>
		/// <returns>True if the positions are different; otherwise false.</returns>
		public static bool operator !=(Position pos1, Position pos2)
		{
			return !(pos1 == pos2);
		}
		#endregion
		#endregion

		#region Properties

		/// <summary>
		/// Gets a predefined instance.
		/// </summary>
		public static Position Zero { get { return _Zero; } }

		/// <summary>
		/// Gets X value.
		/// </summary>
		public int X { get { return _x; } }

		/// <summary>
		/// Gets Y value.
		/// </summary>
		public int Y { get { return _y; } }
		#endregion

		#region Overrides

		/// <summary>
		/// Returns a string for this instance.
		/// </summary>
		/// <returns>
		/// Returns a string for this instance.
		/// </returns>
		public override string ToString()
		{
			// Formats through PositionDataType as "x,y", writing int.MaxValue as "*" and
			// int.MinValue as "-*".
			return PositionDataType.Instance.ConvertToString(this);
		}

		/// <summary>
		/// Tests if this <see cref="Position"/> instance is the same as another object instance.
		/// </summary>
		/// <param name="obj">The object to compare.</param>
		/// <returns>
		/// True if a position instance with the same number values is found; otherwise false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Only a boxed Position matches. A Dimensions with the same numbers does not.
			return obj is Position && this == (Position)obj;
		}

		/// <summary>
		/// Returns a hash value for this instance.
		/// </summary>
		/// <returns>A hash value for this instance.</returns>
		public override int GetHashCode()
		{
			// Equal positions always hash alike, but distinct ones can collide: (1,0) and (0,256)
			// both give 256.
			return (_x << 8) + _y;
		}
		#endregion
	}
}
