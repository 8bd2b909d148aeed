namespace System.Drawing
{
	/// <summary>
	/// Represents x and y coordinates as ints. Not used in Silverlight.
	///</summary>
	internal class Point
	{
		/// <summary>
		/// .ctor. Doesn't do anything in Silverlight.
		///</summary>
		public Point()
		{

		}

		#region X

		/// <summary>
		/// The parameterless constructor sets nothing, so X and Y start at 0.
		/// </summary>
		private int _x;

		/// <summary>
		/// Represents the x coordinate of a ints. Not used in Silverlight.
		///</summary>
		internal int X { get { return this._x; } set { this._x = value; } } 

		#endregion // X

		#region Y

		private int _y;

		/// <summary>
		/// Represents the y coordinate of a point. Not used in Silverlight.
		///</summary>
		internal int Y { get { return this._y; } set { this._y = value; } } 

		#endregion // Y
	}
}
