/*
 * Replays a shape's path commands as one filled and stroked shape inside the area's scene.
 */
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection.Shapes
{
    internal class PathArea : Area
    {
        private Infragistics.Documents.Reports.Report.Shapes.Path _path;

        #region PathArea()

        public PathArea(Infragistics.Documents.Reports.Report.Shapes.Path path)
        {
            _path = path;
        }

        #endregion //PathArea

        #region Draw(graphics)

        public override void Draw(IGraphics graphics)
        {
			if (_width <= 0 || _height <= 0)
				return;

			Point pt = this.ClientToView(0, 0);
			float x = pt.X + _scene.Left;
			float y = pt.Y + _scene.Top;
			
			graphics.Pen = _path.Pen;
			graphics.Brush = _path.Brush;
			// StartShape and the final EndShape bracket every command, so moves, lines and curves
			// all belong to one shape painted with PaintFill.
			graphics.StartShape(PaintMode.PaintFill);
			
			// Each coordinate gets the same x, y offset, turning shape-relative points into view
			// points. Command types outside these four cases add nothing to the shape.
			foreach (IPathCommand command in _path.Data.Commands)
			{
				switch (command.Type)
				{
					case CommandType.MoveTo:
						{
							MoveToCommand item = (MoveToCommand)command;
							graphics.MoveTo(x + item.X, y + item.Y);
							break;
						}
					case CommandType.LineTo:
						{
							LineToCommand item = (LineToCommand)command;
							graphics.LineTo(x + item.X, y + item.Y);
							break;
						}
					case CommandType.CurveTo:
						{
							CurveToCommand item = (CurveToCommand)command;
							graphics.CurveTo(x + item.X1, y + item.Y1, x + item.X2, y + item.Y2, x + item.X3, y + item.Y3);
							break;
						}
					case CommandType.ClosePath:
						graphics.ClosePath();
						break;
				}
			}

			graphics.EndShape();
        }

        #endregion //Draw

    }
}
