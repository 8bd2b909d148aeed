using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Drawing
{
	/// <summary>
	/// A pen used for drawing. Inherits from GDIObject. Not used in Silverlight.
	///</summary>
	public class Pen
	{
		#region Width

		/// <summary>
		/// Both constructors ignore their arguments, so every field stays at its default (width 0,
		/// default Color) until a property is set.
		/// </summary>
		private float _width;

		/// <summary>
		/// Gets and sets the width of the pen.
		///</summary>
		internal float Width { get { return this._width; } set { this._width = value; } } 

		#endregion // Width

		#region Color

		private Color _color;

		/// <summary>
		/// Gets and sets the color for the pen.
		///</summary>
		internal Color Color { get { return this._color; } set { this._color = value; } } 

		#endregion // Color

		#region DashStyle

		private Drawing2D.DashStyle _dashStyle;

		/// <summary>
		/// Gets and sets the DashStyle of the pen.
		///</summary>
		internal System.Drawing.Drawing2D.DashStyle DashStyle { get { return this._dashStyle; } set { this._dashStyle = value; } } 

		#endregion // DashStyle

		#region StartCap

		private Drawing2D.LineCap _startCap;

		/// <summary>
		/// Gets and sets the StartCap.
		///</summary>
		internal System.Drawing.Drawing2D.LineCap StartCap { get { return this._startCap; } set { this._startCap = value; } } 

		#endregion // StartCap

		#region LineJoin

		private Drawing2D.LineJoin _lineJoin;

		/// <summary>
		/// Gets and sets the LineJoin of the pen.
		///</summary>
		internal System.Drawing.Drawing2D.LineJoin LineJoin { get { return this._lineJoin; } set { this._lineJoin = value; } } 

		#endregion // LineJoin

		#region MiterLimit

		/// <summary>
		/// Stored only; nothing here checks or clamps the value.
		/// </summary>
		private float _miterLimit;

		/// <summary>
		/// Gets and sets the miter limit.
		///</summary>
		internal float MiterLimit { get { return this._miterLimit; } set { this._miterLimit = value; } } 

		#endregion // MiterLimit

		#region EndCap

		private Drawing2D.LineCap _endCap;

		/// <summary>
		/// The end of a line.
		///</summary>
		internal System.Drawing.Drawing2D.LineCap EndCap { get { return this._endCap; } set { this._endCap = value; } } 

		#endregion // EndCap

		/// <summary>
		/// .ctor. Doesn't do anything in Silverlight.
		///</summary>
		/// <param name="color"></param>
		/// <param name="width"></param>
		internal Pen(Color color, float width)
		{
		}

		/// <summary>
		/// .ctor. Doesn't do anything in Silverlight.
		///</summary>
		internal Pen()
		{
		}
	}

	/// <summary>
	/// Not used in Silvelight.
	///</summary>
	internal class Pens
	{
		/// <summary>
		/// .ctor. Doesn't do anything in Silverlight.
		///</summary>
		public Pens()
		{
		}

        /// <summary>
        /// Built with the parameterless constructor plus an object initializer, because the (color,
        /// width) constructor discards its arguments and would leave Color and Width unset.
        /// </summary>
        internal static Pen Green = new Pen() { Color = Color.Green, Width = 1 };
	}
}
