/*
 * Declares one cell of a grid row. Its content is built through Add methods that mirror those of
 * chains, groups and conditions, while ColSpan and RowSpan are set as integers. InitializeParent
 * and Parent tie the cell to an IGridRow rather than to an untyped object.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Grid
{
	public interface IGridCell
	{
		float ActiveWidth { get; set; }
		ContentAlignment Alignment { get; set; }
		Background Background { get; set; }
		Borders Borders { get; set; }
		Borders BordersResolved { get; }
		int ColSpan { get; set; }
		Height Height { get; set; }
		Paddings Paddings { get; set; }
		IGridRow Parent { get; }
		int RowSpan { get; set; }
		Band.IBand AddBand();
		ICanvas AddCanvas();
		IChain AddChain();
		/// <summary>
		/// The container argument is an existing object, not a name, so it has to be created before
		/// the condition that targets it; the XML reader finds it by name among containers it has
		/// already loaded.
		/// </summary>
		ICondition AddCondition(IContainer container, bool fit);
		IContainer AddContainer(string name);
		void AddDummy();
		Flow.IFlow AddFlow();
		IGap AddGap();
		IGrid AddGrid();
		IGroup AddGroup();
		Index.IIndex AddIndex();
		List.IList AddList();
		void AddPageBreak();
		IQuickImage AddQuickImage(Graphics.Image image);
		QuickList.IQuickList AddQuickList();
		QuickTable.IQuickTable AddQuickTable();
		QuickText.IQuickText AddQuickText(string text);
		IImage AddImage(Graphics.Image image);
		IMetafile AddMetafile(Graphics.Metafile metafile);
		IRotator AddRotator();
		IRule AddRule();
		ISite AddSite();
		IStretcher AddStretcher();
		Table.ITable AddTable();
		Text.IText AddText();
		TOC.ITOC AddTOC();
		Tree.ITree AddTree();
		void InitializeParent(IGridRow parent);
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
