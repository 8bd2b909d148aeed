using System;
using System.Windows;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;

namespace Infragistics.Prototypes.Controls.Design
{
	/// <summary>
	/// Cell navigation and editing contract for a control made of cells. It is also a design peer,
	/// so it shares Activate, Deactivate and State.
	/// </summary>
	public interface ICellManager : IDesignPeer
	{
		bool HasCurrentCell { get; }
		bool HideCellBorders { get; }
		bool DisplayCellControlsOnParent { get; }
		bool DisableArrowMoves { get; }
		bool IgnoresTab { get; }
		bool DisplayVisualDelete { get; }
		bool UsesBootstrapResize { get; }
		/// <summary>
		/// Model changes made while moving go through doTx, so they become part of a described
		/// transaction.
		/// </summary>
		bool MoveToPosition(Point point, Action<string, Action> doTx);
		bool MoveLeft();
		bool MoveRight();
		bool MoveUp();
		bool CanMoveDown();
		bool CanMoveRight();
		bool MoveDown();
		bool MoveOrInsertNext(Action<string, Action> doTx);

		/// <summary>
		/// Determines if clicking the mouse down should cause an inline edit.
		/// 
		/// Sometimes, for example in a partially selected cell, it's desirable to first 
		/// select the cell and not begin an edit. This method allows us to do that.
		/// </summary>
		/// <param name="modelUnderMouse"></param>
		/// <param name="selected"></param>
		/// <param name="subselection"></param>
		/// <returns></returns>
		bool ShouldEditOnLeftMouseDown(DataObject modelUnderMouse, DataObject selected, DataObject subselection);
		ResizeDirections GetResizeDirections();
		/// <summary>
		/// The visual directions are queried separately from the insert directions, so the two sets
		/// may differ for the same cell.
		/// </summary>
		CellDirections GetInsertDirections();
		CellDirections GetVisualInsertDirections();
		bool CanInsertCell(CellDirections direction);
		bool InsertCell(CellDirections direction);
		ICell GetCurrentCell();
		bool DeleteCurrent();
		bool CanDeleteCurrent();

		/// <summary>
		/// activateManager is an out parameter, so every implementation must assign it on every
		/// path, including when it returns false.
		/// </summary>
		bool PerformClick(Point point, bool alreadyActivated, Action<string, Action> doTx, out bool activateManager);

        /// <summary>
        /// If this method returns true then doTx must be called from within the method.
        /// PerformEnterDown will still be called the same way it was before in order to keep this backwards-compatible.
        /// </summary>
        bool PerformDoubleClick(Point point, bool alreadyActivated, Action<string, Action> doTx);

		DataObject GetSelectedControl();

		/// <summary>
		/// Determines if this cell manager should be activated or not when managing a new selection.
		/// </summary>
		bool ShouldActivate();

		bool SwapUp();
		bool SwapDown();
		bool SwapLeft();
		bool SwapRight();
		bool MoveToStart();
		bool MoveTo(DataObject cell);
		UIElement GetSingleTextElement();

		void ClearSelection();

		bool InsertLastCell();

		bool ScrollIntoView(DataObject cell);

		bool HandleTab(Action<string, Action> doTx);

        /// <summary>
        /// Called when pressing enter down
        /// If this method returns true then doTx must be called from within the method.
        /// PerformEnterDown will still be called the same way it was before in order to keep this backwards-compatible. 
        /// </summary>
	    bool PerformEnterDown(Action<string, Action> doTx);

		/// <summary>
		/// This is the key-release counterpart of PerformEnterDown and receives the same kind of
		/// doTx.
		/// </summary>
		bool PerformEnterUp(Action<string, Action> doTx);

		/// <summary>
		/// Prepares the new control for design, to support uis like the tree.
		/// </summary>
		bool PrepareNewControlForDesign();

		bool PrepareControlForDesign(Point mousePosition);
	}
}
