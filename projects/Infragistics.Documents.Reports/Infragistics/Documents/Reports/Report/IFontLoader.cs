namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Supplies the fonts a report XML names with a "Loader:" source.
	/// </summary>
	public interface IFontLoader
	{
		Graphics.Font Load(string name);
	}
}
