/*
 * Declares a segment, a container for report content. Each Add method returns the new child typed
 * for further setup, except AddDummy and AddPageBreak, which return nothing to configure. The box
 * properties Background, Borders, Paddings, Margins, Width and Height apply to the segment itself.
 * AddSegment returns another ISegment, so segments can nest to any depth.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.QuickList;
using Infragistics.Documents.Reports.Report.QuickTable;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.TOC;
using Infragistics.Documents.Reports.Report.Tree;

namespace Infragistics.Documents.Reports.Report.Segment
{
	public interface ISegment
	{
		ContentAlignment Alignment { get; set; }
		object Parent { get; }
		bool Stretch { get; set; }
		IBand AddBand();
		ICanvas AddCanvas();
		IChain AddChain();
		/// <summary>
		/// AddCondition takes an IContainer that already exists, plus a fit flag, rather than
		/// creating a container.
		/// </summary>
		ICondition AddCondition(IContainer container, bool fit);
		IContainer AddContainer(string name);
		void AddDummy();
		IFlow AddFlow();
		/// <summary>
		/// Footer and header come back as their own interfaces, which add Repeat, KeepSolid and
		/// Layout.
		/// </summary>
		ISegmentFooter AddFooter();
		IGap AddGap();
		IGrid AddGrid();
		IGroup AddGroup();
		ISegmentHeader AddHeader();
		IImage AddImage(Graphics.Image image);
		IIndex AddIndex();
		IList AddList();
		IMetafile AddMetafile(Graphics.Metafile metafile);
		void AddPageBreak();
		IQuickList AddQuickList();
		IQuickImage AddQuickImage(Graphics.Image image);
		IQuickTable AddQuickTable();
		IQuickText AddQuickText(string text);
		IRotator AddRotator();
		IRule AddRule();
		ISegment AddSegment();
		ISite AddSite();
		IStretcher AddStretcher();
		ITable AddTable();
		IText AddText();
		ITOC AddTOC();
		ITree AddTree();
		/// <summary>
		/// Parent and InitializeParent use object, so any owner type is accepted and callers must
		/// cast Parent themselves.
		/// </summary>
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
