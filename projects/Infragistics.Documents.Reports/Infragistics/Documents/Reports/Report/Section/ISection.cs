/*
 * Declares a report section: the page setup shared by its pages, and every way of adding content
 * to it. Flowing content uses the same adders as a list item. Headers, footers, decorations,
 * stationery and explicit pages are added as separate objects that hold content placed by
 * coordinates. First page and line numbers are settable, while the last ones are get-only. Both
 * Parent and Report return a Report.
 */
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.Index;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.QuickList;
using Infragistics.Documents.Reports.Report.QuickTable;
using Infragistics.Documents.Reports.Report.QuickText;
using Infragistics.Documents.Reports.Report.Segment;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.TOC;
using Infragistics.Documents.Reports.Report.Tree;
using System;
using System.Collections.Generic;

namespace Infragistics.Documents.Reports.Report.Section
{
	public interface ISection
	{
		/// <summary>
		/// Exposes only the non-generic IEnumerable, so items come back typed as object.
		/// </summary>
		System.Collections.IEnumerable Content { get; }
		Int32 FirstLineNumber { get; set; }
		Int32 FirstPageNumber { get; set; }
		Boolean Flip { get; set; }
		Int32 LastLineNumber { get; }
		Int32 LastPageNumber { get; }
		SectionLineNumbering LineNumbering { get; set; }
		ContentAlignment PageAlignment { get; set; }
		Background PageBackground { get; set; }
		Borders PageBorders { get; set; }
		PageNumbering PageNumbering { get; set; }
		PageOrientation PageOrientation { get; set; }
		Paddings PagePaddings { get; set; }
		PageSize PageSize { get; set; }
		Margins PageMargins { get; set; }
		Report Parent { get; }
		Report Report { get; }
		IBand AddBand();
		ICanvas AddCanvas();
		IChain AddChain();
		ICondition AddCondition(IContainer container, Boolean fit);
		IContainer AddContainer(String name);
		IDecoration AddDecoration();
		IFlow AddFlow();
		ISectionFooter AddFooter();
		IGap AddGap();
		IGrid AddGrid();
		IGroup AddGroup();
		ISectionHeader AddHeader();
		IImage AddImage(Infragistics.Documents.Reports.Graphics.Image image);
		IIndex AddIndex();
		IList AddList();
		IMetafile AddMetafile(Infragistics.Documents.Reports.Graphics.Metafile metafile);
		/// <summary>
		/// Three overloads create a page: with the section's own size, with a PageSize value, or
		/// with an explicit width and height.
		/// </summary>
		ISectionPage AddPage();
		ISectionPage AddPage(PageSize size);
		ISectionPage AddPage(Single width, Single height);
		void AddPageBreak();
		IQuickImage AddQuickImage(Infragistics.Documents.Reports.Graphics.Image image);
		IQuickList AddQuickList();
		IQuickTable AddQuickTable();
		IQuickText AddQuickText(String text);
		IRotator AddRotator();
		IRule AddRule();
		ISegment AddSegment();
		ISite AddSite();
		IStationery AddStationery();
		IStretcher AddStretcher();
		ITable AddTable();
		IText AddText();
		ITOC AddTOC();
		ITree AddTree();
		/// <summary>
		/// Unlike the section's own header, footer and page interfaces, the section declares Reset
		/// but no Measure.
		/// </summary>
		void Reset();
	}
}
