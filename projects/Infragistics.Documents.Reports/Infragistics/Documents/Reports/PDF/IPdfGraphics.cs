using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.PDF
{
	/// <summary>
	/// The graphics of a PDF page: report graphics whose drawing is flushed into the page content.
	/// </summary>
	public interface IPdfGraphics : IGraphics
	{
		void Flush();
	}
}
