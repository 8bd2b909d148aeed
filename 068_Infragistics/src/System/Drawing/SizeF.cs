namespace System.Drawing
{
	/// <summary>
	/// Represents width and height as floats.
	///</summary>
	public class SizeF
	{
		#region Width

		/// <summary>
		/// Stored as given; no check for negative or NaN values.
		/// </summary>
		private float _width;

		/// <summary>
		/// Gets and sets the width of the SizeF.
		///</summary>
        internal float Width { get { return this._width; } set { this._width = value; } } 

		#endregion // Width

		#region Height

		private float _height;

		/// <summary>
		/// Gets and sets the height of the SizeF.
		///</summary>
        internal float Height { get { return this._height; } set { this._height = value; } } 

		#endregion // Height

		/// <summary>
		/// .ctor.
		///</summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
        internal SizeF(float width, float height)
		{
			this.Width = width;
			this.Height = height;
		}
	}
}
