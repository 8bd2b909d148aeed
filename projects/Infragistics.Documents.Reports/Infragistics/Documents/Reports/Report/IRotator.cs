/*
 * Declares a content container with alignment and box properties and a read-only Parent that only
 * InitializeParent receives. Factory methods each add one child and return its interface for
 * further setup. It ends with Measured, Report, Type, Reset and Measure, the members every element
 * interface here repeats.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.List;

namespace Infragistics.Documents.Reports.Report
{
	public interface IRotator
	{
		ContentAlignment Alignment { get; set; }
		bool Backward { get; set; }
		object Parent { get; }
		IBand AddBand();
		ICanvas AddCanvas();
		/// <summary>
		/// AddCondition alone takes an existing IContainer and a fit flag instead of creating fresh
		/// content.
		/// </summary>
		ICondition AddCondition(IContainer container, bool fit);
		IContainer AddContainer(string name);
		IFlow AddFlow();
		IGap AddGap();
		IGrid AddGrid();
		IGroup AddGroup();
		IImage AddImage(Graphics.Image image);
		IList AddList();
		IMetafile AddMetafile(Graphics.Metafile metafile);
		IQuickImage AddQuickImage(Graphics.Image image);
		QuickList.IQuickList AddQuickList();
		QuickTable.IQuickTable AddQuickTable();
		QuickText.IQuickText AddQuickText(string text);
		IRule AddRule();
		ISite AddSite();
		IStretcher AddStretcher();
		Table.ITable AddTable();
		Text.IText AddText();
		Tree.ITree AddTree();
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
