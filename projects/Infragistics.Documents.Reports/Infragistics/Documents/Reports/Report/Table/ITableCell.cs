/*
 * Declares a table cell. Through its Add methods it can hold the same content kinds as a segment,
 * and it has its own box properties. Parent is typed ITableRow and InitializeParent takes an
 * ITableRow, so a cell belongs to a row rather than to any object. Margins uses HorizontalMargins,
 * not the Margins type used by tables and segments.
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
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.TOC;
using Infragistics.Documents.Reports.Report.Tree;

namespace Infragistics.Documents.Reports.Report.Table
{
	public interface ITableCell
	{
		/// <summary>
		/// ActiveWidth is a plain float that can be set, kept apart from the Width setting.
		/// </summary>
		float ActiveWidth { get; set; }
		ContentAlignment Alignment { get; set; }
		Background Background { get; set; }
		Borders Borders { get; set; }
		Height Height { get; set; }
		Paddings Paddings { get; set; }
		ITableRow Parent { get; }
		HorizontalMargins Margins { get; set; }
		Width Width { get; set; }
		IBand AddBand();
		ICanvas AddCanvas();
		IChain AddChain();
		ICondition AddCondition(IContainer container, bool fit);
		IContainer AddContainer(string name);
		/// <summary>
		/// AddDummy and AddPageBreak return void, so there is nothing to configure after calling
		/// them.
		/// </summary>
		void AddDummy();
		IFlow AddFlow();
		IGap AddGap();
		IGrid AddGrid();
		IGroup AddGroup();
		IImage AddImage(Graphics.Image image);
		IIndex AddIndex();
		IList AddList();
		IMetafile AddMetafile(Graphics.Metafile metafile);
		void AddPageBreak();
		IQuickImage AddQuickImage(Graphics.Image image);
		IQuickList AddQuickList();
		IQuickTable AddQuickTable();
		IQuickText AddQuickText(string text);
		IRotator AddRotator();
		IRule AddRule();
		ISite AddSite();
		IStretcher AddStretcher();
		/// <summary>
		/// AddTable returns an ITable, so a table can nest inside a cell of another table.
		/// </summary>
		ITable AddTable();
		IText AddText();
		ITOC AddTOC();
		ITree AddTree();
		void InitializeParent(ITableRow parent);
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
