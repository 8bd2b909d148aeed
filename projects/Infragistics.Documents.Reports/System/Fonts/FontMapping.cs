using Infragistics.Documents.Reports.Graphics;

namespace System.Fonts
{
	/// <summary>
	/// One styled face of a catalog family: its style, the resource file holding its metrics and
	/// the family name it is measured with.
	/// </summary>
	internal class FontMapping
	{
		public FontMapping(FontStyle style, string fileName, string mappingName)
		{
			this.Style = style;
			this.FileName = fileName;
			this.MappingName = mappingName;
		}

		public FontStyle Style { get; private set; }

		public string FileName { get; private set; }

		public string MappingName { get; private set; }
	}
}
