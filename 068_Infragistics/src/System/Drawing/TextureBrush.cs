using System.Drawing;
using System.Drawing.Drawing2D;

namespace System.Drawing
{
	/// <summary>
	/// Not used in Silverlight
	///</summary>
	public class TextureBrush : Brush
	{
		#region Image

		private Image _image;

		/// <summary>
		/// Gets and sets the image.
		///</summary>
        internal Image Image { get { return this._image; } set { this._image = value; } } 

		#endregion // Image

		#region Transform

		/// <summary>
		/// Gets and sets the transform.
		///</summary>
        internal Matrix Transform { get; set; } 

		#endregion // Transform

		/// <summary>
		/// .ctor. Doesn't do anything in Silverlight.
		///</summary>
		/// <param name="bitmap"></param>
        internal TextureBrush(Image bitmap)
		{
			this.Image = bitmap;
		}
	}
}
