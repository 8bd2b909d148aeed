/*
 * Bundles the styling of a whole table: header, footer, divider and row patterns plus table
 * borders, margins, paddings and background. Apply pushes it onto a table, and Table.AddRow reuses
 * the row pattern for rows added afterwards.
 */
using System;

namespace Infragistics.Documents.Reports.Report.Table
{
  public class TablePattern
  {
    #region Members

    private TableHeaderPattern _header;
    private TableFooterPattern _footer;
    private TableDividerPattern _divider;
    private Borders _borders;
    private Margins _margins;
    private Paddings _paddings;
    private Background _background;
    private TableRowPattern _row;

    #endregion Members


    #region Constructors

    /// <summary>
    /// Margins, paddings and background are not created here. Their getters create them on first
    /// read, and until then Apply assigns null for them.
    /// </summary>
    public TablePattern()
    {
      _header = new TableHeaderPattern();
      _footer = new TableFooterPattern();
      _divider = new TableDividerPattern();
      _borders = new Borders();
      _row = new TableRowPattern();
    }

    #endregion Constructors


    #region Properties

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

    /// <summary>
    /// Borders rejects null, so Apply always hands the table a borders object.
    /// </summary>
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

    public TableDividerPattern Divider
    {
      get
      {
        return _divider;
      }
    }

    public TableFooterPattern Footer
    {
      get
      {
        return _footer;
      }
    }

    public TableHeaderPattern Header
    {
      get
      {
        return _header;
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

    public TableRowPattern Row
    {
      get
      {
        return _row;
      }
    }

    public Margins Margins
    {
      get
      {
        if (_margins == null)
          _margins = new Margins();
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
    /// On Table, reading Header, Footer and Divider creates each section, so applying a pattern
    /// makes all three exist. The cast to Table for its rows means other ITable implementations
    /// throw InvalidCastException.
    /// </summary>
    public void Apply(ITable table)
    {
      if (table == null)
        throw new ArgumentNullException("table");

      _header.Apply(table.Header);
      _footer.Apply(table.Footer);
      _divider.Apply(table.Divider);
      table.Borders = _borders;
      table.Margins = _margins;
      table.Paddings = _paddings;
      table.Background = _background;
      foreach(TableRow row in ((Table)table).Rows)
        _row.Apply(row);
    }
    
    #endregion Methods
  }
}
