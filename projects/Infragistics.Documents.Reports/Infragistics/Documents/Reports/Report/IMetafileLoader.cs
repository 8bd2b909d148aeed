namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Supplies the metafiles a report XML names with a "Loader:" source.
	/// </summary>
	public interface IMetafileLoader
	{
		Graphics.Metafile Load(string name);
	}
}
