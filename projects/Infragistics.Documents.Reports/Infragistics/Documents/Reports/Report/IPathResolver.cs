namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Turns a source named in a report XML into the path or URI the resource is read from.
	/// </summary>
	public interface IPathResolver
	{
		string Resolve(string source);
	}
}
