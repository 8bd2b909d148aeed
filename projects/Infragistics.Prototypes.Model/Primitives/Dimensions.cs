using Infragistics.Models.Data;

namespace Infragistics.Prototypes.Model.Primitives
{
	/// <summary>
	/// Dimensions of a generic shape.
	/// </summary>
	public struct Dimensions
	{
		#region Fields

		/// <summary>
		/// Equal to default(Dimensions), since both fields are 0.
		/// </summary>
		private static readonly Dimensions _Zero = new Dimensions(0, 0);
		private readonly int _width;
		private readonly int _height;
		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new <see cref="Dimensions"/> instance.
		/// </summary>
		/// <param name="width">Width value.</param>
		/// <param name="height">Height value.</param>
		public Dimensions(int width, int height)
		{
			_width = width;
			_height = height;
		}
		#endregion

		#region Methods

		#region Static operators

		/// <summary>
		/// Tests if two <see cref="Dimensions"/> values are equal.
		/// </summary>
		/// <param name="dimensions1">First <see cref="Dimensions"/> value to compare.</param>
		/// <param name="dimensions2">Second <see cref="Dimensions"/> value to compare.</param>
		/// <returns>True if the dimensions are equal; otherwise false.</returns>
		public static bool operator ==(Dimensions dimensions1, Dimensions dimensions2)
		{
			return dimensions1._width == dimensions2._width &&
				dimensions1._height == dimensions2._height;
		}

		/// <summary>
		/// Tests if two <see cref="Dimensions"/> values are different.
		/// </summary>
		/// <param name="dimensions1">First <see cref="Dimensions"/> value to compare.</param>
		/// <param name="dimensions2">Second <see cref="Dimensions"/> value to compare.</param>
		/// <returns>True if the dimensions are different; otherwise false.</returns>
		public static bool operator !=(Dimensions dimensions1, Dimensions dimensions2)
		{
			return !(dimensions1 == dimensions2);
		}
		#endregion
		#endregion

		#region Properties

		/// <summary>
		/// Gets a predefined instance.
		/// </summary>
		public static Dimensions Zero { get { return _Zero; } }

		/// <summary>
		/// Gets width value.
		/// </summary>
		public int Width { get { return _width; } }

		/// <summary>
		/// Gets height value.
		/// </summary>
		public int Height { get { return _height; } }
		#endregion

		/// <summary>
		/// Returns the width divided by the height, or 0 when the height is 0.
		/// </summary>
		public double GetAspectRatio()
		{
			return _height == 0 ? 0 : (double)_width / _height;
		}

		/// <summary>
		/// Returns the scale that fits these dimensions into a square of the given side, keeping the aspect ratio.
		/// </summary>
		public double GetRatioToFit(double maxSize)
		{
			return GetRatioToFit(maxSize, maxSize);
		}

		/// <summary>
		/// Returns the scale that fits these dimensions into the given width and height, keeping the aspect ratio;
		/// 1 when either side is 0.
		/// </summary>
		public double GetRatioToFit(double maxWidth, double maxHeight)
		{
			if (_width <= 0 || _height <= 0)
				return 1;
			return System.Math.Min(maxWidth / _width, maxHeight / _height);
		}

		#region Overrides

		/// <summary>
		/// Returns a string for this instance.
		/// </summary>
		/// <returns>
		/// Returns a string for this instance.
		/// </returns>
		public override string ToString()
		{
			// Formats through DimensionsDataType, giving text such as "100,40", with int.MaxValue
			// written as "*".
			return DimensionsDataType.Instance.ConvertToString(this);
		}

		/// <summary>
		/// Tests if this <see cref="Dimensions"/> instance is the same as another object instance.
		/// </summary>
		/// <param name="obj">The object to compare.</param>
		/// <returns>
		/// True if a dimensions instance with the same number values is found; otherwise false.
		/// </returns>
		public override bool Equals(object obj)
		{
			// Only a boxed Dimensions can match. An OptionalDimensions holding the same numbers
			// compares unequal.
			return obj is Dimensions && this == (Dimensions)obj;
		}

		/// <summary>
		/// Returns a hash value for this instance.
		/// </summary>
		/// <returns>A hash value for this instance.</returns>
		public override int GetHashCode()
		{
			// Equal values always give equal hashes, but distinct values can collide: (1,0) and
			// (0,256) both give 256.
			return (_width << 8) + _height;
		}
		#endregion
	}
}
