using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Primitives;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// Manager for control cells.
    /// </summary>
    public interface ICellManager: IDesignPeer
    {
        /// <summary>
        /// Indicates whether this manager has a current cell.
        /// </summary>
        bool HasCurrentCell
        {
            get;
        }

        /// <summary>
        /// Gets a value that indicates whether this manager should hide standard selection and hover cell borders.
        /// </summary>
        bool HideCellBorders
        {
            get;
        }

        /// <summary>
        /// Gets a value that indicates whether the cell manager should use the boundaries of its parent for standard cell border display instead of the boundaries of cells.
        /// </summary>
        bool DisplayCellControlsOnParent
        {
            get;
        }

        /// <summary>
        /// Gets a value that indicates whether the cell manager does not allow any arrows to move within the manager while it is active.
        /// </summary>
        bool DisableArrowMoves
        {
            get;
        }

        /// <summary>
        /// Gets a value that indicates whether the cell manager should not process the tab key.
        /// </summary>
        bool IgnoresTab
        {
            get;
        }

        /// <summary>
        /// Indicates whether this manager should display a visual for deleting this item.
        /// </summary>
        bool DisplayVisualDelete
        {
            get;
        }

        /// <summary>
        /// Moves to the closest position to the given point.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <param name="doTx">A method to perform the transaction if a specified step is finized.</param>
        /// <returns>Whether the manager had a valid position.</returns>
        bool MoveToPosition(Point point, Action<string, Action> doTx);

        /// <summary>
        /// Moves to the left. Returns false if we are at the leftmost position already.
        /// </summary>
        /// <returns></returns>
        bool MoveLeft();

        /// <summary>
        /// Moves to the right. Returns false if we are at the rightmost position already.
        /// </summary>
        /// <returns></returns>
        bool MoveRight();

        /// <summary>
        /// Moves up. Returns false if we are at the topmost position already.
        /// </summary>
        /// <returns></returns>
        bool MoveUp();

        /// <summary>
        /// Indicates whether it is valid to move down in the manager.
        /// </summary>
        bool CanMoveDown();

	    /// <summary>
	    /// Indicates whether it is valid to move right in the manager.
	    /// </summary>
	    bool CanMoveRight();

        /// <summary>
        /// Moves down. Returns false if we are at the bottommost position already.
        /// </summary>
        /// <returns></returns>
        bool MoveDown();

        /// <summary>
        /// Moves to the right when possible, inserts a new cell at the specified direction when not desired.
        /// </summary>
        /// <returns>Whether a cell was inserted.</returns>
        bool MoveOrInsertNext(Action<string, Action> doTx);

        /// <summary>
        /// Indicates whether the editor should go into edit mode when the left mouse button is pressed.
        /// </summary>
        /// <param name="modelUnderMouse">The model element that is under the mouse position.</param>
        /// <param name="selected">The selected elements.</param>
        /// <param name="subselection">The current sub-selection.</param>
        bool ShouldEditOnLeftMouseDown(DataObject modelUnderMouse, DataObject selected, DataObject subselection);

        /// <summary>
        /// Gets the directions in which this cell manager can be resized.
        /// </summary>
        /// <returns></returns>
        ResizeDirections GetResizeDirections();

        /// <summary>
        /// Gets the directions in which cells can be inserted.
        /// </summary>
        CellDirections GetInsertDirections();

        /// <summary>
        /// Gets the directions in which cells can be inserted using the visual cues.
        /// </summary>
        CellDirections GetVisualInsertDirections();

        /// <summary>
        /// Indicates whether a cell can be inserted in the specified direction.
        /// </summary>
        /// <param name="direction"></param>
        /// <returns></returns>
        bool CanInsertCell(CellDirections direction);

        /// <summary>
        /// Inserts a new cell in the position specified.
        /// </summary>
        /// <param name="direction">The direction in which to insert the cell.</param>
        bool InsertCell(CellDirections direction);

        /// <summary>
        /// Gets the current cell.
        /// </summary>
        ICell GetCurrentCell();

        /// <summary>
        /// Deletes the current cell.
        /// </summary>
        /// <returns></returns>
        bool DeleteCurrent();

        /// <summary>
        /// Indicates whether the current cell can be deleted. Returns false if there is no current cell, for example.
        /// </summary>
        /// <returns></returns>
        bool CanDeleteCurrent();

		/// <summary>
        /// Performs a click on the manager.
        /// </summary>
        /// <param name="point">The mouse position, in the root coordinate system.</param>
        /// <param name="alreadyActivated">Indicates whether this manager is already active.</param>
        /// <param name="doTx">A method to perform the transaction if a specified step is finized.</param>
        /// <param name="activateManager">Indicates whether the this manager should be activated.</param>
        /// <returns>Returns false to indicate that this element, among those under the mouse, should not handle the click event.</returns>
        bool PerformClick(Point point, bool alreadyActivated, Action<string, Action> doTx, out bool activateManager);

        /// <summary>
        /// Performs a double click on the manager.
        /// </summary>
        /// <param name="point">The mouse position.</param>
        /// <param name="alreadyActivated">Indicates whether this manager is already active.</param>
        /// <param name="doTx">A method to perform the transaction if a specified step is finized.</param>
        bool PerformDoubleClick(Point point, bool alreadyActivated, Action<string, Action> doTx);

        /// <summary>
        /// Gets the currently selected control.
        /// </summary>
        DataObject GetSelectedControl();

        /// <summary>
        /// Indicates whether we should activate this manager or not.
        /// </summary>
        bool ShouldActivate();

		/// <summary>
		/// Swaps with the item up.
		/// </summary>
		bool SwapUp();

		/// <summary>
		/// Swaps with the item down.
		/// </summary>
		bool SwapDown();

		/// <summary>
		/// Swaps with the item to the left.
		/// </summary>
		bool SwapLeft();

		/// <summary>
		/// Swaps with the item to the right.
		/// </summary>
		bool SwapRight();

		/// <summary>
		/// Moves to the start.
		/// </summary>
		bool MoveToStart();

		/// <summary>
		/// Moves the selection to the specified cell
		/// </summary>
		bool MoveTo(DataObject cell);

		/// <summary>
		/// Returns the text element being edited, or null if not supported.
		/// </summary>
		UIElement GetSingleTextElement();

        /// <summary>
        /// Clears the sub-selection.
        /// </summary>
        void ClearSelection();

        /// <summary>
        /// Inserts a last
        /// </summary>
        bool InsertLastCell();

        /// <summary>
        /// Scrolls the cell into view.
        /// </summary>
        bool ScrollIntoView(DataObject cell);

		/// <summary>
		/// Handles tab key event.
		/// </summary>
		bool HandleTab(Action<string, Action> doTx);

        /// <summary>
        /// Performs when the the EnterDown event occurs.
        /// </summary>
        /// <param name="doTx">A method to execute transaction.</param>
        bool PerformEnterDown(Action<string, Action> doTx);

        /// <summary>
        /// Performs when the the EnterUp event occurs.
        /// </summary>
        /// <param name="doTx">A method to execute transaction.</param>
        bool PerformEnterUp(Action<string, Action> doTx);

        /// <summary>
        /// Prepares a new control that can be cell managed for design after the first time it has been dropped in the design surface or an existing control upon first click.
        /// </summary>
        bool PrepareNewControlForDesign();

		/// <summary>
		/// Prepares an existing control that can be cell managed for design when it is dropped on the design surface.
		/// </summary>
		/// <param name="mousePosition">The mouse position to place the new cell.</param>
		bool PrepareControlForDesign(Point mousePosition);
	}
}
