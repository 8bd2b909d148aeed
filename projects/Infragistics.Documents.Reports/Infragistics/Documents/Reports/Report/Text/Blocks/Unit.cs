/*
 * Abstract layout unit: a Block that also carries a style, a hyperlink and an extra width, with
 * Type naming the concrete kind. Reset does nothing here, and subclasses may override it.
 */
using System;

using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Text.Blocks
{
  abstract class Unit : Block
  {
    #region Members

    protected Style _style;
    protected Hyperlink _hyperlink;
    /// <summary>
    /// Settable separately from Width and starts at 0.
    /// </summary>
    protected float _extraWidth;

    #endregion Members


    #region Constructors

    public Unit(Style style, Hyperlink hyperlink)
    {
      _style = style;
      _hyperlink = hyperlink;
    }

    #endregion Constructors


    #region Properties

    public float ExtraWidth
    {
      get
      {
        return _extraWidth;
      }
      set
      {
        _extraWidth = value;
      }
    }

    public Hyperlink Hyperlink
    {
      get
      {
        return _hyperlink;
      }
    }

    public Style Style
    {
      get
      {
        return _style;
      }
    }

    public abstract UnitType Type
    {
      get;
    }

    #endregion Properties


    #region Methods

    public virtual void Reset()
    {
    }

    #endregion Methods
  }
}
