using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design
{
    /// <summary>
    /// The base class for all <see cref="ICellManager"/>-s.
    /// </summary>
    /// <typeparam name="TControl">The type of the control to be managed.</typeparam>
    /// <typeparam name="TState">The type of the side effect state internal to the manager.</typeparam>
    public abstract class CellManagerBase<TControl, TState> : ICellManager, IDesignPeer
        where TControl : DataObject
    {
        /// <summary>
        /// Used only by GetSelectedControl, to look up the metadata peer of the inner control.
        /// </summary>
        private readonly IControlDesignPeerFactory _factory;
        private readonly IDesignManagerHelper _helper;
        private readonly TControl _control;

        #region Implementing ICellManager

        /// <summary>
        /// Gets whether this manager has a current cell.
        /// </summary>
        public abstract bool HasCurrentCell { get; }

        /// <summary>
        /// Gets whether the cell borders should be hidden.
        /// </summary>
        public abstract bool HideCellBorders { get; }

        /// <summary>
        /// Moves to a position in the control.
        /// </summary>
        /// <param name="point">The location of the position in the top designer.</param>
        /// <returns>Whether the move succeeded.</returns>
        public abstract bool MoveToPosition(Point point, Action<string, Action> doTx);

        /// <summary>
        /// Gets the current cell.
        /// </summary>
        /// <returns>The current cell or null.</returns>
        public abstract ICell GetCurrentCell();
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="CellManagerBase&lt;TControl, TState&gt;"/> class.
        /// </summary>
        /// <param name="control">The control to manage.</param>
        /// <param name="helper">The design time helper.</param>
        /// <param name="factory">The design time peer factory.</param>
        protected CellManagerBase(TControl control, IDesignManagerHelper helper, IControlDesignPeerFactory factory)
        {
            this._factory = factory;
            this._helper = helper;
            this._control = control;
        }

        /// <summary>
        /// Gets or sets the state if the side effect.
        /// </summary>
        public object State
        {
            get { return this.CurrentState; }
            // The cast throws if value is not a TState. The new state is installed before
            // OnStateRestored runs, and the replaced state is passed to it.
            set
            {
                // Captured before the overwrite so the derived class can compare the old and new
                // states.
                var oldCurrent = this.CurrentState;
                this.CurrentState = (TState)value;
                this.OnStateRestored(oldCurrent);
            }
        }

        /// <summary>
        /// Gets whether the cell controls should be displayed on the parent designer
        /// - outside of the bounds of the control.
        /// </summary>
        public virtual bool DisplayCellControlsOnParent { get { return false; } }

        /// <summary>
        /// Gets whether the visual delete button should be displayed.
        /// </summary>
        public virtual bool DisplayVisualDelete { get { return false; } }

        /// <summary>
        /// Gets whether we should use a resize adorner based on the current designer's bootstrap.
        /// </summary>
        public virtual bool UsesBootstrapResize { get { return false; } }

        /// <summary>
        /// Gets whether the arrow keys should be used for regular controls instead of moving
        /// cell selection.
        /// </summary>
        public virtual bool DisableArrowMoves { get { return !this.HideCellBorders; } }

        /// <summary>
        /// Gets whether something upstream is handling the tab so if we let it bubble up
        /// we will eventually handle it.
        /// </summary>
        public virtual bool IgnoresTab { get { return false; } }

        /// <summary>
        /// Gets whether resizing the managed control should support snapping.
        /// </summary>
        public virtual bool EnableSnapping { get { return true; } }

        /// <summary>
        /// Gets the control that this designer manages.
        /// </summary>
        DataObject IDesignPeer.Control
        {
            // Returns the same object as the typed Control property.
            get { return this.Control; }
        }

        /// <summary>
        /// Gets the control managed by this designer.
        /// </summary>
        public TControl Control
        {
            get { return this._control; }
        }

        /// <summary>
        /// Gets the design time helper.
        /// </summary>
        public IDesignManagerHelper Helper
        {
            get { return this._helper; }
        }

        /// <summary>
        /// Gets or sets the state used by the side effect.
        /// </summary>
        protected TState CurrentState { get; set; }

        /// <summary>
        /// Gets whether the current state is inside a transaction.
        /// </summary>
        protected bool InTransaction
        {
            #region Performance
            // Access in loops.
            #endregion Performance
            get { return this._helper.IsTransactionInProgress; }
        }

        /// <summary>
        /// Moves the current selection cell left.
        /// </summary>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool MoveLeft()
        {
            // All base navigation members report failure, so a manager overrides only the moves it
            // supports.
            return false;
        }

        /// <summary>
        /// Moves the current selection cell right.
        /// </summary>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool MoveRight()
        {
            return false;
        }

        /// <summary>
        /// Moves the current selection cell up.
        /// </summary>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool MoveUp()
        {
            return false;
        }

        /// <summary>
        /// Gets whether the current selection can move down.
        /// </summary>
        /// <returns>Whether the operation can be performed.</returns>
        public virtual bool CanMoveDown()
        {
            // MoveOrInsertNext consults this. Returning false skips the move-down branch.
            return false;
        }

        /// <summary>
        /// Gets whether the current selection can move right.
        /// </summary>
        /// <returns>Whether the operation can be performed.</returns>
        public virtual bool CanMoveRight()
        {
            // MoveOrInsertNext consults this after both down options have failed.
            return false;
        }

        /// <summary>
        /// Moves the current selection down.
        /// </summary>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool MoveDown()
        {
            return false;
        }

        /// <summary>
        /// Move down or insert a new cell and edit the content.
        /// </summary>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool MoveOrInsertNext(Action<string, Action> doTx)
        {
#region Performance
            // Used in loops navigating.
#endregion Performance

            bool result = false;
            // The priority order is: move down, insert below, move right, insert to the right.
            // Only the first applicable step runs, each in its own transaction.
            if (this.CanMoveDown())
            {
                // result is written inside the lambda, so the returned value reflects the step
                // only if doTx runs the action before it returns.
                doTx(SR.TransactionSwitchCell, () => result = this.MoveDown());
                return result;
            }

            if (this.CanInsertCell(CellDirections.Down))
            {
                doTx(SR.TransactionInsertCell, () => result = this.InsertCell(CellDirections.Down));
                return result;
            }

            if (this.CanMoveRight())
            {
                doTx(SR.TransactionSwitchCell, () => result = this.MoveRight());
                return result;
            }

            if (this.CanInsertCell(CellDirections.Right))
            {
                doTx(SR.TransactionInsertCell, () => result = this.InsertCell(CellDirections.Right));
                return result;
            }

            // Reached with result still false. No transaction is opened when nothing applies.
            return result;
        }

        /// <summary>
        /// Gets the selected sub control.
        /// </summary>
        /// <remarks>
        /// If the designer is a page, as an example, it may manage the last control but
        /// this method may still return null, as the last control has an internal state and it
        /// is not selectable itself.
        /// </remarks>
        /// <returns>The selected control.</returns>
        public DataObject GetSelectedControl()
        {
            // With the base GetCurrentInnerControl this is always null. A subclass must override
            // it to expose a sub-selection.
            var subSelected = this.GetCurrentInnerControl();
            if (subSelected != null)
            {
                // The peer is dereferenced without a check, so the factory must supply an
                // IDesignMetadata for any control GetCurrentInnerControl returns.
                var metadata = this._factory.GetPeer<IDesignMetadata>(subSelected);
                // A control that is not sub-selectable is hidden from callers even though it is
                // current.
                if (metadata.IsSubSelectable)
                    return subSelected;
            }

            return null;
        }

        /// <summary>
        /// Swaps the current cell content one towards the top of the control.
        /// </summary>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool SwapUp()
        {
            return false;
        }

        /// <summary>
        /// Swaps the current cell content one towards the bottom of the control.
        /// </summary>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool SwapDown()
        {
            return false;
        }

        /// <summary>
        /// Swaps the current cell content one towards the left of the control.
        /// </summary>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool SwapLeft()
        {
            return false;
        }

        /// <summary>
        /// Swaps the current cell content one towards the right of the control.
        /// </summary>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool SwapRight()
        {
            return false;
        }

        /// <summary>
        /// Moves the selection to the first cell/container in the current control.
        /// </summary>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool MoveToStart()
        {
            return false;
        }

        /// <summary>
        /// Moves the selection to the specified cell.
        /// </summary>
        /// <param name="cell">The cell to move to.</param>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool MoveTo(DataObject cell)
        {
            return false;
        }

        /// <summary>
        /// Returns the visual element hosing the only text box in the control.
        /// </summary>
        /// <returns>The visual element hosing the only text box in the control.</returns>
        public virtual UIElement GetSingleTextElement()
        {
            return null;
        }

        /// <summary>
        /// Clears the selection.
        /// </summary>
        public virtual void ClearSelection()
        {
        }

        /// <summary>
        /// Inserts the last added cell as the current one, at its specific position
        /// (it is too late to use the current cell for that as the operation
        /// would create invalid an index-grid two dimensional array).
        /// </summary>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool InsertLastCell()
        {
            return false;
        }

        /// <summary>
        /// Gets the visible resize directions.
        /// </summary>
        /// <returns>The resize directions.</returns>
        public virtual ResizeDirections GetResizeDirections()
        {
            // None means no resize handles are offered.
            return ResizeDirections.None;
        }

        /// <summary>
        /// Gets the directions that the designer can insert a cell in.
        /// </summary>
        /// <returns>The insert directions.</returns>
        public virtual CellDirections GetInsertDirections()
        {
            return CellDirections.None;
        }

        /// <summary>
        /// Gets the visual directions that the designer can insert a cell in.
        /// </summary>
        /// <returns>The visual insert directions.</returns>
        public virtual CellDirections GetVisualInsertDirections()
        {
            // Override when the insert buttons shown should differ from the inserts actually
            // allowed.
            return this.GetInsertDirections();
        }

        /// <summary>
        /// Gets whether a given insert is allowed.
        /// </summary>
        /// <param name="direction">The direction of the insert.</param>
        /// <returns>Whether the operation can be performed.</returns>
        public virtual bool CanInsertCell(CellDirections direction)
        {
            // MoveOrInsertNext asks this for Down and then Right. False disables that insert
            // branch.
            return false;
        }

        /// <summary>
        /// Inserts a new cell in the requested direction.
        /// </summary>
        /// <param name="direction">The direction of the insert.</param>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool InsertCell(CellDirections direction)
        {
            return false;
        }

        /// <summary>
        /// Deletes the current selection.
        /// </summary>
        /// <returns>The success or failure of the operation.</returns>
        public virtual bool DeleteCurrent()
        {
            return false;
        }

        /// <summary>
        /// Gets whether the current selection can be deleted.
        /// </summary>
        /// <returns>Whether the operation can be performed.</returns>
        public virtual bool CanDeleteCurrent()
        {
            return false;
        }

        /// <summary>
        /// Returns whether this designer should be activated when mouse clicked over it
        /// regardless of any internal state.
        /// </summary>
        /// <returns>Whether this designer should be activated.</returns>
        public virtual bool ShouldActivate()
        {
            // By default any click activates the manager, whatever its internal state.
            return true;
        }

        /// <summary>
        /// Performs a click on the given mouse position.
        /// </summary>
        /// <param name="point">The location of the position in the top designer.</param>
        /// <param name="alreadyActivated">Indicates whether the <see cref="Activate"/> method was already called.</param>
        /// <param name="doTx">The action to execute inside the transaction.</param>
        /// <param name="activateManager">OUT: whether the designer should be activated.</param>
        /// <returns>Whether this designer should be marked for deselection.</returns>
        public virtual bool PerformClick(Point point, bool alreadyActivated, Action<string, Action> doTx, out bool activateManager)
        {
            // The out value must be assigned on every path. By default the manager neither
            // activates nor asks for deselection.
            activateManager = false;
            return false;
        }

        /// <summary>
        /// Performs a click on the given mouse position.
        /// </summary>
        /// <param name="point">The location of the position.</param>
        /// <param name="alreadyActivated">Indicates whether the <see cref="Activate"/> method was already called.</param>
        /// <param name="doTx">The action to execute inside the transaction.</param>
        /// <returns>Whether this designer should be activated.</returns>
        public virtual bool PerformDoubleClick(Point point, bool alreadyActivated, Action<string, Action> doTx)
        {
            return false;
        }

        /// <summary>
        /// Activates the current manager or the manager that should be and
        /// as such it can be queried for current state. For example it is
        /// temporarily made selected so that the right side tips are correct.
        /// </summary>
        public virtual void Activate()
        {
        }

        /// <summary>
        /// Deactivates a manager that was <see cref="Activate"/>d.
        /// </summary>
        public virtual void Deactivate()
        {
        }

        /// <summary>
        /// Gets whether the managed control can receive a list of items
        /// when dragged over.
        /// </summary>
        /// <param name="item">The items to check for.</param>
        /// <param name="itemsBounds">The bounds of the items.</param>
        /// <returns>Whether the control can receive the items.</returns>
        public virtual bool CanDrop(IEnumerable<DataObject> item, Rect itemsBounds)
        {
            return false;
        }

        /// <summary>
        /// Puts the item inside the managed contrl.
        /// </summary>
        /// <param name="items">The items to put.</param>
        /// <param name="itemsBounds">the bounds of the items.</param>
        /// <param name="mousePosition">The position of the mouse.</param>
        /// <returns>Whether the control could get the items.</returns>
        public virtual bool Drop(IEnumerable<DataObject> items, Rect itemsBounds, Point mousePosition)
        {
            return false;
        }

        /// <summary>
        /// Gives a manager the opportunity to update as the items are dragged over.
        /// Calls made here may be called without <see cref="Activate"/> being called
        /// first.
        /// </summary>
        /// <param name="items">The item currently held.</param>
        /// <param name="itemsBounds">The bounds of the items.</param>
        /// <param name="mousePosition">The position of the mouse.</param>
        /// <returns>Whether the manager updated something that requires a refresh
        /// of the current view.</returns>
        public virtual bool DragOver(IEnumerable<DataObject> items, Rect itemsBounds, Point mousePosition)
        {
            return false;
        }

        /// <summary>
        /// Gets whether a manager can accept a drop of the specified item.
        /// </summary>
        /// <param name="item">The item to check.</param>
        /// <returns>Whether the manager can accept the drop of the given item.</returns>
        public virtual bool CanDrop(IItem item)
        {
            return false;
        }

        /// <summary>
        /// Drops the given item in managing cell at the given mouse position.
        /// </summary>
        /// <param name="item">The item to drop.</param>
        /// <param name="mousePosition">The position of the mouse.</param>
        /// <returns>Whether the manager accepted the item.</returns>
        public virtual bool Drop(IItem item, Point mousePosition)
        {
            return false;
        }

        /// <summary>
        /// Gives a manager the opportunity to update as the items are dragged over.
        /// Calls made here may be called without <see cref="Activate"/> being called
        /// first.
        /// </summary>
        /// <param name="item">The item currently held.</param>
        /// <param name="mousePosition">The position of the mouse.</param>
        /// <returns>Whether the manager updated something that requires a refresh
        /// of the current view.</returns>
        public virtual bool DragOver(IItem item, Point mousePosition)
        {
            return false;
        }

        /// <summary>
        /// Ensures that a certain cell is visible and is a target of a scroll operation
        /// if necessary.
        /// </summary>
        /// <param name="cell">The cell to view.</param>
        /// <returns>Whether the control should be visible for the given position.</returns>
        public virtual bool ScrollIntoView(DataObject cell)
        {
            // True means the control should stay visible. The base class has nothing to scroll.
            return true;
        }

        /// <summary>
        /// Performs the tab operation.
        /// </summary>
        /// <param name="doTx">Performs an action in a transaction.</param>
        /// <returns>Whether the key was handled.</returns>
        public virtual bool HandleTab(Action<string, Action> doTx)
        {
            return false;
        }

        /// <summary>
        /// Notifies the manager that enter is down - a sub control like the button may take this.
        /// </summary>
        /// <param name="doTx">Performs an action in a transaction.</param>
        /// <returns>Whether the enter key down was handled.</returns>
        public virtual bool PerformEnterDown(Action<string, Action> doTx)
        {
            return false;
        }

        /// <summary>
        /// Notifies the manager that enter is up - a sub control like the button may take this.
        /// </summary>
        /// <param name="doTx">Performs an action in a transaction.</param>
        /// <returns>Whether the enter key down was handled.</returns>
        public virtual bool PerformEnterUp(Action<string, Action> doTx)
        {
            return false;
        }

        /// <summary>
        /// Gives a manager the opportunity to update the new control after it was
        /// dropped in it.
        /// </summary>
        /// <returns>Whether indeed the control was updated for design.</returns>
        public virtual bool PrepareNewControlForDesign()
        {
            return false;
        }

        /// <summary>
        /// Gives a manager the opportunity to update the control before it is being
        /// design-time selected.
        /// </summary>
        /// <param name="mousePosition">The position of the mouse.</param>
        /// <returns>Whether indeed the control was updated for design.</returns>
        public virtual bool PrepareControlForDesign(Point mousePosition)
        {
            return false;
        }

        /// <summary>
        /// A chance to modify the bounds of the control according to what the designer
        /// thinks is a better approximation of what the result should bee.
        /// </summary>
        /// <param name="bounds">The proposed bounds.</param>
        /// <returns>The adjusted bounds.</returns>
        public virtual Rect AdjustBoundsAccordingToCurrentDesignTimeState(Rect bounds)
        {
            // The identity by default: the proposed bounds are accepted unchanged.
            return bounds;
        }

        /// <summary>
        /// Looks at whether the designer should edit the content for a Left mouse down.
        /// </summary>
        /// <param name="modelUnderMouse">The control under mouse.</param>
        /// <param name="selected">The selection in this designer.</param>
        /// <param name="subselection">The sub-selection of this designer, if any.</param>
        /// <returns>Whether the designer wants the control to be edited.</returns>
        public virtual bool ShouldEditOnLeftMouseDown(DataObject modelUnderMouse, DataObject selected, DataObject subselection)
        {
            // By default editing starts only when the clicked item is the current selection and
            // nothing inside it is sub-selected.
            return modelUnderMouse == selected && subselection == null;
        }

        /// <summary>
        /// Invoked when the state of the manager is restored.
        /// </summary>
        /// <param name="oldState">The state it was replaced by.</param>
        protected abstract void OnStateRestored(TState oldState);

        /// <summary>
        /// Finds a ui element of the specified kind in the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of element to find.</typeparam>
        /// <param name="element">The root of the visual tree.</param>
        /// <returns>The found element.</returns>
        protected static T FindInVisualTree<T>(UIElement element)
            where T : UIElement
        {
#region Performance
            // No usages, just in case.
#endregion Performance
            return FindInVisualTree<T>(element, null);
        }

        /// <summary>
        /// Finds a ui element with the specified name of the specified kind in the visual tree.
        /// </summary>
        /// <typeparam name="T">The type of element to find.</typeparam>
        /// <param name="element">The root of the visual tree.</param>
        /// <param name="name">The name of the element.</param>
        /// <returns>The found element.</returns>
        protected static T FindInVisualTree<T>(UIElement element, string name)
            where T : UIElement
        {
#region Performance
            // Access fine.
#endregion Performance
            T result = FindInVisualTreeInner<T>(element, name);
            // A first miss can mean that the template parts do not exist yet. ApplyTemplate
            // returns true only when it built a new tree, and only then is a second search
            // worthwhile.
            if (result == null)
            {
                var control = element as System.Windows.Controls.Control;
                if (control != null && control.ApplyTemplate())
                    result = FindInVisualTreeInner<T>(element, name);
            }

            return result;
        }

        /// <summary>
        /// Gets the currently visible sub designer/control underneath the mouse.
        /// </summary>
        /// <returns>The current sub designer.</returns>
        protected virtual DataObject GetCurrentInnerControl()
        {
            // Null means no inner control, which makes GetSelectedControl return null.
            return null;
        }

        /// <summary>
        /// Enumerates the elements under the mouse but having the managed control as the stop control.
        /// </summary>
        /// <param name="point">The point for hit testings.</param>
        /// <param name="acceptCondition">The condition to accept the returned element.</param>
        /// <returns>The enumerated elements under the mouse.</returns>
        protected IEnumerable<FrameworkElement> HitInside(Point point, Func<FrameworkElement, bool> acceptCondition = null)
        {
            // This is an iterator, so the hit test runs only when the result is enumerated, not
            // when the method is called.
            var stop = this.Helper.ToVisual(this.Control);
            foreach (UIElement element in this.Helper.VisualHitTest(point))
            {
#region Performance
                // Access fine.
#endregion Performance
                var elementAsFramework = element as FrameworkElement;
                if (elementAsFramework != null)
                {
                    if (acceptCondition == null || acceptCondition(elementAsFramework))
                        yield return elementAsFramework;
                }

                // The check follows the yield, so the managed control's own visual is still
                // returned when it passes the condition. Nothing hit after it is returned.
                if (element == stop)
                    break;
            }
        }

        /// <summary>
        /// A depth-first, pre-order search that returns the first match. Recursion depth equals the
        /// depth of the visual tree.
        /// </summary>
        private static T FindInVisualTreeInner<T>(UIElement element, string name)
            where T : UIElement
        {
#region Performance
            // Accessed in loops.
#endregion Performance
            int childCount = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < childCount; i++)
            {
#region Performance
                // Array access inside loop fine.
#endregion Performance
                var child = VisualTreeHelper.GetChild(element, i);
                // A child that is not a UIElement is skipped together with its whole subtree.
                var childAsElement = child as UIElement;
                if (childAsElement != null)
                {
#region Performance
                    // Cast inside a loop fine.
#endregion Performance
                    var childAsT = child as T;
                    if (childAsT != null)
                    {
                        // A null name accepts the first element of type T.
                        if (name == null)
                            return childAsT;

#region Performance
                        // Casting twice acceptable - perfect case flow would do it once, but to minimize cases it is
                        // better to bail faster on null without the need for extra boolean place holder.
#endregion Performance
                        var childAsFramework = childAsElement as FrameworkElement;
                        // Elements that are not FrameworkElements have no Name, so they can never
                        // match a non-null name.
                        if (childAsFramework != null && childAsFramework.Name == name)
                            return childAsT;
                    }

                    // Children are searched even when the child itself was a T with the wrong
                    // name.
                    T result = FindInVisualTreeInner<T>(childAsElement, name);
                    if (result != null)
                        return result;
                }
            }

            // Null when nothing matches, since T is a reference type.
            return default(T);
        }
    }
}
