using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.XPS
{
	/// <summary>
	/// The graphics of an XPS page: report graphics whose drawing is flushed into the fixed page.
	/// </summary>
	public interface IXpsGraphics : IGraphics
	{
		void Flush();
	}
}
