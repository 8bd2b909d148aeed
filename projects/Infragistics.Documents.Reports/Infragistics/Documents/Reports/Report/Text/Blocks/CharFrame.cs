/*
 * Frame that holds a single character; it is always left aligned.
 */
using System;

using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
  class CharFrame : Frame, IFrame
  {
    #region Members

    private char _value;

    #endregion Members


    #region Constructors

    public CharFrame(Style style, Hyperlink hyperlink, char value, Indents indents)
      : base(style, hyperlink, indents, FrameAlignment.Left)
    {
      _value = value;
    }

    #endregion Constructors


    #region Properties

    /// <summary>
    /// Through IFrame the type is Char, while the inherited Type still reports Frame, so the answer
    /// depends on which reference the caller holds.
    /// </summary>
    FrameType IFrame.Type
    {
      get
      {
        return FrameType.Char;
      }
    }

    public char Value
    {
      get
      {
        return _value;
      }
    }

    #endregion Properties
  }
}
