/*
 * Draws a flow of scene targets and their connectors onto a drawing canvas and maps canvas points
 * back to targets. Update picks a scale that fits the flow's bounds into the canvas without
 * enlarging it, computes an offset that centres the content, then draws every target followed by
 * its primary connectors between Start and Done. The scale and offset it stores are reused by
 * GetBounds and HitModels, so hit results follow the last Update; before the first one the offset
 * is zero.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using Infragistics.Prototypes.Rendering;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    public class StatesRenderer : IRenderer
    {
        #region Class Setup
        public StatesRenderer(FlowVisual model, IDrawingCanvas canvas)
        {
            _model = model;
            _canvas = canvas;
        }
        #endregion // Class Setup

        #region Fields
        private readonly FlowVisual _model;
        private readonly IDrawingCanvas _canvas;
        private int _translateX;
        private int _translateY;
        #endregion // Fields

        #region IRenderer Members

        /// <summary>
        /// Yields every target whose scaled rectangle holds the point, in node order, so
        /// overlapping targets all come back.
        /// </summary>
        public IEnumerable<object> HitModels(int x, int y)
        {
            var point = new Point(x, y);
            foreach (var node in _model.Nodes)
            {
                if (GetBounds((IRenderedElement)node).Contains(point))
                {
                    yield return node;
                }
            }
        }

        public Rect GetBounds(object model)
        {
            var rendered = model as IRenderedElement;
            return rendered != null ? GetBounds(rendered) : Rect.Empty;
        }

        public void Update()
        {
            Rect contentBounds = _model.Bounds;

            // First, determine the scale at which the canvas
            double scale = System.Math.Min(1.0, GetFitToScale(new Size(contentBounds.Width, contentBounds.Height), new Size(_canvas.Width, _canvas.Height)));
            // The offset is in unscaled flow units. Example: canvas 400 by 300 and content 800 by
            // 300 give scale 0.5, so translate X is (800 - 800) / 2 = 0 and translate Y is (600 -
            // 300) / 2 = 150, centring the content vertically. Content smaller than the canvas
            // stays at scale 1.
            _translateX = (int)(((_canvas.Width / scale) - contentBounds.Width) / 2);
            _translateY = (int)(((_canvas.Height / scale) - contentBounds.Height) / 2);

            _canvas.Scale = scale;
            _canvas.Start();
            _canvas.Clear(0);

            foreach (var node in _model.Nodes)
            {
                // The direct cast throws for any node that is not a TargetVisual, so the null test
                // only skips null entries.
                var target = (TargetVisual)node;
                if (target != null)
                {
                    DrawState(target);
                    // Connectors are drawn right after their own target, so targets later in the
                    // list paint over earlier targets' connectors.
                    foreach (IEdge edge in target.Connectors)
                    {
                        // Secondary Connector, target will draw it if animation is pressent
                        // prevents silly z-indexing issues.
                        if (edge.IsSecondary == false)
                        { 
                            DrawConnector((ConnectorVisual)edge);
                        }
                    }
                }
            }
            _canvas.Done();
        }

        /// <summary>
        /// Scales by the dimension that limits the fit, rounded to four decimals: content
        /// relatively wider than the canvas is scaled by width, otherwise by height.
        /// </summary>
        private static double GetFitToScale(Size sourceBounds, Size targetBounds)
        {
            double sourceRatio = sourceBounds.Width / sourceBounds.Height;
            double targetRatio = targetBounds.Width / targetBounds.Height;
            if (sourceRatio < targetRatio)
            {
                return System.Math.Round(targetBounds.Height / sourceBounds.Height, 4);
            }
            return System.Math.Round(targetBounds.Width / sourceBounds.Width, 4);
        }

        #endregion

        /// <summary>
        /// Converts a target to canvas pixels using the stored offset and the current canvas Scale,
        /// truncating each value to whole pixels.
        /// </summary>
        private Rect GetBounds(IRenderedElement rendered)
        {
            return new Rect(
                (int)((rendered.X + _translateX) * _canvas.Scale), 
                (int)((rendered.Y + _translateY) * _canvas.Scale), 
                (int)(rendered.Width * _canvas.Scale),
                (int)(rendered.Height * _canvas.Scale));
        }

        private void DrawState(TargetVisual target)
        {
            // Coordinates are converted to pixels by hand and clamped to the last pixel row and
            // column, so drawing runs at scale 1; the saved scale is restored at the end for the
            // connectors.
            double scale = _canvas.Scale;
            _canvas.Scale = 1;

            int x = System.Math.Min((int)((target.X + _translateX) * scale), _canvas.Width - 1);
            int y = System.Math.Min((int)((target.Y + _translateY) * scale), _canvas.Height - 1);
            double width = target.Width * scale;
            double height = target.Height * scale;
            int end_x = System.Math.Min((int)(x + width), _canvas.Width - 1);
            int end_y = System.Math.Min((int)(y + height), _canvas.Height - 1);

            Color fill_color = target.FillColor;
            Color border_color = target.BorderColor;

            if (target.BorderThickness > 1)
            {
                // A thick border is drawn as thickness + 1 nested outlines, each one pixel further
                // in; thickness 2 gives outlines inset by 0, 1 and 2. When either side is not more
                // than four times the thickness, the whole box is filled with the border colour
                // instead.
                if (width > (target.BorderThickness * 4) && height > (target.BorderThickness * 4))
                {
                    _canvas.FillRectangle(x, y, end_x, end_y, fill_color, target.Opacity);

                    for (int i = 0; i <= target.BorderThickness; i++)
                    {
                        _canvas.DrawRectangle(x + i, y + i, end_x - i, end_y - i, border_color, target.Opacity);
                    }
                }
                else
                {
                    _canvas.FillRectangle(x, y, end_x, end_y, border_color, target.Opacity);
                }
            }
            else
            {
                _canvas.FillRectangle(x, y, end_x, end_y, fill_color, target.Opacity);

                // A thickness of 1 gets one outline only if both sides exceed 4 pixels; thickness
                // 0 draws the fill only.
                if (target.BorderThickness > 0 && width > (target.BorderThickness * 4) && height > (target.BorderThickness * 4))
                {
                    _canvas.DrawRectangle(x, y, end_x, end_y, border_color, target.Opacity);
                }
            }

            _canvas.Scale = scale;
        }

        private void DrawConnector(ConnectorVisual connector)
        {
            // Add translate
            int x1 = connector.X + _translateX;
            // Connector points stay in unscaled flow units and are drawn while the canvas Scale
            // from Update is in effect, unlike DrawState.
            int y1 = connector.Y + _translateY;
            int x2 = connector.EndX + _translateX;
            int y2 = connector.EndY + _translateY;

            int distance_x = x2 - x1;
            int distance_y = y2 - y1;

            Color color = connector.StrokeColor;

            // Straight arrows, and elbow arrows whose ends are less than 2 units apart vertically,
            // are drawn as one line with a head rotated to the line's angle.
            if (connector.ArrowType == ArrowType.Straight || System.Math.Abs(y1 - y2) < 2)
            {
                double target_distance = System.Math.Sqrt((distance_x * distance_x) + (distance_y * distance_y));

                // The head is built as if the line ran along the x axis from the origin, then
                // rotated by the line's angle and moved to the start point; a line from (0,0) to
                // (100,0) with arrow width 10 and height 5 gives head corners (90,-5) and (90,5)
                // around the tip (100,0).
                Point headTop = new Point(target_distance - connector.ArrowWidth, -connector.ArrowHeight);
                Point headBottom = new Point(target_distance - connector.ArrowWidth, connector.ArrowHeight);

                double angle = System.Math.Atan2(y2 - y1, x2 - x1);

                double cosine = System.Math.Cos(angle);
                double sine = System.Math.Sin(angle);

                headTop = new Point((headTop.X * cosine) - (headTop.Y * sine), (headTop.X * sine) + (headTop.Y * cosine));

                headBottom = new Point((headBottom.X * cosine) - (headBottom.Y * sine), (headBottom.X * sine) + (headBottom.Y * cosine));

                _canvas.DrawLine(x1, y1, x2, y2, color, connector.Opacity);
                _canvas.FillTriangle(x1 + (int)headTop.X, y1 + (int)headTop.Y, x2, y2, x1 + (int)headBottom.X, y1 + (int)headBottom.Y, color, connector.Opacity);
            }
            else
            {
                // Elbow arrows always end pointing in the +x direction: Bottom goes down first and
                // then across, and Right turns at the horizontal midpoint; any other source
                // throws.
                switch (connector.ArrowSource)
                {
                    case ArrowSource.Bottom:
                        _canvas.DrawLine(x1, y1, x1, y2, color, connector.Opacity);
                        _canvas.DrawLine(x1, y2, x2, y2, color, connector.Opacity);
                        _canvas.FillTriangle(x2 - connector.ArrowWidth, y2 - connector.ArrowHeight, x2 - connector.ArrowWidth, y2 + connector.ArrowHeight, x2, y2, color, connector.Opacity);
                        break;
                    case ArrowSource.Right:
                        int corner_x = x1 + (((x2 - x1) / 2));
                        _canvas.DrawLine(x1, y1, corner_x, y1, color, connector.Opacity);
                        _canvas.DrawLine(corner_x, y1, corner_x, y2, color, connector.Opacity);
                        _canvas.DrawLine(corner_x, y2, x2, y2, color, connector.Opacity);
                        _canvas.FillTriangle(x2 - connector.ArrowWidth, y2 - connector.ArrowHeight, x2 - connector.ArrowWidth, y2 + connector.ArrowHeight, x2, y2, color, connector.Opacity);
                        break;
                    default:
                        throw Infragistics.Models.Data.DataContract.RaiseUnexpectedEnumValue(connector.ArrowSource);
                }
            }
        }
    }
}
