/*
 * Converts a Balsamiq arrow or line into a Polyline by setting its stroke and fill from the
 * "color" attribute, fixing its thickness at 3 and then moving its end points.
 * ShouldApplyConverter picks this class only when at least one of leftArrow and rightArrow is
 * true. The subclass reuses the same conversion for the case where both are false.
 * ConvertAndAssign stores the properties in _properties before the helpers run, because SetColors
 * and SetCoordinates read that field rather than taking a parameter. Coordinates are first
 * adjusted for thin lines, then placed by SetLineBounds or SetArrowBounds depending on IsLine.
 */
namespace Infragistics.Prototypes.Formats.Balsamiq
{
    using System;
    using System.Windows;
    using Infragistics.Prototypes.Model.Primitives;
    using Infragistics.Prototypes.Model.Views;
    using Infragistics.Prototypes.Model.Views.Controls.Shapes;
    using Point = Infragistics.Prototypes.Model.Views.Controls.Shapes.Point;

    internal class ArrowConverter : BalsamiqControlConverter
    {
        /// <summary>
        /// Used only by AdjustBoundsForLines: when one side measures SizeForLines, the box is
        /// shifted by MarginForLines and that side is collapsed to zero.
        /// </summary>
        private const int MarginForLines = 4;
        private const int SizeForLines = 10;
        private readonly BalsamiqColorConverter _balsamiqColorConverter= new BalsamiqColorConverter();
        /// <summary>
        /// Shared state overwritten on every ConvertAndAssign call and read by the private helpers
        /// during that call.
        /// </summary>
        private BalsamiqControlProperties _properties;

        public override void ConvertAndAssign(Control targetObject, BalsamiqControlProperties properties)
        {
            _properties = properties;
            // The target must be a Polyline, because the result of this cast is used directly by
            // the calls below.
            var polyline = targetObject as Polyline;

            SetColors(polyline);
            polyline.Thickness = 3;
            SetCoordinates(polyline);
        }

        public override bool ShouldApplyConverter(BalsamiqControlProperties properties)
        {
            return !IsLine(properties);
        }

        /// <summary>
        /// Both "leftArrow" and "rightArrow" must be present: a missing key throws from the
        /// dictionary indexer, and bool.Parse accepts only "true" or "false" in any case.
        /// </summary>
        protected bool IsLine(BalsamiqControlProperties properties)
        {
            return !bool.Parse(properties["leftArrow"]) && !bool.Parse(properties["rightArrow"]);
        }

        private void SetColors(Polyline polyline)
        {
            // The same color goes to both ColorProperty and BackgroundProperty, so the arrowhead
            // fill matches the stroke.
            _balsamiqColorConverter.ConvertAndAssign(polyline, Shape.ColorProperty, "color", _properties["color"]);
            _balsamiqColorConverter.ConvertAndAssign(polyline, Shape.BackgroundProperty, "color", _properties["color"]);
        }


        private void SetCoordinates(Polyline control)
        {
            // The current bounds are written back unchanged; only the local copy is adjusted below
            // and used for point placement.
            var originalBounds = control.GetBounds();
            control.SetBounds(originalBounds);
            originalBounds = AdjustBoundsForLines(originalBounds);

            // In this class the line branch is reached only through ArrowToLineConverter, which
            // inherits ConvertAndAssign but inverts ShouldApplyConverter.
            if (IsLine(_properties))
            {
                SetLineBounds(control, originalBounds);
            }
            else
            {
                SetArrowBounds(control, originalBounds);
            }
        }

        /// <summary>
        /// Points come from BoundsExtensions, which are relative to the box and put the "top"
        /// corners at y = Height. For direction "bottom" with only leftArrow, a 100×40 box runs
        /// from (100,0) to (0,40). For any other direction with only rightArrow, it runs from (0,0)
        /// to (100,40). If both flags are true, leftArrow wins.
        /// </summary>
        private void SetArrowBounds(Polyline control, Bounds originalBounds)
        {
            var leftArrow = Boolean.Parse(_properties["leftArrow"]);
            var rightArrow = Boolean.Parse(_properties["rightArrow"]);
            var direction = _properties["direction"];
            var topLeft = originalBounds.GetTopLeft();
            var bottomRight = originalBounds.GetBottomRight();
            var topRight = originalBounds.GetTopRight();
            var bottomLeft = originalBounds.GetBottomLeft();
            if (direction == "bottom")
            {
                if (leftArrow) MoveArrow(control, bottomRight, topLeft);
                else if( rightArrow) MoveArrow(control, topLeft, bottomRight);
            }
            else
            {
                if (leftArrow) MoveArrow(control, topRight, bottomLeft);
                else MoveArrow(control, bottomLeft, topRight);

            }
        }

        /// <summary>
        /// Width is tested first, so a 10×10 box becomes vertical. Example: Left 20, Top 30, Width
        /// 10, Height 80 becomes Left 24, Width 0, Height 80. Any other size is returned unchanged.
        /// </summary>
        private static Bounds AdjustBoundsForLines(Bounds originalBounds)
        {
            if (originalBounds.Width == SizeForLines)
            {
                originalBounds = Bounds.Create(originalBounds.Left + MarginForLines, originalBounds.Top, 0, originalBounds.Height);
            }
            else if (originalBounds.Height == SizeForLines)
            {
                originalBounds = Bounds.Create(originalBounds.Left, originalBounds.Top + MarginForLines, originalBounds.Width, 0);
            }
            return originalBounds;
        }

        /// <summary>
        /// Unlike arrows, lines use absolute Left and Top. With direction "top", a box at (24,30)
        /// with Width 0 and Height 80 gives points (24,30) and (24,110). Any other direction swaps
        /// which x goes with the top point.
        /// </summary>
        private void SetLineBounds(Polyline control, Bounds originalBounds)
        {
            var direction = _properties["direction"];

            if (direction == "top")
            {
                control.MovePointTo(0, originalBounds.Left, originalBounds.Top);
                control.MovePointTo(1, originalBounds.Left + originalBounds.Width, originalBounds.Top + originalBounds.Height);
            }
            else
            {
                control.MovePointTo(0, originalBounds.Left + originalBounds.Width, originalBounds.Top);
                control.MovePointTo(1, originalBounds.Left, originalBounds.Top + originalBounds.Height);
            }
        }

        /// <summary>
        /// Point 0 always takes the start. The end index depends on the concrete type, as handled
        /// in MoveArrowEnd.
        /// </summary>
        private static void MoveArrow(Polyline control, Point start, Point end)
        {
            MoveArrowStart(control, start.X, start.Y);
            MoveArrowEnd(control, end.X, end.Y);
        }

        private static void MoveArrowStart(Polyline control, double valueX, double valueY)
        {
            control.MovePointTo(0, valueX, valueY);
        }

        private static void MoveArrowEnd(Polyline control, double valueX, double valueY)
        {
            // the end arrow is in a different offset within the points of the shape
            if (control is Arrow)
            {
                control.MovePointTo(3, valueX, valueY);
            }
            else
            {
                control.MovePointTo(1, valueX, valueY);
            }
        }
    }
}
