/*
 * Row styling: vertical margins plus a cell pattern for each cell of a row. Table.AddRow applies
 * it to every new row while a pattern is set.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Table
{
  public class TableRowPattern
  {
    #region Members

    private VerticalMargins _margins;
    private TableCellPattern _cell;

    #endregion Members


    #region Constructors

    public TableRowPattern()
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
    /// Casts to TableRow for its cells, so other ITableRow implementations throw
    /// InvalidCastException; cells added later are not styled by this call.
    /// </summary>
    public void Apply(ITableRow row)
    {
      if (row == null)
        throw new ArgumentNullException("row");

      row.Margins = _margins;
      foreach(TableCell cell in ((TableRow)row).Cells)
        _cell.Apply(cell);
    }

    #endregion Methods
  }
}
