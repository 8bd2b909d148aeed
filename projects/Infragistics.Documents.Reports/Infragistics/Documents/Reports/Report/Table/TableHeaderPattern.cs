/*
 * Describes a table header's Repeat flag, vertical margins and cell styling, and copies them onto
 * a header through Apply.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Table
{
  public class TableHeaderPattern
  {
    #region Members

    private bool _repeat;
    private VerticalMargins _margins;
    private TableCellPattern _cell;

    #endregion Members


    #region Constructors

    public TableHeaderPattern()
    {
      _margins = new VerticalMargins();
      _cell = new TableCellPattern();
    }

    #endregion Constructors


    #region Properties

    public TableCellPattern Cell
    {
      get
      {
        return _cell;
      }
    }

    /// <summary>
    /// Copied to the header; Table shows a repeating header in every area and a non-repeating one
    /// only in the first.
    /// </summary>
    public bool Repeat
    {
      get
      {
        return _repeat;
      }
      set
      {
        _repeat = value;
      }
    }

    public VerticalMargins Margins
    {
      get
      {
        return _margins;
      }
      set
      {
        if (value == null)
          throw new ArgumentNullException();
        _margins = value;
      }
    }

    #endregion Properties


    #region Methods

    /// <summary>
    /// Casts to TableHeader to reach its cells, so another ITableHeader implementation throws
    /// InvalidCastException; only cells present at call time are styled.
    /// </summary>
    public void Apply(ITableHeader header)
    {
      if (header == null)
        throw new ArgumentNullException("header");

      header.Repeat = _repeat;
      header.Margins = _margins;
      foreach(TableCell cell in ((TableHeader)header).Cells)
        _cell.Apply(cell);
    }

    #endregion Methods
  }
}
