/*
 * Draws one index entry: its caption at the scene origin in the level's style, then the page
 * number of each target as a hyperlink to that target's position. Numbers are separated by ", "
 * and wrap to an indented new line when they would cross the scene's right edge.
 */
using System;

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Index;

namespace Infragistics.Documents.Reports.Report.Projection.Index
{
	/// <summary>
	/// Area of an index item.
	/// </summary>
	internal class ItemArea : Area
	{
		private Infragistics.Documents.Reports.Report.Index.Item _item;

		public ItemArea(Infragistics.Documents.Reports.Report.Index.Item item)
		{
			_item = item;
		}

		public override void Draw(Infragistics.Documents.Reports.Graphics.IGraphics graphics)
		{
			if (_width <= 0 || _height <= 0)
				return;

			// style
			Infragistics.Documents.Reports.Report.Text.Style style = _item.Level.Style;
			graphics.Font = style.Font;
			graphics.Brush = style.Brush;
			graphics.CharSpacing = style.CharSpacing;

			// bounds
			Point point = ClientToView(0, 0);
			float x = point.X + _scene.Left;
			float x_0 = x;
			float y = point.Y + _scene.Top;

			// drawing caption
			graphics.DrawString(x_0, y, _item.Caption);

			// drawing target numbers
			graphics.DrawString(" ");

			// l counts the commas still to add, so every number except the last gets ", ". With 3
			// targets, l starts at 2 and the first two numbers get commas.
			int l = _item.Targets.Count - 1;
			foreach (Infragistics.Documents.Reports.Report.Targets.ReportTarget target in _item.Targets)
			{
				Destination destination = target.Destination;
				string number = destination.Page.FormattedNumber();
				// Add comma to last argument
				if (l > 0)
				{
					number = String.Format("{0}, ", number);
					l --;
				}
				// Wrap point of the next number
				float a =  graphics.GetStringWidth(number);
				// On wrapping, the text moves down one font height and restarts at x plus the
				// width of five spaces.
				if (graphics.TextPosition.X + a > x + Scene.Width)
				{
					float h = graphics.FontMetrics.Height;
					float y2 = graphics.TextPosition.Y + h;
					float x2 = x + graphics.GetStringWidth("     ");
					graphics.TextPosition = new Point(x2, y2);
				}
				// Draw the number
				graphics.StartHyperlink(destination.Page.AbsoluteIndex,
					destination.X, destination.Y);
				graphics.DrawString(number);
				graphics.EndHyperlink();
			}
		}
	}
}
