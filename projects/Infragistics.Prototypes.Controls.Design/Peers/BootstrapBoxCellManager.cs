/*
 * Tracks the selected cell of a Bootstrap box in the designer, which is either a row or a column
 * inside a row, held in CurrentState as ids rather than indexes. Each query turns those ids back
 * into rows, columns and indexes by searching Container.Children, so a state whose ids no longer
 * match counts as invalid instead of failing. Navigation works out a candidate state with the
 * TryMove helpers and keeps it only when it is not empty. Structural edits such as insert, delete
 * and swap pick indexes here and pass them to the BootstrapBoxEditor, updating the selection
 * around each call. When nothing valid is selected, the container visual is used as the current
 * item visual.
 */
using System;
using System.Linq;
using System.Windows;
using Infragistics.Controls;
using Infragistics.Prototypes.Controls.Bootstrap;
using Infragistics.Prototypes.Model.Views.Controls;
using Infragistics.Prototypes.Model.Views.Controls.Bootstrap;
using Infragistics.Prototypes.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Column = Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Column;
using Row = Infragistics.Prototypes.Model.Views.Controls.Bootstrap.Row;

namespace Infragistics.Prototypes.Controls.Design.Peers
{
    /// <summary>
    /// Cell manager for BootstrapBox controls whose selection type is BootstrapCellState;
    /// CurrentState and Helper come from the generic base.
    /// </summary>
    public class BootstrapBoxCellManager : CellManagerBase<BootstrapBox, BootstrapCellState>
    {
        /// <summary>
        /// Does every structural change and row lookup on the control; this class only chooses
        /// indexes and keeps the selection in step.
        /// </summary>
        private readonly BootstrapBoxEditor _editor;
        /// <summary>
        /// Filled on first use by GetFakeItem and never reset, so it keeps whichever
        /// ContainerVisual was resolved first.
        /// </summary>
        private FrameworkElement _fakeItem;

        public BootstrapBoxCellManager(BootstrapBox control, IDesignManagerHelper helper, IControlDesignPeerFactory factory, BootstrapBoxEditor editor)
            : base(control, helper, factory)
        {
            _editor = editor;
        }

        /// <summary>
        ///     Gets a value indicating whether the active editor uses bootstrap resize or not.
        /// </summary>
        public override bool UsesBootstrapResize
        {
            get { return true; }
        }

        /// <summary>
        ///     Gets a value indicating whether the cell controls should be displayed on the parent
        ///     control instead of the current cell control.
        /// </summary>
        public override bool DisplayCellControlsOnParent
        {
            get { return false; }
        }

        /// <summary>
        ///     Gets a value indicating whether there is a cell at the current state.
        /// </summary>
        public override bool HasCurrentCell
        {
            // Because GetCurrentItemVisual falls back to the container visual, this is true
            // whenever either the selected item's visual or the container visual exists, even with
            // no valid selection.
            get { return IsValidVisual(); }
        }

        /// <summary>
        ///     Gets a value indicating whether the cell borders of the current cell should be shown.
        /// </summary>
        public override bool HideCellBorders
        {
            get
            {
                // Only a fully empty state hides borders; a state whose ids no longer resolve
                // still shows them.
                return CurrentState.IsEmpty;
            }
        }
        
        /// <summary>
        ///     Gets the visual container control for cells.
        /// </summary>
        public Infragistics.Prototypes.Controls.Bootstrap.BootstrapContainer ContainerVisual
        {
            // Maps the model container to its visual through Helper, then FromScrollableContainer
            // yields the Bootstrap container visual type.
            get { return Helper.ToVisual(Container).FromScrollableContainer(); }
        }

        /// <summary>
        ///     Gets the visual used to display cells.
        /// </summary>
        private FrameworkElement BoxVisual
        {
            get { return Helper.ToVisual(Control) as FrameworkElement; }
        }

        /// <summary>
        ///     Gets the container that holds the control.
        /// </summary>
        private Infragistics.Prototypes.Model.Views.Controls.Bootstrap.BootstrapContainer Container
        {
            get { return Control.Content; }
        }

        /// <summary>
        ///     Gets the form factor that is active.
        /// </summary>
        private BootstrapFormFactor FormFactor
        {
            get { return ContainerVisual.GetFormFactor(); }
        }

        /// <summary>
        ///     Clears the current cell selection.
        /// </summary>
        public override void ClearSelection()
        {
            // Empty makes IsValidState false, so later moves start from the first or last row and
            // inserts can only add a row below.
            CurrentState = BootstrapCellState.Empty;
        }

        /// <summary>
        ///     Gets the allowed resize directions based on the current state.
        /// </summary>
        public override ResizeDirections GetResizeDirections()
        {
            // A selected row cannot be resized; a column can change width on either side and
            // height at the bottom, but never at the top.
            if (CurrentState.IsRow)
            {
                return ResizeDirections.None;
            }

            return ResizeDirections.Left | ResizeDirections.Right | ResizeDirections.Bottom;
        }

        /// <summary>
        ///     Returns whether the current cell can be deleted.
        /// </summary>
        /// <returns>True if the cell can be deleted, otherwise False.</returns>
        public override bool CanDeleteCurrent()
        {
            // Deletion needs the stored ids to resolve to an existing row, and to a column when
            // one is selected.
            return IsValidState();
        }

        /// <summary>
        ///     Deletes the current cell.
        /// </summary>
        /// <returns>True if delete is successful, otherwise False.</returns>
        public override bool DeleteCurrent()
        {
            if (!IsValidState())
            {
                return false;
            }

            int rowIndex;
            // rowIndex is -1 when the row id is gone, which makes the method return false without
            // touching the model.
            var row = GetRow(CurrentState.Row, out rowIndex);
            if (rowIndex != -1)
            {
                // The next selection is chosen before RemoveRowAt, while the indexes still match
                // the rows. The next row is preferred, then the previous one, then Empty. Example:
                // with 3 rows, deleting index 2 selects index 1, and deleting index 0 selects the
                // row that was at index 1.
                if (CurrentState.IsRow)
                {
                    int rowCount = Container.Children.Count;
                    if (rowIndex < rowCount - 1)
                    {
                        var next = Container.Children[rowIndex + 1];
                        CurrentState = new BootstrapCellState(next.Id, null);
                    }
                    else if (rowCount > 1)
                    {
                        var last = Container.Children[rowIndex - 1];
                        CurrentState = new BootstrapCellState(last.Id, null);
                    }
                    else
                    {
                        CurrentState = BootstrapCellState.Empty;
                    }

                    _editor.RemoveRowAt(Control, rowIndex);
                    return true;
                }

                int colIndex;
                // Only the column index is needed; colIndex stays -1 if the column id is not found
                // in the row.
                GetColumn(row, CurrentState.Column, out colIndex);
                if (colIndex != -1)
                {
                    // Removing the only column selects its row. Removing the last column selects
                    // the one before it. Otherwise the following column is selected. Example: with
                    // columns a, b, c, deleting c selects b and deleting a selects b.
                    if (row.Children.Count == 1)
                    {
                        CurrentState = new BootstrapCellState(row.Id, null);
                    }
                    else if (colIndex == row.Children.Count - 1)
                    {
                        var prev = row.Children[colIndex - 1];
                        CurrentState = new BootstrapCellState(row.Id, prev.Id);
                    }
                    else
                    {
                        var next = row.Children[colIndex + 1];
                        CurrentState = new BootstrapCellState(row.Id, next.Id);
                    }

                    _editor.RemoveColumn(Control, rowIndex, colIndex);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Narrows the allowed insert directions to the selection's axis: Up and Down for a row,
        /// Left and Right for a column. With no valid selection it gives None, even though
        /// GetInsertDirections still allows Down there.
        /// </summary>
        public override CellDirections GetVisualInsertDirections()
        {
            if (IsValidState() == false)
            {
                return CellDirections.None;
            }

            var directions = GetInsertDirections();
            if (CurrentState.IsRow)
            {
                return directions & (CellDirections.Up | CellDirections.Down);
            }

            return directions & (CellDirections.Left | CellDirections.Right);
        }

        /// <summary>
        /// With no valid selection only Down is offered, which appends a row. A selected row allows
        /// Up, Down and Right; a selected column also allows Left.
        /// </summary>
        public override CellDirections GetInsertDirections()
        {
            if (IsValidState() == false)
            {
                return CellDirections.Down;
            }

            CellDirections directions = CellDirections.None;
            if (!CurrentState.IsRow)
            {
                directions = CellDirections.Left;
            }

            return directions | CellDirections.Down | CellDirections.Up | CellDirections.Right;
        }

        public override bool CanInsertCell(CellDirections direction)
        {
            return GetInsertDirections().HasFlag(direction);
        }

        /// <summary>
        /// Works out the move without storing it, so checking has no side effects.
        /// </summary>
        public override bool CanMoveRight()
        {
            return !TryMoveRight().IsEmpty;
        }

        public override bool CanMoveDown()
        {
            return !TryMoveDown().IsEmpty;
        }
        
        /// <summary>
        /// Always reports that no move took place, leaving the state unchanged.
        /// </summary>
        public override bool MoveToStart()
        {
            return false;
        }

        /// <summary>
        ///     Moves the cell manager to the cell containing the specified model.
        /// </summary>
        /// <param name="model">The model of the cell.</param>
        /// <returns>True if the cell manager moved to the cell containing the model, otherwise
        /// False.</returns>
        public override bool MoveTo(DataObject model)
        {
            // A column whose parent is a Row selects that column within its row, and a Row selects
            // the row. Any other model, or a column without a Row parent, returns false and leaves
            // the state as it was.
            var col = model as Column;
            if (col != null)
            {
                var row = col.ParentElement as Row;
                if (row != null)
                {
                    CurrentState = new BootstrapCellState(row.Id, col.Id);
                    return true;
                }
            }
            else
            {
                var row = model as Row;
                if (row != null)
                {
                    CurrentState = new BootstrapCellState(row.Id, null);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The Move methods share one pattern: an empty candidate means no move, otherwise it
        /// becomes CurrentState and the method returns true.
        /// </summary>
        public override bool MoveLeft()
        {
            var newState = TryMoveLeft();
            if (newState.IsEmpty)
            {
                return false;
            }

            CurrentState = newState;
            return true;
        }

        public override bool MoveRight()
        {
            var newState = TryMoveRight();
            if (newState.IsEmpty)
            {
                return false;
            }

            CurrentState = newState;
            return true;
        }

        public override bool MoveUp()
        {
            var newState = TryMoveUp();
            if (newState.IsEmpty)
            {
                return false;
            }

            CurrentState = newState;
            return true;
        }

        public override bool MoveDown()
        {
            var newState = TryMoveDown();
            if (newState.IsEmpty)
            {
                return false;
            }

            CurrentState = newState;
            return true;
        }

        /// <summary>
        ///     Swaps a column to the left.
        /// </summary>
        /// <returns>True if the swap succeeded, otherwise False.</returns>
        public override bool SwapLeft()
        {
            // Only a selected column can be swapped sideways; a row selection returns false.
            // CurrentState keeps the same ids, so the moved column stays selected at its new
            // position.
            if (IsValidState())
            {
                if (!CurrentState.IsRow)
                {
                    int rowIndex;
                    var row = GetRow(CurrentState.Row, out rowIndex);
                    if (rowIndex >= 0)
                    {
                        int colIndex;
                        GetColumn(row, CurrentState.Column, out colIndex);
                        if (colIndex >= 0)
                        {
                            return _editor.SwapLeft(Control, rowIndex, colIndex);
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        ///     Swaps a column to the right.
        /// </summary>
        /// <returns>True if the swap succeeded, otherwise False.</returns>
        public override bool SwapRight()
        {
            if (IsValidState())
            {
                if (!CurrentState.IsRow)
                {
                    int rowIndex;
                    var row = GetRow(CurrentState.Row, out rowIndex);
                    if (rowIndex >= 0)
                    {
                        int colIndex;
                        GetColumn(row, CurrentState.Column, out colIndex);
                        if (colIndex >= 0)
                        {
                            return _editor.SwapRight(Control, rowIndex, colIndex);
                        }
                    }
                }
            }

            return false;
        }
        
        /// <summary>
        ///     Swaps a row up.
        /// </summary>
        /// <returns>True if the swap succeeded, otherwise False.</returns>
        public override bool SwapUp()
        {
            // Only the row index is used, so with a column selected the whole row that holds it
            // moves up; the editor's result is returned.
            if (IsValidState())
            {
                int rowIndex;
                GetRow(CurrentState.Row, out rowIndex);
                if (rowIndex >= 0)
                {
                    return _editor.SwapUp(Control, rowIndex);
                }
            }

            return false;
        }

        /// <summary>
        ///     Swaps a row down.
        /// </summary>
        /// <returns>True if the swap succeeded, otherwise False.</returns>
        public override bool SwapDown()
        {
            // Mirrors SwapUp; the selection keeps its ids and so follows the moved row.
            if (IsValidState())
            {
                int rowIndex;
                GetRow(CurrentState.Row, out rowIndex);
                if (rowIndex >= 0)
                {
                    return _editor.SwapDown(Control, rowIndex);
                }
            }

            return false;
        }
        
        /// <summary>
        /// Enter and Tab share MoveOrInsertNext, so both walk forward through cells and add one
        /// when the end is reached.
        /// </summary>
        public override bool PerformEnterDown(Action<string, Action> doTx)
        {
            return MoveOrInsertNext(doTx);
        }

        public override bool HandleTab(Action<string, Action> doTx)
        {
            return MoveOrInsertNext(doTx);
        }

        /// <summary>
        ///     Inserts a cell in the specified direction.
        /// </summary>
        /// <param name="direction">The adjacent direction to insert the cell.</param>
        /// <returns>True if the insert succeeded, otherwise False.</returns>
        public override bool InsertCell(CellDirections direction)
        {
            // A direction is rejected unless GetInsertDirections allows it for the current state.
            if (CanInsertCell(direction))
            {
                if (!IsValidState())
                {
                    // With no valid selection only Down gets through. A new row goes after the
                    // last existing row, or, when there are no rows, a row is added and given one
                    // column. The new row becomes the selection.
                    if (direction == CellDirections.Down)
                    {
                        Row row;
                        var count = _editor.RowCount(Control);
                        if (count > 0)
                        {
                            row = _editor.InsertRowAfter(Control, count - 1, true);
                        }
                        else
                        {
                            row = _editor.AddRow(Control);
                            _editor.AddColumn(row);
                        }

                        CurrentState = new BootstrapCellState(row.Id, null);
                        return true;
                    }
                }
                else
                {
                    int index;
                    // The row index found here is where the new row is placed, before or after the
                    // current one.
                    var row = GetRow(CurrentState.Row, out index);
                    if (row != null)
                    {
                        if (direction == CellDirections.Up)
                        {
                            var newRow = _editor.InsertRowBefore(Control, index, true);
                            CurrentState = new BootstrapCellState(newRow.Id, null);
                            return true;
                        }

                        if (direction == CellDirections.Down)
                        {
                            var newRow = _editor.InsertRowAfter(Control, index, true);
                            CurrentState = new BootstrapCellState(newRow.Id, null);
                            return true;
                        }

                        if (direction == CellDirections.Right ||
                            direction == CellDirections.Left)
                        {
                            int colIndex;
                            var col = GetColumn(row, CurrentState.Column, out colIndex);
                            int insertIndex;
                            // Example: with the column at index 1 of three selected, Right inserts
                            // at 2 and Left inserts at 1, which pushes the current column to 2.
                            if (direction == CellDirections.Right)
                            {
                                // With a row selected there is no current column, so Right puts
                                // the new column at the end of the row.
                                insertIndex = col == null ? row.Children.Count : colIndex + 1;
                            }
                            else
                            {
                                insertIndex = col == null ? 0 : colIndex;
                            }

                            // With a column selected, the editor bases the new column on it;
                            // otherwise a plain column is inserted.
                            var newCol = col == null ?
                                _editor.InsertColumn(row, insertIndex) :
                                _editor.InsertColumnBasedOn(row, col, insertIndex);
                            // The new column is selected and the row id stays the same.
                            CurrentState = new BootstrapCellState(CurrentState.Row, newCol.Id);
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        ///     Moves the cell manager to the cell at the specified point.
        /// </summary>
        /// <param name="point">The point that is contained in the target cell.</param>
        /// <returns>True if the cell manager moved to the target cell, otherwise False.</returns>
        public override bool MoveToPosition(Point point, Action<string, Action> doTx)
        {
            // Hit results are checked in the order Helper.HitTest gives them. The first column
            // whose row is a direct child of Container wins, or the first such row. Rows and
            // columns under other parents are skipped.
            foreach (var model in Helper.HitTest(point))
            {
                var col = model as Column;
                if (col != null)
                {
                    var row = col.ParentElement as Row;
                    if (row == null || row.ParentElement != Container)
                    {
                        continue;
                    }

                    CurrentState = new BootstrapCellState(row.Id, col.Id);
                    return true;
                }

                var r = model as Row;
                if (r != null && r.ParentElement == Container)
                {
                    CurrentState = new BootstrapCellState(r.Id, null);
                    return true;
                }
            }

            // When nothing matches, the selection is cleared and the method still returns true.
            return MoveToPositionNoItemHit();
        }

        public override bool MoveOrInsertNext(Action<string, Action> doTx)
        {
            // handled is set only inside the action passed to doTx, so the result is false if doTx
            // never runs it.
            bool handled = false;
            // Steps to the next column, which may sit in a later row. If there is none and the row
            // is not the last, moves down a row. Otherwise it adds a row when a row or nothing
            // valid is selected, or adds a column to the right of the selected column. Example:
            // when the last column of the last row is selected, a new column goes to its right.
            if (CanMoveRight())
            {
                doTx(SR.TransactionSwitchCell, () => handled = MoveRight());
            }
            else if (CanMoveDown() && !IsInLastRow())
            {
                doTx(SR.TransactionSwitchCell, () => handled = MoveDown());
            }
            else if (CurrentState.IsRow || !IsValidState())
            {
                doTx(SR.TransactionInsertCell, () => handled = InsertCell(CellDirections.Down));
            }
            else
            {
                doTx(SR.TransactionInsertCell, () => handled = InsertCell(CellDirections.Right));
            }

            return handled;
        }
        
        /// <summary>
        ///     Gets the current cell from the cell manager.
        /// </summary>
        /// <remarks>This will return a value even if no cell is in the cell manager.  The
        /// <see cref="HasCurrentCell"/> property can be used to determine if a cell is active.</remarks>
        /// <returns>The current cell being handled by the cell manager.</returns>
        public override ICell GetCurrentCell()
        {
            // The cell type depends on the state: fake for no valid selection, row, or column.
            // Each gets the visual getters as delegates, not as visuals.
            if (!IsValidState())
            {
                return new BootstrapFakeCell(() => BoxVisual, GetCurrentItemVisual);
            }

            if (CurrentState.IsRow)
            {
                return new BootstrapRowCell(() => BoxVisual, GetCurrentItemVisual);
            }

            return new BootstrapColumnCell(() => BoxVisual, GetCurrentItemVisual);
        }

        /// <summary>
        ///     Gets the <see cref="DataObject" /> instance that represents the current cells
        ///     control, or <see langword="null" /> if not applicable.
        /// </summary>
        /// <returns>The <see cref="DataObject" /> instance that represents the current cells
        ///     control, or <see langword="null" /> if not applicable.</returns>
        public DataObject GetCurrentCellControl()
        {
            // Public entry to the protected lookup, with the same result.
            return GetCurrentInnerControl();
        }

        protected override DataObject GetCurrentInnerControl()
        {
            // IsValidVisual can be true with an invalid state because of the container fallback,
            // so the lookups below can still give null. A row state whose row is missing returns
            // that null row.
            if (IsValidVisual())
            {
                var row = GetRow(CurrentState.Row);
                if (CurrentState.IsRow)
                {
                    return row;
                }

                if (row != null)
                {
                    return GetColumn(row, CurrentState.Column);
                }
            }

            return null;
        }

        /// <summary>
        /// Restoring an earlier state needs no extra work here.
        /// </summary>
        protected override void OnStateRestored(BootstrapCellState oldState)
        {
        }

        /// <summary>
        /// Gives false when the selection is invalid; otherwise compares the row's position with
        /// the last index of Container.Children.
        /// </summary>
        private bool IsInLastRow()
        {
            if (!IsValidState())
            {
                return false;
            }

            int index;
            GetRow(CurrentState.Row, out index);
            return index == Container.Children.Count - 1;
        }

        /// <summary>
        /// A row state is valid when its row id is among Container.Children. A column state also
        /// needs its column id in that row. Every call searches both lists again.
        /// </summary>
        private bool IsValidState()
        {
            if (CurrentState.IsEmpty)
            {
                return false;
            }

            var row = GetRow(CurrentState.Row);
            if (CurrentState.IsRow)
            {
                return row != null;
            }

            if (row != null)
            {
                return GetColumn(row, CurrentState.Column) != null;
            }

            return false;
        }

        private bool IsValidVisual()
        {
            return GetCurrentItemVisual() != null;
        }

        /// <summary>
        /// Falls back to the container visual only when the state is invalid. A resolved row or
        /// column whose visual is not a FrameworkElement gives null instead.
        /// </summary>
        private FrameworkElement GetCurrentItemVisual()
        {
            if (IsValidState())
            {
                var row = GetRow(CurrentState.Row);
                if (row != null)
                {
                    if (CurrentState.IsRow)
                    {
                        return Helper.ToVisual(row) as FrameworkElement;
                    }

                    var col = GetColumn(row, CurrentState.Column);
                    if (col != null)
                    {
                        return Helper.ToVisual(col as DataObject) as FrameworkElement;
                    }
                }
            }

            return GetFakeItem();
        }

        private FrameworkElement GetFakeItem()
        {
            // Created on first request and reused on later calls.
            return _fakeItem ?? (_fakeItem = CreateFakeItem());
        }

        private FrameworkElement CreateFakeItem()
        {
            // The container visual itself is the item used when nothing valid is selected.
            return ContainerVisual;
        }
        
        private bool MoveToPositionNoItemHit()
        {
            CurrentState = BootstrapCellState.Empty;
            return true;
        }

        /// <summary>
        /// Starts from the selected row, or the last row when nothing valid is selected. A column
        /// after the first moves to its left neighbour. A row selection, or no valid column, takes
        /// the row's last column. Otherwise it searches earlier rows for the last column of the
        /// nearest non-empty one. Example: rows A(a1, a2), B(), C(c1) with c1 selected skips B and
        /// gives a2.
        /// </summary>
        private BootstrapCellState TryMoveLeft()
        {
            int rowIndex = -1;
            Row row = null;
            if (IsValidState())
            {
                row = GetRow(CurrentState.Row, out rowIndex);
            }
            else
            {
                int count = _editor.RowCount(Control);
                if (count > 0)
                {
                    rowIndex = count - 1;
                    row = _editor.GetRow(Control, rowIndex);
                }
            }

            if (row != null)
            {
                int index;
                var col = GetColumn(row, CurrentState.Column, out index);
                if (col != null)
                {
                    if (index > 0)
                    {
                        return new BootstrapCellState(row.Id, row.Children[index - 1].Id);
                    }
                }
                else if (row.Children.Count > 0)
                {
                    return new BootstrapCellState(row.Id, row.Children.Last().Id);
                }

                for (int r = rowIndex - 1; r >= 0; r--)
                {
                    // Container children are cast to Row here, as GetRow does.
                    var next = (Row)Container.Children[r];
                    if (next.Children.Count > 0)
                    {
                        return new BootstrapCellState(next.Id, next.Children.Last().Id);
                    }
                }
            }

            return BootstrapCellState.Empty;
        }

        /// <summary>
        /// Mirrors TryMoveLeft. It starts from the first row when nothing valid is selected, takes
        /// the row's first column from a row selection, and after the last column goes to the first
        /// column of the next non-empty row. It gives Empty when no column follows.
        /// </summary>
        private BootstrapCellState TryMoveRight()
        {
            int rowIndex = -1;
            Row row = null;
            if (IsValidState())
            {
                row = GetRow(CurrentState.Row, out rowIndex);
            }
            else if (_editor.RowCount(Control) > 0)
            {
                rowIndex = 0;
                row = _editor.GetRow(Control, rowIndex);
            }

            if (row != null)
            {
                int index;
                var col = GetColumn(row, CurrentState.Column, out index);
                if (col != null)
                {
                    if (index < row.Children.Count - 1)
                    {
                        return new BootstrapCellState(row.Id, row.Children[index + 1].Id);
                    }
                }
                else if (row.Children.Count > 0)
                {
                    return new BootstrapCellState(row.Id, row.Children.First().Id);
                }

                for (int r = rowIndex + 1; r < Container.Children.Count; r++)
                {
                    var next = (Row)Container.Children[r];
                    if (next.Children.Count > 0)
                    {
                        return new BootstrapCellState(next.Id, next.Children.First().Id);
                    }
                }
            }

            return BootstrapCellState.Empty;
        }

        /// <summary>
        /// Always gives a row state. The next row is used if there is one. In the last row the
        /// state stays on the same row, which is non-empty, so MoveDown still returns true without
        /// moving. With nothing valid selected, the first row is used.
        /// </summary>
        private BootstrapCellState TryMoveDown()
        {
            int rowIndex;
            if (IsValidState())
            {
                var row = GetRow(CurrentState.Row, out rowIndex);
                if (row != null)
                {
                    if (rowIndex < Container.Children.Count - 1)
                    {
                        var next = Container.Children[rowIndex + 1];
                        return new BootstrapCellState(next.Id, null);
                    }

                    return new BootstrapCellState(row.Id, null);
                }
            }
            else if (_editor.RowCount(Control) > 0)
            {
                var next = _editor.GetRow(Control, 0);
                return new BootstrapCellState(next.Id, null);
            }

            return BootstrapCellState.Empty;
        }

        /// <summary>
        /// Mirrors TryMoveDown: the first row stays where it is, and with nothing valid selected
        /// the last row is used.
        /// </summary>
        private BootstrapCellState TryMoveUp()
        {
            int rowIndex;
            if (IsValidState())
            {
                var row = GetRow(CurrentState.Row, out rowIndex);
                if (row != null)
                {
                    if (rowIndex > 0)
                    {
                        var prev = Container.Children[rowIndex - 1];
                        return new BootstrapCellState(prev.Id, null);
                    }

                    return new BootstrapCellState(row.Id, null);
                }
            }
            else
            {
                int count = _editor.RowCount(Control);
                if (count > 0)
                {
                    var prev = _editor.GetRow(Control, count - 1);
                    return new BootstrapCellState(prev.Id, null);
                }
            }

            return BootstrapCellState.Empty;
        }

        private Row GetRow(string id)
        {
            int index;
            return GetRow(id, out index);
        }

        /// <summary>
        /// Linear search of Container.Children by id; gives null with index -1 when no child
        /// matches.
        /// </summary>
        private Row GetRow(string id, out int index)
        {
            var rows = Container.Children;
            index = rows.FindIndex(r => r.Id == id);
            if (index != -1)
            {
                return (Row)rows[index];
            }

            return null;
        }

        private Column GetColumn(Row row, string id)
        {
            int index;
            return GetColumn(row, id, out index);
        }

        /// <summary>
        /// A null id returns null and -1 without searching, which is how a row selection ends up
        /// with no column.
        /// </summary>
        private Column GetColumn(Row row, string id, out int index)
        {
            if (id != null)
            {
                var cols = row.Children;
                index = cols.FindIndex(r => r.Id == id);
                if (index != -1)
                {
                    return (Column)cols[index];
                }
            }

            index = -1;
            return null;
        }

        /// <summary>
        /// Used when no valid row or column is selected; pressing Enter does not start content
        /// editing.
        /// </summary>
        private class BootstrapFakeCell : Cell
        {
            public BootstrapFakeCell(Func<FrameworkElement> getOwnerControl,
                                         Func<FrameworkElement> getCell)
                : base(getOwnerControl, getCell)
            {
            }

            public override bool ShouldEditContentOnEnter
            {
                get { return false; }
            }
        }

        /// <summary>
        /// A selected row does not start content editing on Enter either.
        /// </summary>
        private class BootstrapRowCell : Cell
        {
            public BootstrapRowCell(Func<FrameworkElement> getOwnerControl,
                                         Func<FrameworkElement> getCell)
                : base(getOwnerControl, getCell)
            {
            }

            public override bool ShouldEditContentOnEnter
            {
                get { return false; }
            }
        }

        /// <summary>
        /// A selected column keeps the base Cell's Enter behaviour.
        /// </summary>
        private class BootstrapColumnCell : Cell
        {
            public BootstrapColumnCell(Func<FrameworkElement> getOwnerControl,
                                         Func<FrameworkElement> getCell)
                : base(getOwnerControl, getCell)
            {
            }
        }
    }
}
