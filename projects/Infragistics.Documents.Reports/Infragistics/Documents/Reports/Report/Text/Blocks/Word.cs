/*
 * Unit for a run of text. Its characters collect in a CharBuffer created with the word, under the
 * word's style and hyperlink.
 */
using System;

using Infragistics.Documents.Reports.Graphics;
using Infragistics.Documents.Reports.Utils;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
  class Word : Unit
  {
    #region Members

    protected CharBuffer _text;

    #endregion Members


    #region Constructors

    public Word(Style style, Hyperlink hyperlink)
      : base(style, hyperlink)
    {
      _text = new CharBuffer();
    }

    #endregion Constructors


    #region Properties

    public override UnitType Type
    {
      get
      {
        return UnitType.Word;
      }
    }

    /// <summary>
    /// Returns the buffer itself with no setter, so callers change the word's text by editing the
    /// buffer directly.
    /// </summary>
    public CharBuffer Text
    {
      get
      {
        return _text;
      }
    }

    #endregion Properties
  }
}
