/*
 * Declares an item of a quick list: read-only text content, a settable index, keep flags, and a
 * back-reference to the owning list.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.QuickList
{
	public interface IQuickListItem
	{
		string Content { get; }
		int Index { get; set; }
		bool KeepSolid { get; set; }
		bool KeepWithNext { get; set; }
		IQuickList Parent { get; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
