/*
 * Declares a flow element with columns. It takes the same kinds of child elements as a band,
 * creates columns with AddColumn, and places breaks with AddColumnBreak, AddRowBreak and
 * AddPageBreak. It also holds a FlowPattern that ApplyPattern sets and Pattern reads.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Band;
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

namespace Infragistics.Documents.Reports.Report.Flow
{
	public interface IFlow
	{
		ContentAlignment Alignment { get; set; }
		bool KeepSolid { get; set; }
		object Parent { get; }
		/// <summary>
		/// Pattern has no setter; ApplyPattern is the member that takes a FlowPattern.
		/// </summary>
		FlowPattern Pattern { get; }
		IBand AddBand();
		ICanvas AddCanvas();
		IChain AddChain();
		IFlowColumn AddColumn();
		/// <summary>
		/// Column and row breaks are found here and not in IBand; like AddPageBreak, they return
		/// nothing.
		/// </summary>
		void AddColumnBreak();
		ICondition AddCondition(IContainer container, bool fit);
		IContainer AddContainer(string name);
		void AddDummy();
		/// <summary>
		/// Both IFlow and IBand offer AddFlow and AddBand, so bands and flows can contain each
		/// other to any depth.
		/// </summary>
		IFlow AddFlow();
		IGap AddGap();
		IGrid AddGrid();
		IGroup AddGroup();
		IImage AddImage(Infragistics.Documents.Reports.Graphics.Image image);
		IIndex AddIndex();
		IList AddList();
		IMetafile AddMetafile(Infragistics.Documents.Reports.Graphics.Metafile metafile);
		void AddPageBreak();
		IRotator AddRotator();
		void AddRowBreak();
		IQuickText AddQuickText(string text);
		IQuickImage AddQuickImage(Infragistics.Documents.Reports.Graphics.Image image);
		IQuickList AddQuickList();
		IQuickTable AddQuickTable();
		IRule AddRule();
		ISite AddSite();
		IStretcher AddStretcher();
		ITable AddTable();
		IText AddText();
		ITOC AddTOC();
		ITree AddTree();
		void ApplyPattern(FlowPattern pattern);
		/// <summary>
		/// InitializeParent takes an untyped object, matching the object-typed Parent.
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
