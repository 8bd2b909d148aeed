/*
 * Gives arrow shapes their default geometry and line thickness when they are created in the
 * designer.
 */
namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    using Infragistics.Prototypes.Model.Views.Controls.Shapes;

    public class ArrowMetadata : ViewElementMetadata<Arrow>
    {
        public ArrowMetadata(Arrow control, IDesignManagerHelper helper)
            : base(control, helper)
        {
        }

        public override void LoadDefault(Model.Views.Control control, bool duringInteractiveCreation)
        {
            Arrow arrow = (Arrow)control;
            // Interactive creation builds a closed outline from a start point and six segments,
            // all at the origin, and then MoveArrowEnd(120, 0) places the end. Other creation
            // paths use the inherited default loading instead.
            if (duringInteractiveCreation)
            {
                arrow.IsClosed = true;
                arrow.StartPoint = new Point { X = 0, Y = 0 };
                arrow.Segments.Add(new Segment(new Point { X = 0, Y = 0 }));
                arrow.Segments.Add(new Segment(new Point { X = 0, Y = 0 }));
                arrow.Segments.Add(new Segment(new Point { X = 0, Y = 0 }));
                arrow.Segments.Add(new Segment(new Point { X = 0, Y = 0 }));
                arrow.Segments.Add(new Segment(new Point { X = 0, Y = 0 }));
                arrow.Segments.Add(new Segment(new Point { X = 0, Y = 0 }));

                arrow.MoveArrowEnd(120, 0);
            }
            else
            {
                base.LoadDefault(control, duringInteractiveCreation);
            }

            // Runs on both paths, so every arrow starts with thickness 3 whatever the record's
            // delegate set.
            arrow.Thickness = 3;
        }
    }
}
