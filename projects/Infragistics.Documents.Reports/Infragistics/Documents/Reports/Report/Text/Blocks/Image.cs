/*
 * An inline image unit in a line. Layout keeps it out of the line height. AdjustLine then sets its
 * Ascent from Alignment: 0 for Top, half the gap for Middle, and the full gap below the tallest
 * item for Bottom.
 */
using System;

using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
  /// <summary>
  /// An image placed inline in a line of text.
  /// </summary>
  class Image : Unit
  {
    private Graphics.Image _value;
    private Indents _indents;
    private ImageAlignment _alignment;

    public Image(Hyperlink hyperlink, Graphics.Image value, Indents indents, ImageAlignment alignment)
      : base(Text.DefaultStyle, hyperlink)
    {
      _value = value;
      _indents = indents;
      _alignment = alignment;
    }

    public override UnitType Type
    {
      get { return UnitType.Image; }
    }

    public Graphics.Image Value { get { return _value; } }

    public Indents Indents { get { return _indents; } }

    public ImageAlignment Alignment { get { return _alignment; } }
  }
}
