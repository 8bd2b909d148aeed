/*
 * Describes a table footer's Repeat flag, vertical margins and cell styling, and copies them onto
 * a footer through Apply.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Table
{
  public class TableFooterPattern
  {
    #region Members

    private bool _repeat;
    private VerticalMargins _margins;
    private TableCellPattern _cell;

    #endregion Members


    #region Constructors

    public TableFooterPattern()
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
    /// Copied to the footer; Table reserves a repeating footer in every area and a non-repeating
    /// one only where the table ends.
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
    /// Casts to TableFooter to reach its cells, so another ITableFooter implementation throws
    /// InvalidCastException; only cells present at call time are styled.
    /// </summary>
    public void Apply(ITableFooter footer)
    {
      if (footer == null)
        throw new ArgumentNullException("footer");

      footer.Repeat = _repeat;
      footer.Margins = _margins;
      foreach (TableCell cell in ((TableFooter)footer).Cells)
        _cell.Apply(cell);
    }

    #endregion Methods
  }
}
