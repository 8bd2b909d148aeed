/*
 * Composition for one list item that draws an optional bullet next to its first child and then
 * draws every child. ResetScene narrows the scene by the list's bullet indent, so the content
 * starts to the right of the bullet column while the bullet itself is drawn at the composition's
 * own left edge.
 */
using System;

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Report.List;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.Projection.List
{
	/// <summary>
	/// Composition of an item.
	/// </summary>
	internal class ItemComposition : Composition
	{
		private Infragistics.Documents.Reports.Report.List.ListItem _item;

		public ItemComposition(Infragistics.Documents.Reports.Report.List.ListItem item)
		{
			_item = item;
		}

		/// <summary>
		/// False by default, so no bullet is drawn unless it is set.
		/// </summary>
		private bool _showBullet;

		/// <summary>
		/// Indicates whether the bullet should be displayed.
		/// </summary>
		public bool ShowBullet
		{
			get { return _showBullet; }
			set { _showBullet = value; }
		}

		public override void Draw(Infragistics.Documents.Reports.Graphics.IGraphics graphics)
		{
			if (_width <= 0 || _height <= 0)
				return;

			// calculates absolute point
			Point point = ClientToView(0, 0);
			float x = point.X;
			float y = point.Y;

			// drawing the children
			bool isFirst = true;
			foreach (Area composer in _content)
			{
				// drawing bullets
				if (isFirst && _showBullet)
				{
					float xb = x;
					float yb = y + composer.Top;
					int number = _item.Index + _item.List.StartNumber;
					DrawBullet(graphics, _item.List.Bullets, xb, yb, number);
					isFirst = false;
				}
				// delegate drawing to children
				composer.Draw(graphics);
			}
		}

		public override void ResetScene()
		{
			base.ResetScene();
			// Example: scene left 0, width 300 and indent 20 become left 20, width 280.
			_scene.Left += _item.List.Bullets.Indent;
			_scene.Width -= _item.List.Bullets.Indent;
		}

		#region DrawBullet

		/// <summary>
		/// Draws bullets.
		/// </summary>
		private static void DrawBullet(IGraphics graphics, Bullets bullets, float x, float y, int number)
		{
			// Styles
			graphics.Font = bullets.Style.Font;
			graphics.Brush = bullets.Style.Brush;

			// shifts
			x += bullets.OffsetX;
			y += bullets.OffsetY;

			// Zero selects the text branch below; a Custom glyph of 0 takes that branch as well.
			int character = 0; // unicode for char based bullets

			switch (bullets.Type)
			{
				case BulletType.BlackCircle:
					character = '\u25cf'; // BLACK CIRCLE
					break;
				case BulletType.WhiteCircle:
					character = '\u25cb'; // WHITE CIRCLE
					break;
				case BulletType.BlackSquare:
					character = '\u25a0'; // BLACK SQUARE
					break;
				case BulletType.WhiteSquare:
					character = '\u25a1'; // WHITE SQUARE
					break;
				case BulletType.Asterisk:
					character = 42; // ASTERISK
					break;
				case BulletType.Custom:
					character = bullets.Glyph;
					break;
			}

			// The numbering types have no case in the switch above, so they reach the else branch
			// and format the number as text. For types handled in neither switch, text stays
			// empty.
			if (character > 0) // char based bullets
			{
				// draw the char
				graphics.DrawString(x, y, ((char)character).ToString());
			}
			else
			{
				// calculates the text of the bullet
				string text = "";
				switch (bullets.Type)
				{
					case BulletType.Decimal:
						// Template is used as a format string with the converted number as
						// argument {0}; for example, a template of "{0}." and number 3 give "3.".
						text = String.Format(bullets.Template, number.ToString());
						break;

					case BulletType.SmallLetters:
						text = String.Format(bullets.Template,Converter.ToLetterNumber(number));
						break;

					case BulletType.BigLetters:
						// The upper-case variants only upper-case the converter's output.
						text = String.Format(bullets.Template, Converter.ToLetterNumber(number).ToUpper());
						break;

					case BulletType.SmallRoman:
						text = String.Format(bullets.Template, Converter.ToRomanNumber(number));
						break;

					case BulletType.BigRoman:
						text = String.Format(bullets.Template, Converter.ToRomanNumber(number).ToUpper());
						break;
				}
				// draw the string
				graphics.DrawString(x, y, text);
			}
		}

		#endregion
	}
}
