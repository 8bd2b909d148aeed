namespace Infragistics.Documents.Reports.Graphics
{
	/// <summary>
	/// Maps the fonts a metafile names to the report's fonts when the metafile is played back.
	/// </summary>
	public interface IFontMapper
	{
	}
}
