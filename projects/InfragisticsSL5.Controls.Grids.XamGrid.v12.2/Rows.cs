// Stand-in for the vendor grid's rows and cells: one row per data item, one cell per column.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	public enum RowType { DataRow, HeaderRow, FooterRow, FilterRow, AddNewRow, SummaryRow, GroupByRow, ColumnLayoutHeaderRow }

	public abstract class RowBase
	{
		/// <summary>
		/// Every row owns a cell collection that creates cells for the grid's visible columns on
		/// demand.
		/// </summary>
		internal RowBase(XamGrid grid, object data)
		{
			Grid = grid;
			Data = data;
			Cells = new CellBaseCollection(this);
		}

		internal XamGrid Grid { get; private set; }

		public object Data { get; private set; }

		public CellBaseCollection Cells { get; private set; }

		public abstract RowType RowType { get; }

		public int Index
		{
			// Finds the position by data item, so two rows over equal items both report the first
			// one. A HeaderRow gives -1 because `this as Row` is null.
			get { return Grid == null ? -1 : Grid.Rows.IndexOf(this as Row); }
		}

		public ColumnBaseCollection Columns
		{
			get { return Grid == null ? null : Grid.Columns; }
		}

		public FrameworkElement Control { get; internal set; }

		public RowsManagerBase Manager { get { return Grid == null ? null : Grid.RowsManager; } }
	}

	public class Row : RowBase
	{
		internal Row(XamGrid grid, object data) : base(grid, data)
		{
		}

		public override RowType RowType { get { return RowType.DataRow; } }

		public bool IsSelected { get; set; }

		/// <summary>
		/// Compares row instances, so a row that RowCollection has replaced is no longer active
		/// even when it holds the same item.
		/// </summary>
		public bool IsActive { get { return Grid != null && Grid.ActiveCell != null && Grid.ActiveCell.Row == this; } }
	}

	public class HeaderRow : RowBase
	{
		internal HeaderRow(XamGrid grid) : base(grid, null)
		{
		}

		public override RowType RowType { get { return RowType.HeaderRow; } }
	}

	/// <summary>The grid's data rows, one per item, made when first read.</summary>
	public class RowCollection : IEnumerable<Row>
	{
		private readonly XamGrid _grid;
		/// <summary>
		/// Caches rows by index. A cached row is reused only while the item at that index still
		/// Equals its data. Otherwise a new row is made and InitializeRow is raised again.
		/// </summary>
		private readonly Dictionary<int, Row> _rows = new Dictionary<int, Row>();

		internal RowCollection(XamGrid grid)
		{
			_grid = grid;
		}

		/// <summary>
		/// Follows the grid's items, so Count includes rows that have not been made yet.
		/// </summary>
		public int Count { get { return _grid.Items.Count; } }

		public Row this[int index]
		{
			get
			{
				object data = _grid.Items[index];
				Row row;
				if (!_rows.TryGetValue(index, out row) || !Equals(row.Data, data))
					_rows[index] = row = _grid.CreateRow(data);
				return row;
			}
		}

		public int IndexOf(Row row)
		{
			// Finds the row through its data item, so the first equal item wins, and a null row
			// gives -1.
			return row == null ? -1 : _grid.Items.IndexOf(row.Data);
		}

		/// <summary>
		/// The next read recreates each row, which raises InitializeRow again. The old rows' cells,
		/// with their providers and controls, are dropped with them.
		/// </summary>
		internal void Reset()
		{
			_rows.Clear();
		}

		public IEnumerator<Row> GetEnumerator()
		{
			// Enumerating makes every row that is not cached, which raises InitializeRow for each
			// of them.
			for (int i = 0; i < Count; i++)
				yield return this[i];
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}

	public class RowsManagerBase
	{
		internal RowsManagerBase(XamGrid grid)
		{
			Grid = grid;
		}

		internal XamGrid Grid { get; private set; }

		public ColumnLayout ColumnLayout { get; internal set; }

		public RowCollection Rows { get { return Grid.Rows; } }
	}

	public class RowsManager : RowsManagerBase
	{
		internal RowsManager(XamGrid grid) : base(grid)
		{
			// Each manager has a single header row. Its cells are what the DataGrid's column
			// headers point at.
			HeaderRow = new HeaderRow(grid);
		}

		public HeaderRow HeaderRow { get; private set; }
	}

	public abstract class CellBase
	{
		internal CellBase(RowBase row, Column column)
		{
			Row = row;
			Column = column;
		}

		public RowBase Row { get; private set; }

		public Column Column { get; private set; }

		public CellControlBase Control { get; internal set; }

		public Style Style { get; set; }

		public bool IsActive
		{
			get { return Row.Grid != null && Row.Grid.ActiveCell == this; }
			set
			{
				// Without a grid there is nothing to change. Setting false clears the active cell
				// only when it is this cell, so deactivating any other cell does nothing.
				if (Row.Grid == null)
					return;
				if (value)
					Row.Grid.ActiveCell = this;
				else if (Row.Grid.ActiveCell == this)
					Row.Grid.ActiveCell = null;
			}
		}

		public bool IsSelected { get; set; }
	}

	public class Cell : CellBase
	{
		internal Cell(RowBase row, Column column) : base(row, column)
		{
		}

		/// <summary>The data item's value of the column's key.</summary>
		public object Value
		{
			get
			{
				object data = Row.Data;
				// Reads the public property whose name is the column key through reflection. For
				// key "Name" it returns data.Name. The result is null when the data, column, key
				// or property is missing.
				PropertyInfo property = data == null || Column == null || Column.Key == null ? null : data.GetType().GetProperty(Column.Key);
				return property != null ? property.GetValue(data, null) : null;
			}
		}

		public bool IsEditing { get; internal set; }

		/// <summary>
		/// ProviderColumn creates this the first time it renders the cell and reuses it after that.
		/// </summary>
		internal ColumnContentProviderBase Provider { get; set; }

		/// <summary>
		/// Set while the cell is edited through a provider column, and cleared when the edit ends.
		/// </summary>
		internal FrameworkElement Editor { get; set; }

		public Style EditorStyleResolved { get { return Column == null ? null : Column.EditorStyle; } }
	}

	public class HeaderCell : CellBase
	{
		internal HeaderCell(RowBase row, Column column) : base(row, column)
		{
		}
	}

	public class CellBaseCollection : IEnumerable<CellBase>
	{
		private readonly RowBase _row;
		/// <summary>
		/// Cells are cached by Column instance. A cell stays cached even after its column is
		/// hidden, so showing the column again brings back the same cell.
		/// </summary>
		private readonly Dictionary<Column, CellBase> _cells = new Dictionary<Column, CellBase>();

		internal CellBaseCollection(RowBase row)
		{
			_row = row;
		}

		private IEnumerable<Column> ColumnsOfRow
		{
			// A row's cells follow the visible leaf columns. A row without a grid has none.
			get { return _row.Columns == null ? Enumerable.Empty<Column>() : _row.Columns.AllVisibleChildColumns; }
		}

		public int Count { get { return ColumnsOfRow.Count(); } }

		/// <summary>
		/// The index counts visible columns only. An index out of range makes ElementAt throw.
		/// </summary>
		public CellBase this[int index] { get { return this[ColumnsOfRow.ElementAt(index)]; } }

		/// <summary>
		/// An unknown key yields a null column, which the column indexer turns into a null cell.
		/// </summary>
		public CellBase this[string key] { get { return this[ColumnsOfRow.FirstOrDefault(c => c.Key == key)]; } }

		public CellBase this[Column column]
		{
			get
			{
				if (column == null)
					return null;
				CellBase cell;
				if (!_cells.TryGetValue(column, out cell))
					_cells[column] = cell = _row is HeaderRow ? (CellBase)new HeaderCell(_row, column) : new Cell(_row, column);
				return cell;
			}
		}

		public IEnumerator<CellBase> GetEnumerator()
		{
			return ColumnsOfRow.Select(c => this[c]).GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
