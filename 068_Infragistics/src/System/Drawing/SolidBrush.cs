using System.Drawing;

namespace System.Drawing
{
	/// <summary>
	/// An brush used to fill a shape. Not used in Silverlight.
	///</summary>
	public class SolidBrush : Brush
	{
		#region Color

		/// <summary>
		/// The constructor discards its argument, so Color stays default until assigned.
		/// </summary>
		private Color _color;

		/// <summary>
		/// Gets and sets the color of the Brush. Not used in Silverlight.
		///</summary>
        internal Color Color { get { return this._color; } set { this._color = value; } } 

		#endregion // Color

		/// <summary>
		/// .ctor. Does nothing in Silverlight.
		///</summary>
		/// <param name="b"></param>
        internal SolidBrush(Color b)
		{
		}
	}
}
