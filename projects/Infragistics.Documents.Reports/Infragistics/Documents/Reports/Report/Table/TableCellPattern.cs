/*
 * Holds cell styling (alignment, borders, horizontal margins, paddings and background) and copies
 * it onto a cell through Apply; the header, footer, divider and row patterns each use one for all
 * their cells.
 */
using System;

using Infragistics.Documents.Reports.Graphics;

namespace Infragistics.Documents.Reports.Report.Table
{
  public class TableCellPattern
  {
    #region Members

    private ContentAlignment _alignment;
    private Borders _borders;
    private HorizontalMargins _margins;
    private Paddings _paddings;
    private Background _background;

    #endregion Members


    #region Constructors

    public TableCellPattern()
    {
      _alignment = new ContentAlignment();
      _borders = new Borders();
      _margins = new HorizontalMargins();
    }

    #endregion Constructors


    #region Properties

    /// <summary>
    /// Alignment and Borders reject null, so Apply never passes null for them; Margins accepts
    /// null.
    /// </summary>
    public ContentAlignment Alignment
    {
      get
      {
        return _alignment;
      }
      set
      {
        if (value == null)
          throw new ArgumentNullException();
        _alignment = value;
      }
    }

    /// <summary>
    /// Background and Paddings are created on first read; if never read, Apply assigns null for
    /// them.
    /// </summary>
    public Background Background
    {
      get
      {
        if (_background == null)
          _background = new Background();
        return _background;
      }
      set
      {
        _background = value;
      }
    }
    
    public Borders Borders
    {
      get
      {
        return _borders;
      }
      set
      {
        if (value == null)
          throw new ArgumentNullException();
        _borders = value;
      }
    }

    public Paddings Paddings
    {
      get
      {
        if (_paddings == null)
          _paddings = new Paddings();
        return _paddings;
      }
      set
      {
        _paddings = value;
      }
    }
    
    public HorizontalMargins Margins
    {
      get
      {
        return _margins;
      }
      set
      {
        _margins = value;
      }
    }

    #endregion Properties


    #region Methods

    /// <summary>
    /// Sets all five cell settings, replacing what the cell had, including with null where a lazily
    /// created setting was never read.
    /// </summary>
    public void Apply(ITableCell cell)
    {
      if (cell == null)
        throw new ArgumentNullException("cell");

      cell.Alignment = _alignment;
      cell.Borders = _borders;
      cell.Margins = _margins;
      cell.Paddings = _paddings;
      cell.Background = _background;
    }

    #endregion Methods
  }
}
