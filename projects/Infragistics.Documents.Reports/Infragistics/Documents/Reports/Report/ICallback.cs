using Infragistics.Documents.Reports.Report.Text;

namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Called back while a report is loaded and laid out: fills injectors and containers and gives
	/// the values of merge codes.
	/// </summary>
	public interface ICallback
	{
		void OnInjector(string name, IText text, Style style, Hyperlink hyperlink);
		void OnContainer(IContainer container);
		string OnMergeCode(string name);
	}
}
