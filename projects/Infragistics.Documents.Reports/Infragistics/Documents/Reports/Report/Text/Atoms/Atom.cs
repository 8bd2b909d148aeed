/*
 * Base for text atoms. Each keeps the style and hyperlink it was built with, and each subclass
 * names its kind through Type.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Text.Atoms
{
  abstract class Atom
  {
    #region Members

    protected Style _style;
    protected Hyperlink _hyperlink;

    #endregion Members
    

    #region Constructors
    
    public Atom(Style style, Hyperlink hyperlink)
    {
      _style = style;
      _hyperlink = hyperlink;
    }

    #endregion Constructors


    #region Properties

    public Hyperlink Hyperlink
    {
      get
      {
        return _hyperlink;
      }
    }

    /// <summary>
    /// Each subclass returns a fixed kind, so callers can branch on it without type tests.
    /// </summary>
    public abstract AtomType Type
    {
      get;
    }

    public Style Style
    {
      get
      {
        return _style;
      }
    }

    #endregion Properties
  }
}
