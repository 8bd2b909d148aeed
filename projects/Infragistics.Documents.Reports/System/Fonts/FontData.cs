using System.Collections.Generic;

namespace System.Fonts
{
	/// <summary>
	/// The catalog of font families whose faces ship with the library as serialized metrics
	/// resources, by family name. This build ships none, so fonts are found by name alone.
	/// </summary>
	internal static class FontData
	{
		public static readonly List<FontFamily> FontFamilies = new List<FontFamily>();
	}
}
