/*
 * Holds a base element whose children are placed by coordinates rather than by flow. Every adder
 * builds a new element for the same report and sends it through the generic Add. Add appends the
 * child to the content list, points the child's Panel back at this object, and records Left, Top
 * and Angle in a property set keyed by that child. Measure and Reset walk the children in
 * insertion order before handing off to the base element, so the base always works after every
 * child has been processed. The Shapes property returns this object, which means shapes and
 * ordinary children share one content list and one property map.
 */
using System.Collections.Generic;
using Infragistics.Documents.Reports.Report.Band;
using Infragistics.Documents.Reports.Report.Flow;
using Infragistics.Documents.Reports.Report.Grid;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Report.Shapes;
using Infragistics.Documents.Reports.Report.Table;
using Infragistics.Documents.Reports.Report.Text;
using Infragistics.Documents.Reports.Report.Tree;

namespace Infragistics.Documents.Reports.Report
{
	/// <summary>
	/// Base of the elements that hold children placed by attached properties: sites, page
	/// headers and footers, stationery and decorations. Children and shapes are added here.
	/// </summary>
	internal abstract class Panel : Element, IPanel, IShapes
	{
		/// <summary>
		/// Keeps children in the order they were added; Measure and Reset visit them in that same
		/// order.
		/// </summary>
		protected ElementCollection _content;
		/// <summary>
		/// Maps each child to its Left, Top and Angle. Adding the same element twice overwrites its
		/// entry through the indexer, so only the latest position is kept, while the content list
		/// gets a second reference.
		/// </summary>
		private Dictionary<Element, PropertyCollection> _attachedProperties;

		protected Panel(Report report)
			: base(report)
		{
			this._content = new ElementCollection();
			this._attachedProperties = new Dictionary<Element, PropertyCollection>();
		}

		/// <summary>
		/// Hands out the live dictionary rather than a copy, so callers can read or replace any
		/// child's position.
		/// </summary>
		public Dictionary<Element, PropertyCollection> AttachedProperties
		{
			get { return this._attachedProperties; }
		}

		/// <summary>
		/// Returns this object, so any element added through IShapes lands in the same content list
		/// and property map as the other children.
		/// </summary>
		public IShapes Shapes
		{
			get { return this; }
		}

		/// <summary>
		/// Adds a child placed at the given position and angle, which it keeps as attached properties.
		/// </summary>
		protected T Add<T>(T element, float left, float top, float angle) where T : Element
		{
			// The order matters: the child joins the list and learns its panel before its position
			// is recorded. The property keys are fixed strings, so any code that reads them must
			// use the same spelling.
			this._content.Add(element);
			element.Panel = this;
			PropertyCollection properties = new PropertyCollection();
			properties["Left"] = left;
			properties["Top"] = top;
			properties["Angle"] = angle;
			this._attachedProperties[element] = properties;
			return element;
		}

		/// <summary>
		/// Lays every child out in the composition, each at its attached position (children read it from here).
		/// </summary>
		public override MeasureResult Measure(Projection.Composition composition, Graphics.IGraphics graphics, MeasureMode mode)
		{
			// Each child is always measured with MasterFlush, whatever mode the caller passed.
			// Only the panel's own base measure receives the caller's mode, and only its result is
			// returned. The MeasureResult of each child is discarded.
			foreach (Element element in this._content)
				element.Measure(composition, graphics, MeasureMode.MasterFlush);
			return base.Measure(composition, graphics, mode);
		}

		public override void Reset()
		{
			// Children are reset first and the panel last, matching the order used in Measure.
			foreach (Element element in this._content)
				element.Reset();
			base.Reset();
		}

		/// <summary>
		/// For example, AddText(10, 20, 45) records Left=10, Top=20 and Angle=45 for the new text
		/// element.
		/// </summary>
		public IText AddText(float left, float top, float angle) { return Add(new Text.Text(this._report), left, top, angle); }
		public IImage AddImage(Graphics.Image image, float left, float top, float angle) { return Add(new Image(this._report, image), left, top, angle); }
		public IMetafile AddMetafile(Graphics.Metafile metafile, float left, float top, float angle) { return Add(new Metafile(this._report, metafile), left, top, angle); }
		public IRule AddRule(float left, float top, float angle) { return Add(new Rule(this._report), left, top, angle); }
		public IGroup AddGroup(float left, float top, float angle) { return Add(new Group(this._report), left, top, angle); }
		public IBand AddBand(float left, float top, float angle) { return Add(new Band.Band(this._report), left, top, angle); }
		public ITable AddTable(float left, float top, float angle) { return Add(new Table.Table(this._report), left, top, angle); }
		public IGrid AddGrid(float left, float top, float angle) { return Add(new Grid.Grid(this._report), left, top, angle); }
		public IFlow AddFlow(float left, float top, float angle) { return Add(new Flow.Flow(this._report), left, top, angle); }
		public IList AddList(float left, float top, float angle) { return Add(new List.List(this._report), left, top, angle); }
		public ITree AddTree(float left, float top, float angle) { return Add(new Tree.Tree(this._report), left, top, angle); }
		public ISite AddSite(float left, float top, float angle) { return Add(new Site(this._report), left, top, angle); }
		public ICanvas AddCanvas(float left, float top, float angle) { return Add(new Canvas(this._report), left, top, angle); }

		/// <summary>
		/// Shape adders take no position, so each shape is recorded at Left=0, Top=0 and Angle=0 in
		/// the attached properties.
		/// </summary>
		public IArc AddArc() { return Add(new Arc(this._report), 0f, 0f, 0f); }
		public IEllipse AddEllipse() { return Add(new Ellipse(this._report), 0f, 0f, 0f); }
		public ILabel AddLabel() { return Add(new Label(this._report), 0f, 0f, 0f); }
		public ILine AddLine() { return Add(new Line(this._report), 0f, 0f, 0f); }
		public IPath AddPath() { return Add(new Path(this._report), 0f, 0f, 0f); }
		public IPie AddPie() { return Add(new Pie(this._report), 0f, 0f, 0f); }
		public IPolygon AddPolygon() { return Add(new Polygon(this._report), 0f, 0f, 0f); }
		public IPolyline AddPolyline() { return Add(new Polyline(this._report), 0f, 0f, 0f); }
		public IRectangle AddRectangle() { return Add(new Infragistics.Documents.Reports.Report.Shapes.Rectangle(this._report), 0f, 0f, 0f); }
	}
}
