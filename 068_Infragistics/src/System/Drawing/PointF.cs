namespace System.Drawing
{
	/// <summary>
	/// Represents x and y coordinates as floats. Not used in Silverlight.
	///</summary>
	public class PointF
	{
		#region X
		/// <summary>
		/// The constructor discards x and y, so a PointF made with new PointF(3, 4) still reads X =
		/// 0 and Y = 0.
		/// </summary>
		private float _x;

		/// <summary>
		/// Represents the x coordinate of a point as floats. Not used in Silverlight.
		///</summary>
        internal float X { get { return this._x; } set { this._x = value; } } 
		#endregion // X

		#region Y
		private float _y;

		/// <summary>
		/// Represents the y coordinate of a point as floats. Not used in Silverlight.
		///</summary>
        internal float Y { get { return this._y; } set { this._y = value; } } 
		#endregion // Y

		/// <summary>
		/// .ctor. Doesn't do anything in Silverlight.
		///</summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
        internal PointF(float x, float y)
		{
		}
	}
}
