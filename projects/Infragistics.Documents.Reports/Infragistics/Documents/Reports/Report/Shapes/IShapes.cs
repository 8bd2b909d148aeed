namespace Infragistics.Documents.Reports.Report.Shapes
{
	/// <summary>
	/// Adds shapes to a panel; each is placed by the attached properties it gets on the panel.
	/// </summary>
	public interface IShapes
	{
		IArc AddArc();
		IEllipse AddEllipse();
		ILabel AddLabel();
		ILine AddLine();
		IPath AddPath();
		IPie AddPie();
		IPolygon AddPolygon();
		IPolyline AddPolyline();
		IRectangle AddRectangle();
	}
}
