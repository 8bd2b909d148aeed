namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Supplies the images a report XML names with a "Loader:" source.
	/// </summary>
	public interface IImageLoader
	{
		Graphics.Image Load(string name);
	}
}
