using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Projection.Rule
{
	/// <summary>
	/// Area for a rule.
	/// </summary>
	internal class RuleArea : Area
	{
		private Infragistics.Documents.Reports.Report.Rule _rule;

		public RuleArea(Infragistics.Documents.Reports.Report.Rule rule)
		{
			_rule = rule;
		}

		public override void Draw(Infragistics.Documents.Reports.Graphics.IGraphics graphics)
		{
			if (_width <= 0 || _height <= 0)
				return;

			// save the graphics state
			graphics.SaveState();

			// bounds
			Point point = ClientToView(0, 0);
			float x = point.X + _scene.Left;
			// Shifted down by half the pen width so the whole stroke stays inside the area.
			float y = point.Y + _scene.Top + _rule.Pen.Width / 2;

			// the line spans the width of the scene
			float x2 = x + _scene.Width;
			float y2 = y;

			// drawing
			graphics.Pen = _rule.Pen;
			graphics.DrawLine(x, y, x2, y2);

			// restore the graphics state
			graphics.RestoreState();
		}
	}
}
