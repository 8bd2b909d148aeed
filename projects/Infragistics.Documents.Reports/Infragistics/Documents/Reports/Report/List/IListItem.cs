/*
 * Declares a list item, which is itself a container. It offers one adder for every kind of flowing
 * element, so lists, tables, text and further lists can nest inside a single item. Most adders
 * return the interface of the new child so it can be configured straight away. AddDummy and
 * AddPageBreak return nothing, since they leave no child to configure. KeepSolid and KeepWithNext
 * are per-item keep flags, and Index holds the item's settable position within its parent list.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.QuickList;
using Infragistics.Documents.Reports.Report.QuickTable;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.TOC;
using Infragistics.Documents.Reports.Report.Tree;

namespace Infragistics.Documents.Reports.Report.List
{
	public interface IListItem
	{
		bool KeepSolid { get; set; }
		bool KeepWithNext { get; set; }
		int Index { get; set; }
		/// <summary>
		/// Typed as IList rather than object, so an item always belongs to a list.
		/// </summary>
		IList Parent { get; }
		IBand AddBand();
		ICanvas AddCanvas();
		IChain AddChain();
		/// <summary>
		/// Unlike the other adders, this one takes an existing container and a fit flag rather than
		/// building its content from scratch.
		/// </summary>
		ICondition AddCondition(IContainer container, bool fit);
		IContainer AddContainer(string name);
		void AddDummy();
		IFlow AddFlow();
		IGap AddGap();
		IGrid AddGrid();
		IGroup AddGroup();
		IImage AddImage(Infragistics.Documents.Reports.Graphics.Image image);
		IIndex AddIndex();
		IList AddList();
		IMetafile AddMetafile(Infragistics.Documents.Reports.Graphics.Metafile metafile);
		IQuickImage AddQuickImage(Infragistics.Documents.Reports.Graphics.Image image);
		IQuickList AddQuickList();
		IQuickTable AddQuickTable();
		IQuickText AddQuickText(string text);
		void AddPageBreak();
		IRotator AddRotator();
		IRule AddRule();
		ISite AddSite();
		IStretcher AddStretcher();
		ITable AddTable();
		IText AddText();
		ITOC AddTOC();
		ITree AddTree();
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
