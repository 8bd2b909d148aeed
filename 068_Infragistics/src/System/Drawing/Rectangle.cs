namespace System.Drawing
{
	/// <summary>
	/// Represents a rectangle drawn using ints.
	///</summary>
	public class Rectangle
	{
		#region X

		/// <summary>
		/// Unlike RectangleF, this constructor does store its arguments, so new Rectangle(1, 2, 30,
		/// 40) reads back X = 1, Y = 2, Width = 30, Height = 40.
		/// </summary>
		private int _x;

		/// <summary>
		/// Gets and sets the x of the upper left corner of the rectangle.
		///</summary>
        internal int X { get { return this._x; } set { this._x = value; } } 

		#endregion // X

		#region Y

		private int _y;

		/// <summary>
		/// Gets and sets the y of the upper left corner of the rectangle.
		///</summary>
        internal int Y { get { return this._y; } set { this._y = value; } } 

		#endregion // Y

		#region Width

		private int _width;

		/// <summary>
		/// Gets and sets the width of the rectangle in pixels.
		///</summary>
        internal int Width { get { return this._width; } set { this._width = value; } } 

		#endregion // Width

		#region Height

		private int _height;

		/// <summary>
		/// Gets and sets the height of the rectangle in pixels.
		///</summary>
        internal int Height { get { return this._height; } set { this._height = value; } } 

		#endregion // Height

		/// <summary>
		/// .ctor.
		///</summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
        internal Rectangle(int x, int y, int width, int height)
		{
			// Values are stored as given; negative width or height is not rejected or normalised.
			this.X = x;
			this.Y = y;
			this.Width = width;
			this.Height = height;
		}
	}
}
