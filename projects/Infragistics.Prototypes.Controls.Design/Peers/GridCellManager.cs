/*
 * Tracks a current position inside a designer grid model and turns keyboard, mouse and editing
 * commands into moves of that position or into row and column inserts and deletes. The position is
 * a GridCellState in which row -1 is the header row and IsRow marks a whole-row selection; the
 * navigation methods read and replace CurrentState. Model objects come from Control, while
 * on-screen elements are found by mapping Control to its CustomXamGrid through Helper.ToVisual, so
 * position checks, scrolling and inline editing only succeed once that visual grid exists.
 * Commands that change the grid receive a doTx callback and run their change inside it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Controls.Grids;
using Infragistics.Controls.Grids.Primitives;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Controls.Design.Services;
using Infragistics.Prototypes.Controls.Views.Bindings;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views.Controls;
using Grid = Infragistics.Prototypes.Model.Views.Controls.Grid;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
	/// <summary>
	/// Handles basic grid cell operations.
	/// </summary>
	public class GridCellManager : CellManagerBase<Grid, GridCellState>
	{
		#region Constructor

		public GridCellManager(Grid control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
			: base(control, helper, factory)
		{
			// Starts with no position until MoveTo or MoveToPosition sets one.
			CurrentState = GridCellState.Invalid;
		}

		#endregion Constructor

		#region Properties

		public override bool DisplayCellControlsOnParent { get { return true; } }

		/// <summary>
		/// True only when the current position maps to a realized visual element, so a state that
		/// is in range for the model still reports false before the visual grid exists.
		/// </summary>
		public override bool HasCurrentCell { get { return this.IsValidPosition(); } }

		/// <summary>
		/// Borders are hidden only for a grid with no columns.
		/// </summary>
		public override bool HideCellBorders { get { return Control.Columns.Count == 0; } }

		/// <summary>
		/// The helper maps the model to its visual; the cast expects that visual to be a
		/// CustomXamGrid.
		/// </summary>
		private CustomXamGrid GridVisual { get { return (CustomXamGrid)this.Helper.ToVisual(this.Control); } }

		private GridCell CurrentGridCell
		{
			get
			{
				// A whole-row selection has no single cell.
				if (this.CurrentState.IsRow)
					return null;

				// Row -1 selects from the header row's cells, any other row indexes Rows directly.
				return this.IsEditingHeader ? this.Control.HeaderRow.Cells[this.CurrentState.Column] : this.Control.Rows[this.CurrentState.Row].Cells[this.CurrentState.Column];
			}
		}

		private bool IsEditingHeader { get { return this.CurrentState.Row == -1; } }

		#endregion Properties

		#region Methods

		#region Activate

		public override void Activate()
		{
			base.Activate();

			// ensure that scrollbars are displayed after restoring from the design time
			var gridVisual = this.Helper.ToVisual(this.Control) as XamGrid;
			if (gridVisual != null)
				this.Helper.ActivateScrollbars(this.Control, x => ((CustomXamGrid)x).GetScrollHost());
		}

		#endregion Activate

		public override ResizeDirections GetResizeDirections()
		{
			// A selected row can only be resized horizontally; a cell can be resized in all
			// directions.
			return this.CurrentState.IsRow ? ResizeDirections.Horizontal : ResizeDirections.All;
		}

		#region CanDeleteCurrent

		public override bool CanDeleteCurrent()
		{
			// Columns are deleted from a header cell and rows from a whole-row selection of a body
			// row, and at least one of each must remain; DeleteCurrent repeats these same tests.
			return (this.IsEditingHeader && !this.CurrentState.IsRow && this.Control.Columns.Count > 1) ||
					(this.CurrentState.IsRow && !this.IsEditingHeader && this.Control.Rows.Count > 1);
		}

		#endregion CanDeleteCurrent

		#region DeleteCurrent

		public override bool DeleteCurrent()
		{
			if (this.IsEditingHeader && !this.CurrentState.IsRow && this.Control.Columns.Count > 1)
			{
				int column = this.CurrentState.Column;

				// When the last column is removed the position first steps left so it stays in
				// range: with 3 columns and column 2 current, the state moves to column 1 and then
				// column 2 is removed.
				if (column == this.Control.Columns.Count - 1)
					CurrentState = CurrentState.MoveLeft();

				this.Control.RemoveColumn(column);
			}
			else if (this.CurrentState.IsRow && !this.IsEditingHeader && this.Control.Rows.Count > 1)
			{
				int row = this.CurrentState.Row;

				// Same adjustment for the last row: with 4 rows and row 3 selected, the state
				// moves to row 2 before row 3 is removed.
				if (row == this.Control.Rows.Count - 1)
					CurrentState = CurrentState.MoveUp();

				this.Control.RemoveRow(row);
			}
			else
				return false;

			return true;
		}

		#endregion DeleteCurrent

		#region GetInsertDirections

		public override CellDirections GetInsertDirections()
		{
			// A whole-row selection can only add a row below; a cell can also add columns on
			// either side. Example: a header cell gives Down|Left|Right, a body cell also gets Up.
			CellDirections directions = this.CurrentState.IsRow ? CellDirections.Down : CellDirections.Down | CellDirections.Left | CellDirections.Right;

			// Nothing is inserted above the header row.
			if (!this.IsEditingHeader)
			{
				directions |= CellDirections.Up;
			}

			return directions;
		}

		#endregion GetInsertDirections

		#region CanInsertCell

		public override bool CanInsertCell(CellDirections direction)
		{
			// HasFlag on a combined value passes only if every bit in it is allowed.
			return this.GetInsertDirections().HasFlag(direction);
		}

		#endregion CanInsertCell

		#region MoveToStart

		public override bool MoveToStart()
		{
			return false;
		}

		#endregion MoveToStart

		#region MoveTo

		public override bool MoveTo(Infragistics.Models.Data.DataObject model)
		{
			// A cell uses its row and column indexes; a row is selected as a whole with column -1.
			if (model is GridCell)
			{
				var gridCell = (GridCell)model;
				this.CurrentState = new GridCellState(gridCell.Row.Index, gridCell.Column.Index);
				return true;
			}

			if (model is GridRow)
			{
				var gridRow = (GridRow)model;
				this.CurrentState = new GridCellState(gridRow.Index, -1);
				return true;
			}

			return false;
		}

		#endregion MoveTo

		#region MoveLeft

		public override bool MoveLeft()
		{
			// No horizontal moves while a whole row is selected.
			if (this.CurrentState.IsRow)
				return false;

			if (this.CurrentState.Column > 0)
			{
				this.CurrentState = this.CurrentState.MoveLeft();
				return true;
			}

			// At column 0 the position wraps to the last column of the previous row; the Row > 0
			// test means it never wraps from row 0 into the header row.
			if (this.CurrentState.Row > 0)
			{
				this.CurrentState = this.CurrentState.MoveTo(this.CurrentState.Row - 1, this.Control.Columns.Count - 1);
				return true;
			}

			return false;
		}

		#endregion MoveLeft

		#region MoveRight

		/// <summary>
		/// Mirrors MoveRight without changing state, so HandleTab can choose between moving and
		/// inserting.
		/// </summary>
		public override bool CanMoveRight()
		{
			if (this.CurrentState.IsRow)
				return false;

			if (this.CurrentState.Column < this.Control.Columns.Count - 1)
				return true;

			// At the last column a move is still possible by wrapping to the next row, including
			// from the header row (-1) to row 0.
			if (this.CurrentState.Row < this.Control.Rows.Count - 1)
				return true;

			return false;
		}

		/// <summary>
		/// Also true on the header row (-1) whenever any body row exists; unlike CanMoveRight it
		/// ignores IsRow.
		/// </summary>
		public override bool CanMoveDown()
		{
			if (this.CurrentState.Row < this.Control.Rows.Count - 1)
				return true;

			return false;
		}

		public override bool MoveRight()
		{
			if (this.CurrentState.IsRow)
				return false;

			if (this.CurrentState.Column < this.Control.Columns.Count - 1)
			{
				this.CurrentState = this.CurrentState.MoveRight();
				return true;
			}

			if (this.CurrentState.Row < this.Control.Rows.Count - 1)
			{
				// Wraps to column 0 of the next row.
				this.CurrentState = this.CurrentState.MoveTo(this.CurrentState.Row + 1, 0);
				return true;
			}

			return false;
		}

		#endregion MoveRight

		#region MoveUp

		public override bool MoveUp()
		{
			// Any row from 0 upward can move up, so row 0 moves onto the header row (-1); the
			// header row itself cannot move up.
			if (this.CurrentState.Row >= 0)
			{
				this.CurrentState = this.CurrentState.MoveUp();
				return true;
			}

			return false;
		}

		#endregion MoveUp

		#region MoveDown

		public override bool MoveDown()
		{
			if (this.CurrentState.Row < this.Control.Rows.Count - 1)
			{
				this.CurrentState = this.CurrentState.MoveDown();
				return true;
			}

			return false;
		}

		#endregion MoveDown

		#region HandleTab

		/// <summary>
		/// Tab moves forward and grows the grid when it runs out of cells: on the last header
		/// column it appends a column, otherwise it moves right (wrapping rows), and past the last
		/// body cell it adds a row. Returns false without calling doTx while a whole row is
		/// selected.
		/// </summary>
		public override bool HandleTab(Action<string, Action> doTx)
		{
			GridCell gridCell = this.CurrentGridCell;
			if (gridCell == null)
				return false;

			if (this.IsEditingHeader && gridCell.Column.Index == this.Control.Columns.Count - 1)
				doTx(SR.TransactionInsertCell, () => this.InsertCell(CellDirections.Right));
			else if (this.CanMoveRight())
				doTx(SR.TransactionSwitchCell, () => this.MoveRight());
			else
				doTx(SR.TransactionInsertCell, () =>
				{
					this.InsertCell(CellDirections.Down);
					// On the last row InsertCell(Down) inserts at the end, and the state is then
					// put on column 0 of that new last row.
					this.CurrentState = this.CurrentState.MoveTo(this.Control.Rows.Count - 1, 0);
				});

			return true;
		}

		#endregion HandleTab

		#region InsertCell

		public override bool InsertCell(CellDirections direction)
		{
			// Fails for any direction GetInsertDirections disallows, including Up on the header
			// row.
			if (!this.CanInsertCell(direction))
				return false;

			if (direction == CellDirections.Right || direction == CellDirections.Left)
			{
				// Left inserts at the current index, pushing the current column right; Right
				// inserts after it. The state follows the new column: from column 2, Left gives
				// column 2 and Right gives column 3.
				int newIndex = direction == CellDirections.Right ? this.CurrentState.Column + 1 : this.CurrentState.Column;
				this.Control.InsertColumn(newIndex);
				this.CurrentState = new GridCellState(this.CurrentState.Row, newIndex);
			}
			else if (direction == CellDirections.Up || direction == CellDirections.Down)
			{
				// Rows work the same way: from row 3, Down inserts and selects row 4, Up inserts
				// and selects row 3.
				int newIndex = direction == CellDirections.Down ? this.CurrentState.Row + 1 : this.CurrentState.Row;
				this.Control.InsertRow(newIndex);
				this.CurrentState = new GridCellState(newIndex, this.CurrentState.Column);
			}

			return true;
		}

		#endregion InsertCell

		#region MoveToPosition

		public override bool MoveToPosition(Point point, Action<string, Action> doTx)
		{

			// Hits are checked in the order VisualHitTest returns them; elements that are not cell
			// controls are skipped.
			foreach (System.Windows.UIElement hit in this.Helper.VisualHitTest(point))
			{
				var cellControl = hit as CellControlBase;
				if (cellControl != null)
				{
					// A cell that belongs to a different XamGrid clears the position instead of
					// selecting it.
					if (cellControl.FindVisualAncestorByType<XamGrid>() != this.GridVisual)
						return this.MoveToPositionNoItemHit();

					if (cellControl.Cell == null)
						return false;

					// The column index is looked up in the visual grid's Columns; if it is not
					// found, the next hit is tried.
					int column = this.GridVisual.Columns.IndexOf(cellControl.Cell.Column);
					if (column > -1)
					{
						int row = cellControl.Cell.Row.Index;
						MoveTo(row, column);
						return true;
					}
				}
			}

			return this.MoveToPositionNoItemHit();
		}

		/// <summary>
		/// Sets the state directly with no range check.
		/// </summary>
		public void MoveTo(int row, int column)
		{
			this.CurrentState = new GridCellState(row, column);
		}

		#endregion MoveToPosition

		#region MoveOrInsertNext

		/// <summary>
		/// Moves down one row, or at the last row appends a row and goes to its column 0. result is
		/// set inside the callback, so it is only true if doTx runs the action before returning;
		/// when neither branch applies doTx is not called.
		/// </summary>
		public override bool MoveOrInsertNext(Action<string, Action> doTx)
		{
			bool result = false;
			if (this.CanMoveDown())
				doTx(SR.TransactionSwitchCell, () => result = this.MoveDown());
			else if (this.CanInsertCell(CellDirections.Down))
				doTx(SR.TransactionInsertCell, () =>
				{
					result = this.InsertCell(CellDirections.Down);
					this.CurrentState = this.CurrentState.MoveTo(this.Control.Rows.Count - 1, 0);
				});

			return result;
		}

		#endregion MoveOrInsertNext

		#region ScrollIntoView

		public override bool ScrollIntoView(Infragistics.Models.Data.DataObject cell)
		{
			// Scrolls the visual of the given model object, not the current position.
			var host = this.GetScrollHost();
			if (host != null)
			{
				var visual = this.Helper.ToVisual(cell) as FrameworkElement;
				if (visual != null)
				{
					host.ScrollIntoView(visual);
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Scrolls at once and then queues a second scroll through RunOnUi; the return value is
		/// always false.
		/// </summary>
		public bool ScrollIntoView()
		{
			this.ScrollIntoView(false);
			this.ScrollIntoView(true);
			return false;
		}

		#endregion ScrollIntoView

		#region GetCurrentCell

		public override ICell GetCurrentCell()
		{
			// The current element is brought into view before the cell wrapper is built.
			this.ScrollIntoView();

			if (this.CurrentState.IsRow)
				return new EditableGridRow(() => this.GridVisual as FrameworkElement, () => this.GetCurrentItemVisual());

			// it is neccessary to reset cell binding when cell changes
			CellControlBase item = null;
			// Pushes typed text straight into the visual grid. The element is cached in item and
			// looked up again when it is missing or its Cell is null.
			Action<string> updateVisual = t =>
			{
				if (item == null || item.Cell == null)
					item = this.GetCurrentItemVisual() as CellControlBase;

				if (item != null)
				{
					if (this.IsEditingHeader)
					{
						var headerCell = (HeaderCell)item.Cell;
						// Empty text becomes a single space in the header.
						headerCell.Column.HeaderText = string.IsNullOrEmpty(t) ? " " : t;
					}
					else
					{
						var rowData = (RowData)item.Cell.Row.Data;
						// The column key without its first and last characters names the RowData
						// entry; a 6-character key yields its 4 inner characters.
						string columnName = item.Cell.Column.Key.Substring(1, item.Cell.Column.Key.Length - 2);
						rowData[columnName] = t;
					}
				}
			};

			// Header edits bind to the column's Header property and body edits to the cell's
			// Value; the model object is captured here, so the editor keeps that object even if
			// the position later changes.
			if (this.IsEditingHeader)
			{
				var column = this.Control.Columns[this.CurrentState.Column];
				return new EditableGridCell(() => this.GridVisual as FrameworkElement, () => this.GetCurrentItemVisual(), () => new TextPropertyEditor(
						column,
						GridColumn.HeaderProperty,
						() => this.GetCurrentItemTextBlock(),
						this.Helper.ToVisual(this.Control),
						updateVisual,
						new Point()) { AcceptsReturnOnShift = true });
			}
			else
			{
				var cell = this.CurrentGridCell;
				return new EditableGridCell(() => this.GridVisual as FrameworkElement, () => this.GetCurrentItemVisual(), () => new TextPropertyEditor(
						cell,
						GridCell.ValueProperty,
						() => this.GetCurrentItemTextBlock(),
						this.Helper.ToVisual(this.Control),
						updateVisual,
						new Point()) { AcceptsReturnOnShift = true });
			}
		}

		#endregion GetCurrentCell

		protected override Infragistics.Models.Data.DataObject GetCurrentInnerControl()
		{
			// Returns null for any position without a visual, even if it is in range for the
			// model.
			if (!this.IsValidPosition())
				return null;

			var row = this.IsEditingHeader ? (GridRow)Control.HeaderRow : Control.Rows[this.CurrentState.Row];
			// A whole-row selection returns the row itself, otherwise the row's cell at the
			// current column.
			return this.CurrentState.IsRow ? (Infragistics.Models.Data.DataObject)row : row.Cells[this.CurrentState.Column];
		}

		protected override void OnStateRestored(GridCellState oldState)
		{
		}

		private ScrollViewer GetScrollHost()
		{
			var gridVisual = this.GridVisual;
			return gridVisual != null ? gridVisual.GetScrollHost() : null;
		}

		/// <summary>
		/// With queueOnNextCycle the scroll is handed to RunOnUi and false is returned at once;
		/// otherwise the current visual is scrolled into view when both the host and the visual
		/// exist.
		/// </summary>
		private bool ScrollIntoView(bool queueOnNextCycle)
		{
			if (queueOnNextCycle)
			{
				UIElementExtensions.RunOnUi(() => this.ScrollIntoView(false), true);
				return false;
			}

			var host = this.GetScrollHost();
			if (host != null)
			{
				var visual = this.GetCurrentItemVisual();
				if (visual != null)
				{
					host.ScrollIntoView(visual);
					return true;
				}
			}

			return false;
		}

		private ITextElement GetCurrentItemTextBlock()
		{
			var visual = this.GetCurrentItemVisual();
			// The TextBlock is searched for inside the current visual; with no visual the wrapper
			// gets null.
			return new TextBlockElement(visual != null ? FindInVisualTree<TextBlock>(visual) : null);
		}

		private FrameworkElement GetCurrentItemVisual()
		{
			// Returns null for an invalid state, a missing visual grid, or indexes past the visual
			// grid's rows, columns or row cells; row -1 reads the header row. Example: column 5 in
			// a 3-column grid gives null.
			if (this.CurrentState.IsInvalid)
				return null;

			var gridVisual = this.GridVisual;
			if (gridVisual == null)
				return null;
			if (this.CurrentState.Column >= gridVisual.Columns.Count || this.CurrentState.Row >= gridVisual.Rows.Count)
				return null;

			RowBase row = this.IsEditingHeader ? (RowBase)gridVisual.HeaderRow : gridVisual.Rows[this.CurrentState.Row];
			if (this.CurrentState.IsRow)
				return row.Control;

			if (this.CurrentState.Column >= row.Cells.Count)
				return null;

			return row.Cells[this.CurrentState.Column].Control;
		}

		private bool IsValidPosition()
		{
			return this.GetCurrentItemVisual() != null;
		}

		private bool MoveToPositionNoItemHit()
		{
			// The position is cleared on every call, whatever the column count.
			this.CurrentState = GridCellState.Invalid;
			return this.Control.Columns.Count == 0; // reset when nothing is there (if ee didn't hit row)
		}

		#region EditableGridCell
		/// <summary>
		/// Wrapper for header and body cells that reports false for ShouldEditContentOnEnter.
		/// </summary>
		private class EditableGridCell : Cell
		{
			public EditableGridCell(Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell, Func<IInlineEditor> editorBuilder)
				: base(getOwnerControl, getCell, editorBuilder)
			{
			}

			public override bool ShouldEditContentOnEnter { get { return false; } }
		}

		#endregion EditableGridCell

		#region EditableGridRow
		/// <summary>
		/// Wrapper for a whole-row selection: it has no editor builder and EditorType None, so a
		/// row can be selected but not edited as text.
		/// </summary>
		private class EditableGridRow : Cell
		{
			public EditableGridRow(Func<FrameworkElement> getOwnerControl, Func<FrameworkElement> getCell)
				: base(getOwnerControl, getCell, null)
			{
			}

			public override EditorType EditorType { get { return EditorType.None; } }
		}
		#endregion EditableGridRow

		#endregion Methods
	}
}
