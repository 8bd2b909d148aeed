/*
 * Describes how line shapes are resized and what a new line looks like, deriving the allowed
 * resize direction from the positions of its two end points.
 */
namespace Infragistics.Prototypes.Controls.Design.Metadata
{
    using Infragistics.Prototypes.Model.Design;
    using Infragistics.Prototypes.Model.Views.Controls.Shapes;

    public class LineMetadata : ViewElementMetadata<Line>
    {
        private readonly Line _control;

        public LineMetadata(Line control, IDesignManagerHelper helper)
            : base(control, helper)
        {
            _control = control;
        }

        public override bool MustHaveFixedBounds
        {
            get { return true; }
        }

        /// <summary>
        /// An axis-aligned line resizes only along its axis. Start (0,0) with end (0,50) gives
        /// Vertical, and start (0,0) with end (120,0) gives Horizontal. A diagonal line, or one
        /// whose ends coincide, gives All.
        /// </summary>
        public override ResizeDirections ResizeDirection
        {
            get
            {
                if (_control.StartPoint.X == _control.GetEnd().X && _control.StartPoint.Y != _control.GetEnd().Y)
                {
                    return ResizeDirections.Vertical;
                }

                if (_control.StartPoint.Y == _control.GetEnd().Y && _control.StartPoint.X != _control.GetEnd().X)
                {
                    return ResizeDirections.Horizontal;
                }

                return ResizeDirections.All;
            }
        }

        public override void LoadDefault(Model.Views.Control control, bool duringInteractiveCreation)
        {
            // Interactive creation yields an open 120-unit horizontal line with a transparent
            // background; other paths use the inherited default loading.
            if (duringInteractiveCreation)
            {
                Line line = ((Line)control);
                line.IsClosed = false;
                line.StartPoint = new Point { X = 0, Y = 0 };

                // Add a segment for the end point
                line.Segments.Add(new Segment(new Point { X = 120, Y = 0 }));
                line.Background = System.Windows.Media.Colors.Transparent;
            }
            else
            {
                base.LoadDefault(control, false);
            }
        }
    }
}
