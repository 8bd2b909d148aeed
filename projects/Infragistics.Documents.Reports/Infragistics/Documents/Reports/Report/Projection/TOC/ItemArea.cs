/*
 * Draws one table-of-contents line. The caption is cut with "..." so that three dot widths stay
 * free for the leader, the leader characters fill up to the scene width, and the page number is
 * drawn just past the right edge. The caption and the number are separate hyperlinks to the same
 * destination.
 */
using System;

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.Text.Atoms;
using Infragistics.Documents.Reports.Report.TOC;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.Projection.TOC
{
	/// <summary>
	/// Area of a TOC item.
	/// </summary>
	internal class ItemArea : Area
	{
		private Infragistics.Documents.Reports.Report.TOC.Item _item;

		public ItemArea(Infragistics.Documents.Reports.Report.TOC.Item item)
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
			float y = point.Y + _scene.Top;

			// drawing caption
			CharBuffer caption = new CharBuffer();
			float lengthOfAll = 0;
			float dotLength = graphics.GetStringWidth(".");
			// binder is the room kept for the leader, and lengthM is the width the caption may
			// use. Example: scene 200 and dot width 4 give binder 12 and lengthM 188.
			float binder = dotLength * 3; // binder length
			float lengthM = _scene.Width - binder;
			// from the strings
			if (null != _item.Text.Caption)
			{
				string text = _item.Text.Caption;
				for (int a = 0; a < text.Length; a ++)
				{
					char uni = text[a];
					float lch = graphics.GetCharWidth(uni);
					lengthOfAll += lch;
					// When a character would overflow, "..." is added instead and the running
					// total swaps that character's width for the binder width.
					if (lengthOfAll > lengthM)
					{
						caption.Add("...");
						lengthOfAll += binder - lch;
						break;
					}
					caption.Add(uni);
				}
			}
			// from the atoms
			else
			{
				foreach (Atom atom in _item.Text.Atoms)
				{
					// Atoms that are not characters, and newlines or tabs, are measured and drawn
					// as spaces.
					char uni = ' ';
					if (atom.Type == AtomType.Char)
						uni = ((Infragistics.Documents.Reports.Report.Text.Atoms.Char)atom).Value;
					if (uni == '\n' || uni == '\t')
						uni = ' ';
					float lengthOfChar = graphics.GetCharWidth(uni);
					lengthOfAll += lengthOfChar;
					if (lengthOfAll > lengthM)
					{
						caption.Add("...");
						lengthOfAll += binder - lengthOfChar;
						break;
					}
					caption.Add(uni);
				}
			}
			Destination destination = _item.Text.GetDestination();
			graphics.StartHyperlink(destination.Page.AbsoluteIndex, destination.X, destination.Y);
			graphics.DrawString(x, y, caption.ToString());
			graphics.EndHyperlink();

			// drawing binder
			caption = new CharBuffer();
			// Leader formats with no case here fill the gap with spaces.
			char b = ' ';
			switch (_item.Level.Leader)
			{
				case LeaderFormat.Dots:
					b = '.';
					break;
				case LeaderFormat.Dashes:
					b = '-';
					break;
				case LeaderFormat.Lines:
					b = '_';
					break;
			}
			dotLength = graphics.GetStringWidth(b.ToString());
			// The total is advanced by one leader width before the loop, and lengthM grows back to
			// the full scene width, so leader characters are added only while one more still fits.
			lengthOfAll += dotLength;
			lengthM += binder;
			while (lengthOfAll < lengthM)
			{
				caption.Add(b);
				lengthOfAll += dotLength;
			}
			// Drawn without coordinates, so it continues from the current text position right
			// after the caption.
			graphics.DrawString(caption.ToString());

			// The page number starts at the scene's right edge rather than ending there.
			x += _scene.Width; // shift to the right
			graphics.StartHyperlink(destination.Page.AbsoluteIndex, destination.X, destination.Y);
			graphics.DrawString(x, y, destination.Page.FormattedNumber());
			graphics.EndHyperlink();
		}
	}
}
