/*
 * Declares a quick list that holds plain text items sharing one font and brush, with an optional
 * Numbered flag. Items are added as strings, and the parent is typed as object and set through
 * InitializeParent.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.QuickList
{
	public interface IQuickList
	{
		Brush Brush { get; set; }
		Font Font { get; set; }
		float Interval { get; set; }
		bool KeepSolid { get; set; }
		bool Numbered { get; set; }
		object Parent { get; }
		IQuickListItem AddItem(string text);
		void InitializeParent(object parent);
		Margins Margins { get; set; }
		Margins MarginsResolved { get; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
