/*
 * Holds the settings that decide how a run of text is drawn. GetFont derives the font actually
 * used from the stored font and variant. Clone copies all six settings into a new Style, and
 * GetHashKey packs the same six values into a StyleHashKey. Any field added here must therefore be
 * handled in both Clone and GetHashKey.
 */
using System;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Text
{
	/// <summary>
	/// Text style: the font and brush of a run, with its variant, highlight and spacing.
	/// </summary>
	public class Style
	{
		private Font _font;
		private Brush _brush;
		/// <summary>
		/// Stays null until set, since the constructor does not assign it.
		/// </summary>
		private Brush _highlight;
		/// <summary>
		/// Starts as Normal, the first enum value, so GetFont returns the stored font unchanged.
		/// </summary>
		private FontVariant _fontVariant;
		/// <summary>
		/// Character and word spacing both start at zero.
		/// </summary>
		private Single _charSpacing;
		private Single _wordSpacing;

		/// <summary>
		/// Rejects a null font or brush; highlight, variant and spacings keep their defaults.
		/// </summary>
		public Style(Font font, Brush brush)
		{
			if (font == null)
				throw new ArgumentNullException("font");
			if (brush == null)
				throw new ArgumentNullException("brush");
			this._font = font;
			this._brush = brush;
		}

		public Font Font
		{
			get { return this._font; }
			set { this._font = value; }
		}

		public Brush Brush
		{
			get { return this._brush; }
			set { this._brush = value; }
		}

		public Brush Highlight
		{
			get { return this._highlight; }
			set { this._highlight = value; }
		}

		public FontVariant FontVariant
		{
			get { return this._fontVariant; }
			set { this._fontVariant = value; }
		}

		public Single CharSpacing
		{
			get { return this._charSpacing; }
			set { this._charSpacing = value; }
		}

		public Single WordSpacing
		{
			get { return this._wordSpacing; }
			set { this._wordSpacing = value; }
		}

		/// <summary>
		/// The font the run is drawn with: sub- and superscripts and small capitals use a smaller size.
		/// </summary>
		public Font GetFont()
		{
			// Sub- and superscripts and small capitals use two thirds of the size, so a 12-point
			// font becomes an 8-point one with the same name and style. A new Font is built on
			// every call, so two calls never return the same object.
			if (this._fontVariant == FontVariant.Subscript || this._fontVariant == FontVariant.Superscript || this._fontVariant == FontVariant.SmallCaps)
				return new Font(this._font.Name, this._font.Size * 2f / 3f, this._font.Style);
			return this._font;
		}

		public Style Clone()
		{
			// Font and brush references are shared with the original rather than duplicated, so
			// reassigning a property on the clone leaves the original untouched.
			Style style = new Style(this._font, this._brush);
			style._highlight = this._highlight;
			style._fontVariant = this._fontVariant;
			style._charSpacing = this._charSpacing;
			style._wordSpacing = this._wordSpacing;
			return style;
		}

		public StyleHashKey GetHashKey()
		{
			// Covers all six fields, so two styles that differ only in a field left out here would
			// get equal keys.
			return new StyleHashKey(this._font, this._fontVariant, this._brush, this._highlight, this._charSpacing, this._wordSpacing);
		}
	}
}
