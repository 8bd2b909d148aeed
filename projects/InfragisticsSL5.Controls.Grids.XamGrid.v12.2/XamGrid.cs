// Stand-in for the vendor's XamGrid on WPF's DataGrid: rows over the items, columns by key, the active cell,
// editing through the columns' content providers, and the events the code handles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Infragistics.Controls.Grids.Primitives;

namespace Infragistics.Controls.Grids
{
	/// <summary>
	/// Keeps its own column and row model beside the DataGrid's. Columns is the source and is
	/// mirrored into base.Columns. A DataGrid column finds its model column back through
	/// SortMemberPath, which holds the key. The DataGrid's current-cell, sorting, double-click and
	/// editing events are translated into this grid's ActiveCell and its own events.
	/// </summary>
	public class XamGrid : DataGrid
	{
		/// <summary>
		/// Shared by all grids and keyed by name. Registering the same name again replaces the
		/// earlier manager.
		/// </summary>
		private static readonly Dictionary<string, ResourceManager> Resources = new Dictionary<string, ResourceManager>();
		/// <summary>
		/// Set through ActiveCell, and set to null directly when the items change.
		/// </summary>
		private CellBase _activeCell;
		/// <summary>
		/// Columns are generated only once the template is applied, and after that whenever the
		/// items source changes.
		/// </summary>
		private bool _templated;

		public XamGrid()
		{
			Columns = new ColumnBaseCollection();
			// Any change to the collection rebuilds all of the DataGrid's columns.
			Columns.CollectionChanged += (s, e) => SyncColumns();
			Rows = new RowCollection(this);
			RowsManager = new RowsManager(this);
			FillerColumnSettings = new FillerColumnSettings();
			SortingSettings = new SortingSettings();
			FilteringSettings = new FilteringSettings();
			GroupBySettings = new GroupBySettings();
			SummaryRowSettings = new SummaryRowSettings();
			SelectionSettings = new SelectionSettings();
			EditingSettings = new EditingSettings();
			PagerSettings = new PagerSettings();
			// The DataGrid never generates its own columns. The hiding property below decides
			// whether GenerateColumns makes model columns instead.
			base.AutoGenerateColumns = false;
			AutoGenerateColumns = true;
			// the grid shows no add-new row (WPF's shows one by default)
			CanUserAddRows = false;
			// These three handlers link the DataGrid's current cell and edit cycle to ActiveCell
			// and the grid's edit events.
			CurrentCellChanged += (s, e) => OnCurrentCellChanged();
			PreparingCellForEdit += OnPreparingCellForEdit;
			CellEditEnding += OnCellEditEnding;
		}

		public event EventHandler<EventArgs> ActiveCellChanged;

		public event EventHandler<CellClickedEventArgs> CellDoubleClicked;

		public event EventHandler<CellClickedEventArgs> CellClicked;

		public event EventHandler<InitializeRowEventArgs> InitializeRow;

		public event EventHandler<SortingCancellableEventArgs> ColumnSorting;

		public event EventHandler<CellControlAttachedEventArgs> CellControlAttached;

		public event EventHandler<EditingCellEventArgs> CellEnteredEditMode;

		public event EventHandler<ExitEditingCellEventArgs> CellExitingEditMode;

		public new ColumnBaseCollection Columns { get; }

		public RowCollection Rows { get; }

		public RowsManager RowsManager { get; private set; }

		public new bool AutoGenerateColumns { get; set; }

		public Visibility HeaderVisibility
		{
			// Reads Visible when column headers are shown, alone or together with row headers.
			// Setting Visible shows only column headers.
			get { return HeadersVisibility.HasFlag(DataGridHeadersVisibility.Column) ? Visibility.Visible : Visibility.Collapsed; }
			set { HeadersVisibility = value == Visibility.Visible ? DataGridHeadersVisibility.Column : DataGridHeadersVisibility.None; }
		}

		public new RowHeight RowHeight
		{
			// The DataGrid's unset row height is NaN, which reads as 0.
			get { return new RowHeight(double.IsNaN(base.RowHeight) ? 0 : base.RowHeight); }
			set { base.RowHeight = value.Value; }
		}

		public bool IsAlternateRowsEnabled
		{
			// Alternation uses two values. A count of 1 reads as false.
			get { return AlternationCount > 1; }
			set { AlternationCount = value ? 2 : 0; }
		}

		public FillerColumnSettings FillerColumnSettings { get; set; }

		public SortingSettings SortingSettings { get; set; }

		public FilteringSettings FilteringSettings { get; set; }

		public GroupBySettings GroupBySettings { get; set; }

		public SummaryRowSettings SummaryRowSettings { get; set; }

		public new SelectionSettings SelectionSettings { get; set; }

		public EditingSettings EditingSettings { get; set; }

		public PagerSettings PagerSettings { get; set; }

		public Style HeaderStyle { get; set; }

		public ScrollBar HorizontalScrollBar { get; protected set; }

		public ScrollBar VerticalScrollBar { get; protected set; }

		/// <summary>The active cell; setting it makes its row current and raises ActiveCellChanged.</summary>
		public CellBase ActiveCell
		{
			get { return _activeCell; }
			set
			{
				if (_activeCell == value)
					return;
				// _activeCell is assigned before CurrentCell. The CurrentCellChanged raised next
				// leads back to this setter, which then finds the same cached cell and returns at
				// the equality check.
				_activeCell = value;
				// A null cell, or one whose row has no data, leaves the DataGrid's current cell
				// where it is.
				if (value != null && value.Row.Data != null)
					CurrentCell = new DataGridCellInfo(value.Row.Data, base.Columns.FirstOrDefault(c => (string)c.SortMemberPath == value.Column.Key));
				var handler = ActiveCellChanged;
				if (handler != null)
					handler(this, EventArgs.Empty);
			}
		}

		public object ActiveItem
		{
			get { return _activeCell == null ? null : _activeCell.Row.Data; }
			set
			{
				// Activates the item's cell in the first visible column. An unknown item, or a
				// grid with no visible columns, clears the active cell.
				int index = Items.IndexOf(value);
				Row row = index < 0 ? null : Rows[index];
				Column column = Columns.AllVisibleChildColumns.FirstOrDefault();
				ActiveCell = row == null || column == null ? null : row.Cells[column];
			}
		}

		public static void RegisterResources(string name, Assembly assembly)
		{
			Resources[name] = new ResourceManager(name, assembly);
		}

		public static void UnregisterResources(string name)
		{
			Resources.Remove(name);
		}

		public void InvalidateScrollPanel(bool resetScrollPosition)
		{
			InvalidateVisual();
		}

		public void EnterEditMode()
		{
			// Edits the DataGrid's current cell, which setting ActiveCell moves.
			BeginEdit();
		}

		public void ScrollCellIntoView(CellBase cell)
		{
			// Scrolls to the cell's row by its data item. A null cell is ignored.
			if (cell != null)
				ScrollIntoView(cell.Row.Data);
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();
			_templated = true;
			// Covers an ItemsSource set before the template was applied. Sources set later go
			// through OnItemsSourceChanged.
			GenerateColumns(ItemsSource);
		}

		protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
		{
			base.OnItemsSourceChanged(oldValue, newValue);
			if (_templated)
				GenerateColumns(newValue);
		}

		/// <summary>Makes columns from the items' type when the grid lays out (its XAML attributes are all set by then) or gets other items later.</summary>
		private void GenerateColumns(IEnumerable items)
		{
			// Runs only while the grid has no columns. User-defined or earlier generated columns
			// stay, even when the new items are of another type.
			if (AutoGenerateColumns && Columns.Count == 0 && items != null)
			{
				// the columns come from the items' type (a paged collection holds no item before its first page loads)
				Type itemType = items.GetType().GetInterfaces()
					.Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>))
					.Select(i => i.GetGenericArguments()[0]).FirstOrDefault(t => t != typeof(object));
				if (itemType == null)
				{
					object first = items.Cast<object>().FirstOrDefault();
					itemType = first == null ? null : first.GetType();
				}
				// Makes one text column per public property, with the property name as both key
				// and header. Each Add raises CollectionChanged, so SyncColumns runs once per
				// column.
				if (itemType != null)
					foreach (PropertyInfo property in itemType.GetProperties())
						Columns.Add(new TextColumn { Key = property.Name, HeaderText = property.Name });
			}
		}

		protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
		{
			base.OnItemsChanged(e);
			// Cached rows and the active cell can refer to items that have moved. Setting the
			// field directly clears the active cell without raising ActiveCellChanged.
			_activeCell = null;
			Rows.Reset();
		}

		internal Row CreateRow(object item)
		{
			var row = new Row(this, item);
			// InitializeRow is raised every time a row object is made, including after each reset
			// of the row cache.
			var handler = InitializeRow;
			if (handler != null)
				handler(this, new InitializeRowEventArgs { Row = row });
			return row;
		}

		protected override void OnSorting(DataGridSortingEventArgs eventArgs)
		{
			if (!SortingSettings.AllowSorting)
			{
				// Marking the event handled stops the DataGrid's default sort.
				eventArgs.Handled = true;
				return;
			}
			var handler = ColumnSorting;
			if (handler != null)
			{
				var args = new SortingCancellableEventArgs
				{
					Column = Columns.AllColumns[eventArgs.Column.SortMemberPath]
				};
				handler(this, args);
				if (args.Cancel)
				{
					eventArgs.Handled = true;
					return;
				}
			}
			base.OnSorting(eventArgs);
		}

		protected override void OnMouseDoubleClick(System.Windows.Input.MouseButtonEventArgs e)
		{
			base.OnMouseDoubleClick(e);
			var handler = CellDoubleClicked;
			// Reports the active cell rather than a cell found from the mouse position, and only
			// when that cell is a data cell.
			if (handler != null && _activeCell is Cell)
				handler(this, new CellClickedEventArgs { Cell = (Cell)_activeCell });
		}

		/// <summary>Mirrors the grid's columns into the DataGrid's own, bound by key, each header in a HeaderCellControl over its header cell.</summary>
		private void SyncColumns()
		{
			// Every DataGrid column is replaced with a new one, so state kept on the old columns,
			// such as widths the user dragged, is lost.
			base.Columns.Clear();
			foreach (Column column in Columns.AllVisibleChildColumns)
			{
				// Only an editable column with a content provider is shown through ProviderColumn.
				// Every other column becomes bound text, with the column's converter applied.
				DataGridColumn shown = column is EditableColumn && column.CreateContentProvider() != null
					? (DataGridColumn)new ProviderColumn(this, column)
					: new TextCellColumn(this) { Binding = new Binding(column.Key) { Converter = column.ValueConverter } };
				// The header's Cell is the header row's cell for this column, so
				// HeaderCellControl.Column finds the model column.
				shown.Header = new HeaderCellControl { Cell = RowsManager.HeaderRow.Cells[column], Content = column.HeaderText ?? column.Key, Style = HeaderStyle };
				// The key is stored here because CellOf, ActiveCell and OnSorting all find the
				// model column through SortMemberPath.
				shown.SortMemberPath = column.Key;
				shown.IsReadOnly = column.IsReadOnly;
				shown.MinWidth = column.MinimumWidth;
				if (column.MaximumWidth > 0)
					shown.MaxWidth = column.MaximumWidth;
				if (column.Width.HasValue)
					shown.Width = column.Width.Value.WidthType == ColumnWidthType.Star
						? new DataGridLength(column.Width.Value.Value, DataGridLengthUnitType.Star)
						: new DataGridLength(column.Width.Value.Value);
				base.Columns.Add(shown);
			}
		}

		internal Cell CellOf(object item, DataGridColumn column)
		{
			// Maps a DataGrid item and column to the cached model cell. The row comes from the
			// item's position and the column from the key. If either is missing, the result is
			// null. Data rows always make Cell objects.
			int index = Items.IndexOf(item);
			Row row = index < 0 ? null : Rows[index];
			Column own = column == null ? null : Columns.AllColumns[column.SortMemberPath];
			return row == null || own == null ? null : (Cell)row.Cells[own];
		}

		private void OnCurrentCellChanged()
		{
			// An invalid current cell, or one without a model cell, leaves ActiveCell unchanged.
			Cell cell = CurrentCell.IsValid ? CellOf(CurrentCell.Item, CurrentCell.Column) : null;
			if (cell != null)
				ActiveCell = cell;
		}

		private void OnPreparingCellForEdit(object sender, DataGridPreparingCellForEditEventArgs e)
		{
			Cell cell = CellOf(e.Row.Item, e.Column);
			if (cell == null)
				return;
			ActiveCell = cell;
			// IsEditing stays true until CellEditEnding completes without being canceled.
			cell.IsEditing = true;

			var handler = CellEnteredEditMode;
			if (handler != null)
				handler(this, new EditingCellEventArgs { Cell = cell, Editor = cell.Editor ?? e.EditingElement as FrameworkElement });
		}

		private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
		{
			Cell cell = CellOf(e.Row.Item, e.Column);
			if (cell == null)
				return;

			var args = new ExitEditingCellEventArgs
			{
				Cell = cell,
				Editor = cell.Editor ?? e.EditingElement,
				EditingCanceled = e.EditAction == DataGridEditAction.Cancel,
				NewValue = cell.Provider != null ? cell.Provider.ResolveValueFromEditor(cell) : null
			};
			var handler = CellExitingEditMode;
			if (handler != null)
				handler(this, args);
			if (args.Cancel)
			{
				// Canceling the DataGrid's edit-ending keeps the cell in edit mode with its
				// editor.
				e.Cancel = true;
				return;
			}

			// A handler's changes to EditingCanceled and NewValue decide whether anything is
			// written.
			if (!args.EditingCanceled && args.NewValue != null && cell.Column.Key != null)
			{
				PropertyInfo property = cell.Row.Data.GetType().GetProperty(cell.Column.Key);
				// The value is written only when its type fits the property. For example, an int
				// property given the string "5" is left unchanged.
				if (property != null && property.CanWrite && property.PropertyType.IsInstanceOfType(args.NewValue))
					property.SetValue(cell.Row.Data, args.NewValue, null);
			}
			cell.IsEditing = false;
			cell.Editor = null;
		}
	}

	/// <summary>Shows a column's values as text, each cell in a cell control that knows its cell (as the grid's cells all are).</summary>
	internal class TextCellColumn : DataGridTextColumn
	{
		private readonly XamGrid _grid;

		internal TextCellColumn(XamGrid grid)
		{
			_grid = grid;
		}

		protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
		{
			// Wraps the DataGrid's text element in a CellControl tied to the model cell, so text
			// cells also reach the element that shows them.
			Cell own = _grid.CellOf(dataItem, this);
			var control = new CellControl { Content = base.GenerateElement(cell, dataItem), Cell = own };
			if (own != null)
				own.Control = control;
			return control;
		}
	}

	/// <summary>Shows a column's cells through the elements its content provider makes.</summary>
	internal class ProviderColumn : DataGridColumn
	{
		private readonly XamGrid _grid;
		private readonly Column _column;

		internal ProviderColumn(XamGrid grid, Column column)
		{
			_grid = grid;
			_column = column;
		}

		private Cell CellOf(object item)
		{
			Cell cell = _grid.CellOf(item, this);
			// The provider is made once per cell and reused for both display and editing.
			if (cell != null && cell.Provider == null)
				cell.Provider = _column.CreateContentProvider();
			return cell;
		}

		protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
		{
			Cell own = CellOf(dataItem);
			if (own == null)
				return null;
			FrameworkElement element = own.Provider.ResolveDisplayElement(own, new Binding(_column.Key));
			own.Provider.AdjustDisplayElement(own);
			return element;
		}

		protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
		{
			Cell own = CellOf(dataItem);
			if (own == null)
				return null;
			// The editor is sized from the DataGrid cell's actual size. It is kept on the cell for
			// the edit events and cleared when the edit ends.
			own.Editor = own.Provider.ResolveEditor(own, own.Value, cell.ActualWidth, cell.ActualHeight);
			return own.Editor;
		}
	}
}
