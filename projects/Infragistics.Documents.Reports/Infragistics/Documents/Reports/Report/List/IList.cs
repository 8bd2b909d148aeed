/*
 * Declares a list element that adds items one by one and carries its own bullets, numbering start,
 * spacing, box styling and sizing. Its parent is typed as object and is set through
 * InitializeParent, so a list can sit under different kinds of owner.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.List
{
	public interface IList
	{
		Bullets Bullets { get; set; }
		int StartNumber { get; set; }
		float Interval { get; set; }
		IListItem AddItem();
		bool KeepSolid { get; set; }
		/// <summary>
		/// Pattern is read-only here; the interface changes it only through ApplyPattern.
		/// </summary>
		ListPattern Pattern { get; }
		void ApplyPattern(ListPattern pattern);
		object Parent { get; }
		void InitializeParent(object parent);
		Background Background { get; set; }
		Borders Borders { get; set; }
		Height Height { get; set; }
		Paddings Paddings { get; set; }
		Width Width { get; set; }
		Margins Margins { get; set; }
		/// <summary>
		/// Paired with the settable Margins as a separate get-only value.
		/// </summary>
		Margins MarginsResolved { get; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
