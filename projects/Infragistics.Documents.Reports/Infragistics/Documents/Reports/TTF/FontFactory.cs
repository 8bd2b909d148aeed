namespace Infragistics.Documents.Reports.TTF
{
	/// <summary>
	/// Makes fonts. This is referenced directly by common code.
	///</summary>
	internal static class FontFactory
	{
		/// <summary>
		/// Creates and returns a Font.
		///</summary>
		/// <param name="font"></param>
		/// <returns></returns>
		public static Font CreateFont(Graphics.Font font)
		{
			// All font creation for shared code goes through FontSilverlight.Create.
			return FontSilverlight.Create(font);
		}
	}
}
