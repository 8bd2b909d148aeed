/*
 * Declares a tree whose content starts at the read-only Root node; further nodes come from
 * INode.AddNode. It has the usual box properties. Pattern has no setter, so a TreePattern arrives
 * only through ApplyPattern.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Tree
{
	public interface ITree
	{
		bool KeepSolid { get; set; }
		object Parent { get; }
		TreePattern Pattern { get; }
		INode Root { get; }
		void ApplyPattern(TreePattern pattern);
		void InitializeParent(object parent);
		Background Background { get; set; }
		Borders Borders { get; set; }
		Height Height { get; set; }
		Paddings Paddings { get; set; }
		Width Width { get; set; }
		Margins Margins { get; set; }
		Margins MarginsResolved { get; }
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
