/*
 * Declares a segment header. It has the same content Add methods and box properties as ISegment,
 * plus Repeat, KeepSolid and Layout flags. It has no Stretch, AddHeader, AddFooter or AddSegment,
 * so a header cannot hold nested segments or a header or footer of its own.
 */
using Infragistics.Documents.Reports.Graphics;
using System;

namespace Infragistics.Documents.Reports.Report.Segment
{
	public interface ISegmentHeader
	{
		bool Repeat { get; set; }
		ContentAlignment Alignment { get; set; }
		bool KeepSolid { get; set; }
		Layout Layout { get; set; }
		/// <summary>
		/// Parent is typed as object and set through InitializeParent, so callers cast it to the
		/// owner they expect.
		/// </summary>
		Object Parent { get; }
		Band.IBand AddBand();
		ICanvas AddCanvas();
		IChain AddChain();
		ICondition AddCondition(IContainer container, bool fit);
		IContainer AddContainer(String name);
		void AddDummy();
		Flow.IFlow AddFlow();
		IGap AddGap();
		Grid.IGrid AddGrid();
		IGroup AddGroup();
		IImage AddImage(Graphics.Image image);
		Index.IIndex AddIndex();
		List.IList AddList();
		IMetafile AddMetafile(Infragistics.Documents.Reports.Graphics.Metafile metafile);
		IQuickImage AddQuickImage(Infragistics.Documents.Reports.Graphics.Image image);
		QuickList.IQuickList AddQuickList();
		QuickTable.IQuickTable AddQuickTable();
		QuickText.IQuickText AddQuickText(String text);
		void AddPageBreak();
		IRotator AddRotator();
		IRule AddRule();
		ISite AddSite();
		IStretcher AddStretcher();
		Table.ITable AddTable();
		Text.IText AddText();
		TOC.ITOC AddTOC();
		Tree.ITree AddTree();
		void InitializeParent(Object parent);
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
