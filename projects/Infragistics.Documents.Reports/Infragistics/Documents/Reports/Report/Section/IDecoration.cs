/*
 * Declares a page decoration that holds elements placed by coordinates, just like the adders of
 * Panel. Which pages it appears on is decided by MasterRange and by the ranges created through
 * AddRange. InRange answers whether a given page index falls inside those ranges. The Rear flag is
 * a simple boolean setting.
 */
using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.Shapes;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Tree;

namespace Infragistics.Documents.Reports.Report.Section
{
	public interface IDecoration
	{
		MasterRange MasterRange { get; set; }
		bool Rear { get; set; }
		IRange AddRange();
		/// <summary>
		/// The overload without arguments creates a range whose start and end are then set on the
		/// returned IRange; this one sets both at once.
		/// </summary>
		IRange AddRange(int start, int end);
		bool InRange(int pageIndex);
		IShapes Shapes { get; }
		IText AddText(float left, float top, float angle);
		IImage AddImage(Graphics.Image image, float left, float top, float angle);
		IMetafile AddMetafile(Graphics.Metafile metafile, float left, float top, float angle);
		IRule AddRule(float left, float top, float angle);
		IGroup AddGroup(float left, float top, float angle);
		IBand AddBand(float left, float top, float angle);
		ITable AddTable(float left, float top, float angle);
		IGrid AddGrid(float left, float top, float angle);
		IFlow AddFlow(float left, float top, float angle);
		IList AddList(float left, float top, float angle);
		ITree AddTree(float left, float top, float angle);
		ISite AddSite(float left, float top, float angle);
		ICanvas AddCanvas(float left, float top, float angle);
		/// <summary>
		/// Shape adders take no coordinates, unlike the element adders above.
		/// </summary>
		IArc AddArc();
		IEllipse AddEllipse();
		ILabel AddLabel();
		ILine AddLine();
		IPath AddPath();
		IPie AddPie();
		IPolygon AddPolygon();
		IPolyline AddPolyline();
		IRectangle AddRectangle();
		bool Measured { get; }
		Report Report { get; }
		ElementType Type { get; }
		void Reset();
		Size Measure();
	}
}
