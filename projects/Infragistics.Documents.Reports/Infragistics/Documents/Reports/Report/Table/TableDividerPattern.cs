/*
 * Describes a table divider's Inner flag, vertical margins and cell styling, and copies them onto
 * a divider through Apply.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Table
{
  public class TableDividerPattern
  {
    #region Members

    private bool _inner;
    private VerticalMargins _margins;
    private TableCellPattern _cell;

    #endregion Members


    #region Constructors

    public TableDividerPattern()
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
    /// Inner is copied to the divider; Table uses it to place the divider above or below the
    /// footer.
    /// </summary>
    public bool Inner
    {
      get
      {
        return _inner;
      }
      set
      {
        _inner = value;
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
    /// Casts to TableDivider to reach its cells, so another ITableDivider implementation throws
    /// InvalidCastException; only cells present at call time are styled.
    /// </summary>
    public void Apply(ITableDivider divider)
    {
      if (divider == null)
        throw new ArgumentNullException("divider");

      divider.Inner = _inner;
      divider.Margins = _margins;
      foreach (TableCell cell in ((TableDivider)divider).Cells)
        _cell.Apply(cell);
    }

    #endregion Methods
  }
}
