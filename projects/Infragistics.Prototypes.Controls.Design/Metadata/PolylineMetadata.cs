/*
 * Supplies default property values for polylines placed in the designer. When the shape is being
 * created interactively, it becomes an open polyline whose start point and single segment both sit
 * at the origin; otherwise the base metadata's defaults apply.
 */
namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls.Shapes;
    using Infragistics.Prototypes.Model.Views.Controls;

    public class PolylineMetadata : ViewElementMetadata<Polyline>
    {
        public PolylineMetadata(Polyline control, IDesignManagerHelper helper) : base(control, helper) { }

        public override void LoadDefault(Control control, bool duringInteractiveCreation)
        {
            if (duringInteractiveCreation)
            {
                var polyline = ((Polyline)control);
                
                // Initial values of polyline
                polyline.Type = ShapeType.Polyline;
                polyline.IsClosed = false;
                polyline.StartPoint = new Model.Views.Controls.Shapes.Point() { X = 0.0, Y = 0.0 };
                // With the segment ending at the start point, the new polyline has zero length.
                polyline.Segments.Add(new Model.Views.Controls.Shapes.Segment(new Model.Views.Controls.Shapes.Point() { X = 0.0, Y = 0.0 }));
            }
            else
            {
                base.LoadDefault(control, false);
            }
        }
    }
}
