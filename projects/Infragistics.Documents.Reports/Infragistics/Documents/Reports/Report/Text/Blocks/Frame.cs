/*
 * Abstract Unit for content placed as a frame. It holds indents and an alignment fixed at
 * construction plus a settable vertical position Y, and Type always reports Frame.
 */
using System;

using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
  abstract class Frame : Unit
  {
    #region Members

    protected Indents _indents;
    protected FrameAlignment _alignment;
    protected float _y;

    #endregion Members


    #region Constructors

    public Frame(Style style, Hyperlink hyperlink, Indents indents, FrameAlignment alignment)
      : base(style, hyperlink)
    {
      _indents = indents;
      _alignment = alignment;
    }

    #endregion Constructors


    #region Properties

    public override UnitType Type
    {
      get
      {
        return UnitType.Frame;
      }
    }

    public FrameAlignment Alignment
    {
      get
      {
        return _alignment;
      }
    }

    public Indents Indents
    {
      get
      {
        return _indents;
      }
    }

    /// <summary>
    /// Of the properties Frame declares, only Y has a setter.
    /// </summary>
    public float Y
    {
      get
      {
        return _y;
      }
      set
      {
        _y = value;
      }
    }

    #endregion Properties
  }
}
