/*
 * Describes a named content container. Its Add methods append a child element of each kind and
 * return it for further setup, Load reads content from XML, and the box properties and Measure
 * describe its layout. The XML reader fills containers through these Add methods and hands a
 * container to ICallback.OnContainer.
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
using System;
using System.IO;
using System.Xml;

namespace Infragistics.Documents.Reports.Report
{
	public interface IContainer
	{
		ContentAlignment Alignment { get; set; }
		string Name { get; }
		object Parent { get; }
		IBand AddBand();
		ICanvas AddCanvas();
		IChain AddChain();
		/// <summary>
		/// The XML reader passes a container it looks up by the Container attribute, and takes fit
		/// from the Fit attribute, which defaults to false.
		/// </summary>
		ICondition AddCondition(IContainer container, bool fit);
		IContainer AddContainer(string name);
		IFlow AddFlow();
		IGap AddGap();
		IGrid AddGrid();
		IGroup AddGroup();
		IList AddList();
		IQuickImage AddQuickImage(Infragistics.Documents.Reports.Graphics.Image image);
		IQuickList AddQuickList();
		IQuickTable AddQuickTable();
		IQuickText AddQuickText(string text);
		IText AddText();
		IImage AddImage(Infragistics.Documents.Reports.Graphics.Image image);
		IIndex AddIndex();
		IMetafile AddMetafile(Infragistics.Documents.Reports.Graphics.Metafile metafile);
		/// <summary>
		/// Unlike the other Add methods it returns nothing, so the reader applies no settings to a
		/// page break.
		/// </summary>
		void AddPageBreak();
		IRotator AddRotator();
		IRule AddRule();
		ISite AddSite();
		IStretcher AddStretcher();
		ITable AddTable();
		ITOC AddTOC();
		ITree AddTree();
		void InitializeParent(object parent);
		void Load(string fileName);
		void Load(TextReader reader);
		void Load(XmlTextReader reader);
		Background Background { get; set; }
		Borders Borders { get; set; }
		Height Height { get; set; }
		Paddings Paddings { get; set; }
		Width Width { get; set; }
		Margins Margins { get; set; }
		Margins MarginsResolved { get; }
		bool Measured { get; }
		Report Report { get; }
		/// <summary>
		/// Other properties keep the container's values when the XML leaves them out, because the
		/// reader assigns only what it collected.
		/// </summary>
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
