namespace Infragistics.Documents.Reports.PDF
{
	internal static class FontFactory
	{
		/// <summary>
		/// Makes the PDF font for a report font from its TrueType program: the font's own data when
		/// it has some, else the program found for its name and style.
		/// </summary>
		public static Font CreateFont(int index, Graphics.Font font)
		{
			return new Font(index, TTF.FontFactory.CreateFont(font));
		}
	}
}
