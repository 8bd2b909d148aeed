using System.Collections.Generic;

namespace System.Fonts
{
	/// <summary>
	/// A font family of the catalog and its styled faces.
	/// </summary>
	internal class FontFamily
	{
		public FontFamily(string name)
		{
			this.Name = name;
			this.FontMappings = new List<FontMapping>();
		}

		public string Name { get; private set; }

		public List<FontMapping> FontMappings { get; private set; }
	}
}
