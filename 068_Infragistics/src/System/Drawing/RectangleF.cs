namespace System.Drawing
{
	/// <summary>
	/// A rectangle whose parameters are expressed in floats.
	///</summary>
	public class RectangleF
	{
		#region X

		/// <summary>
		/// The constructor discards all four arguments, so every field stays 0 until set through a
		/// property.
		/// </summary>
		private float _x;

		/// <summary>
		/// The x coordinate of the upper left corner.
		///</summary>
        internal float X { get { return this._x; } set { this._x = value; } } 

		#endregion // X

		#region Y

		private float _y;

		/// <summary>
		/// The y coordinate of the upper left corner.
		///</summary>
        internal float Y { get { return this._y; } set { this._y = value; } } 

		#endregion // Y

		#region Width

		private float _width;

		/// <summary>
		/// The width of the rectangle.
		///</summary>
        internal float Width { get { return this._width; } set { this._width = value; } } 

		#endregion // Width

		#region Height

		private float _height;

		/// <summary>
		/// The height of the rectangle.
		///</summary>
        internal float Height { get { return this._height; } set { this._height = value; } } 

		#endregion // Height

		#region Left

		/// <summary>
		/// Left and Top are separate fields, not derived from X and Y; setting X leaves Left
		/// unchanged and the reverse.
		/// </summary>
		private float _left;

		/// <summary>
		/// The coordinate of the left edge of the rectangle.
		///</summary>
        internal float Left { get { return this._left; } set { this._left = value; } } 

		#endregion // Left

		#region Top

		private float _top;

		/// <summary>
		/// The coordinate of the top edge of the rectangle.
		///</summary>
        internal float Top { get { return this._top; } set { this._top = value; } } 

		#endregion // Top

		/// <summary>
		/// .ctor. Doesn't do anything in Silverlight.
		///</summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="width"></param>
		/// <param name="height"></param>
        internal RectangleF(float x, float y, float width, float height)
		{
		}
	}
}
