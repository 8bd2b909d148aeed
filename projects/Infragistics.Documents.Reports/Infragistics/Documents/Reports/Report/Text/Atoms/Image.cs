/*
 * Holds an image added to a text, with its size, indents and alignment, until layout. There, Left
 * or Right alignment makes it a floating frame and any other alignment an inline image, sized as
 * the size plus the indents on both sides.
 */
using System;
using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Text.Atoms
{
  /// <summary>
  /// An image inside a text, inline or floating left or right as a frame.
  /// </summary>
  class Image : Atom
  {
    private Graphics.Image _value;
    private Size _size;
    private Indents _indents;
    private ImageAlignment _alignment;

    /// <summary>
    /// Images take no caller style, so the shared default style is passed on.
    /// </summary>
    public Image(Graphics.Image value, Size size, Indents indents, ImageAlignment alignment, Hyperlink hyperlink)
      : base(Text.DefaultStyle, hyperlink)
    {
      _value = value;
      _size = size;
      _indents = indents;
      _alignment = alignment;
    }

    public override AtomType Type
    {
      get { return AtomType.Image; }
    }

    public Graphics.Image Value { get { return _value; } }

    public Size Size { get { return _size; } }

    public Indents Indents { get { return _indents; } }

    public ImageAlignment Alignment { get { return _alignment; } }
  }
}
