namespace System.Drawing.Printing
{
	/// <summary>
	/// This class is never instanced inside the product but required for a silverlight only interface.
	///</summary>
	internal class Margins
	{
		/// <summary>
		/// Gets and sets the bottom margin.
		///</summary>
		public int Bottom { get; set; }

		/// <summary>
		/// Gets and sets the left margin.
		///</summary>
		public int Left { get; set; }

		/// <summary>
		/// Gets and sets the right margin.
		///</summary>
		public int Right { get; set; }

		/// <summary>
		/// Gets and sets the top margin.
		///</summary>
		public int Top { get; set; }
	}
}
