namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// Stream encodings: Default, Escape or Hex.
	/// </summary>
	public enum StreamFormat
	{
		Default,
		Escape,
		Hex,
	}
}
