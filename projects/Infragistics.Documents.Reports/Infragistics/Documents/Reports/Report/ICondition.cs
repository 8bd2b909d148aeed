/*
 * Declares a conditional block that holds its own children through Add methods, much like a chain.
 * Active can be set, while Fit is read-only; every AddCondition call on a parent supplies a fit
 * flag along with the target container.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report
{
	public interface ICondition
	{
		bool Active { get; set; }
		bool Fit { get; }
		Band.IBand AddBand();
		ICanvas AddCanvas();
		IChain AddChain();
		/// <summary>
		/// Conditions can nest; the reader handles a nested condition element by calling this on
		/// the outer condition and then loading the result recursively.
		/// </summary>
		ICondition AddCondition(IContainer container, bool fit);
		IContainer AddContainer(string name);
		Flow.IFlow AddFlow();
		IGap AddGap();
		Grid.IGrid AddGrid();
		IGroup AddGroup();
		IImage AddImage(Graphics.Image image);
		Index.IIndex AddIndex();
		List.IList AddList();
		IMetafile AddMetafile(Graphics.Metafile metafile);
		IQuickImage AddQuickImage(Graphics.Image image);
		QuickList.IQuickList AddQuickList();
		QuickTable.IQuickTable AddQuickTable();
		QuickText.IQuickText AddQuickText(string text);
		void AddPageBreak();
		IRotator AddRotator();
		IRule AddRule();
		ISite AddSite();
		IStretcher AddStretcher();
		Table.ITable AddTable();
		Text.IText AddText();
		TOC.ITOC AddTOC();
		Tree.ITree AddTree();
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
