namespace System.Drawing.Printing
{
	/// <summary>
	/// This class is never instanced inside the product but required for a silverlight only interface.
	///</summary>
	internal class PaperSize
	{
		#region Kind

		/// <summary>
		/// Values are stored as given, with no check that Width and Height match Kind.
		/// </summary>
		private PaperKind _kind;

		/// <summary>
		/// Gets and sets the kind.
		///</summary>
		public PaperKind Kind { get { return this._kind; } set { this._kind = value; } } 

		#endregion // Kind

		#region Width

		private int _width;

		/// <summary>
		/// Gets and sets the width.
		///</summary>
		public int Width { get { return this._width; } set { this._width = value; } } 

		#endregion // Width

		#region Height

		private int _height;

		/// <summary>
		/// Gets and sets the height.
		///</summary>
		public int Height { get { return this._height; } set { this._height = value; } }
		#endregion // Height
	}
}
