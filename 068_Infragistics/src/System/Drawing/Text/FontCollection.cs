using System.Drawing;

namespace System.Drawing.Text
{
	/// <summary>
	/// Simulates PrivateFontCollection in silverlight.
	///</summary>
	internal class FontCollection
	{
		#region Families

		/// <summary>
		/// Null until assigned; AddMemoryFont never fills it.
		/// </summary>
		private FontFamily[] _fontFamilies;

		/// <summary>
		/// Array of FontFamilies used by the FontCollection.
		///</summary>
		public System.Drawing.FontFamily[] Families { get { return this._fontFamilies; } set { this._fontFamilies = value; } } 

		#endregion // Families
	}

	/// <summary>
	/// A font collection whose fonts are added from memory. Does nothing in Silverlight.
	///</summary>
	internal class PrivateFontCollection : FontCollection
	{
		/// <summary>
		/// Adds a font from memory. Does nothing in Silverlight.
		///</summary>
		/// <param name="memory"></param>
		/// <param name="length"></param>
		public void AddMemoryFont(IntPtr memory, int length)
		{
		}
	}
}
