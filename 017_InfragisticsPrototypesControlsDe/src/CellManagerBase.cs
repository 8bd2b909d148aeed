/*
 * Base for design-time cell managers of a data control, giving navigation, editing, insertion and
 * drag-and-drop members do-nothing defaults (false, None, null, or the input unchanged). A
 * subclass therefore overrides only what its control supports. It must supply the current cell,
 * whether one exists, border visibility, click positioning and state restoration. State exposes
 * the typed CurrentState as an object, and setting it hands the previous value to OnStateRestored.
 * MoveOrInsertNext chains the overridable Can/Move/Insert members, while the protected helpers
 * search the visual tree or hit-test within the control's own visual.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls;
using Infragistics.Prototypes.Model.Design;
using Infragistics.Prototypes.Model.Views;

namespace Infragistics.Prototypes.Controls.Design {
    public abstract class CellManagerBase<TControl, TState> : ICellManager, IDesignPeer where TControl : DataObject {
        private readonly IControlDesignPeerFactory _factory;
        private readonly IDesignManagerHelper _helper;
        private readonly TControl _control;

        protected CellManagerBase(TControl control, IDesignManagerHelper helper, IControlDesignPeerFactory factory) {
            _factory = factory;
            _helper = helper;
            _control = control;
        }

        /// <summary>
        /// A value that is not a TState makes the cast throw before CurrentState changes. Otherwise
        /// OnStateRestored runs after the new state is stored and receives the replaced one.
        /// </summary>
        public object State {
            get {
                return CurrentState;
            }

            set {
                var oldState = CurrentState;
                CurrentState = (TState)value;
                OnStateRestored(oldState);
            }
        }

        #region ICellManager Members

        public virtual bool DisplayCellControlsOnParent {
            get { return false; }
        }

        public virtual bool DisplayVisualDelete {
            get {
                return false;
            }
        }

        /// <summary>
        /// Arrow-key moves are disabled whenever cell borders are visible, and allowed only when
        /// the subclass hides them.
        /// </summary>
        public virtual bool DisableArrowMoves {
            get {
                return !HideCellBorders;
            }
        }

        public virtual bool IgnoresTab {
            get {
                return false;
            }
        }

        public virtual bool EnableSnapping {
            get {
                return true;
            }
        }

        DataObject IDesignPeer.Control {
            get { return Control; }
        }

        public TControl Control {
            get { return _control; }
        }

        public IDesignManagerHelper Helper {
            get { return _helper; }
        }

        public abstract bool HasCurrentCell { get; }
        public abstract bool HideCellBorders { get; }

        public abstract bool MoveToPosition(Point point, Action<string, Action> doTx);

        public virtual bool MoveLeft() {
            return false;
        }

        public virtual bool MoveRight() {
            return false;
        }

        public virtual bool MoveUp() {
            return false;
        }

        public virtual bool CanMoveDown() {
            return false;
        }

        public virtual bool CanMoveRight() {
            return false;
        }

        public virtual bool MoveDown() {
            return false;
        }

        /// <summary>
        /// Tries, in order, moving down, inserting below, moving right and inserting to the right,
        /// and runs only the first possible option inside doTx under its label. The lambda captures
        /// the outcome, so the returned value is meaningful only if doTx runs the action before
        /// returning. With the base defaults every Can check is false, so doTx is never called and
        /// the result is false.
        /// </summary>
        public virtual bool MoveOrInsertNext(Action<string, Action> doTx) {
            if (CanMoveDown()) {
                var result = false;
                doTx(SR.TransactionSwitchCell, () => result = MoveDown());

                return result;
            } else if (CanInsertCell(CellDirections.Down)) {
                var result = false;
                doTx(SR.TransactionInsertCell, () => result = InsertCell(CellDirections.Down));

                return result;
            } else if (CanMoveRight()) {
                var result = false;
                doTx(SR.TransactionSwitchCell, () => result = MoveRight());

                return result;
            } else if (CanInsertCell(CellDirections.Right)) {
                var result = false;
                doTx(SR.TransactionInsertCell, () => result = InsertCell(CellDirections.Right));

                return result;
            }

            return false;
        }

        /// <summary>
        /// Returns the inner control only when its design metadata peer marks it sub-selectable;
        /// with the default GetCurrentInnerControl the result is always null.
        /// </summary>
        public DataObject GetSelectedControl() {
            var inner = GetCurrentInnerControl();

            if (inner != null) {
                if (_factory.GetPeer<IDesignMetadata>(inner).IsSubSelectable) {
                    return inner;
                }
            }

            return null;
        }

        public virtual bool SwapUp() {
            return false;
        }

        public virtual bool SwapDown() {
            return false;
        }

        public virtual bool SwapLeft() {
            return false;
        }

        public virtual bool SwapRight() {
            return false;
        }

        public virtual bool MoveToStart() {
            return false;
        }

        public virtual bool MoveTo(DataObject cell) {
            return false;
        }

        public virtual UIElement GetSingleTextElement() {
            return null;
        }

        public virtual void ClearSelection() {

        }

        public virtual bool InsertLastCell() {
            return false;
        }

        public virtual ResizeDirections GetResizeDirections() {
            return ResizeDirections.None;
        }

        public virtual CellDirections GetInsertDirections() {
            return CellDirections.None;
        }

        /// <summary>
        /// Defaults to GetInsertDirections, so a subclass overriding only that method changes both.
        /// </summary>
        public virtual CellDirections GetVisualInsertDirections() {
            return GetInsertDirections();
        }

        public virtual bool CanInsertCell(CellDirections direction) {
            return false;
        }

        public virtual bool InsertCell(CellDirections direction) {
            return false;
        }

        public virtual bool DeleteCurrent() {
            return false;
        }

        public virtual bool CanDeleteCurrent() {
            return false;
        }
        #endregion

        #region IInputReceiver

        public virtual bool ShouldActivate() {
            return true;
        }

        public virtual bool PerformClick(Point point, bool alreadyActivated, Action<string, Action> doTx, out bool activateManager) {
            activateManager = false;
            return false;
        }

        public virtual bool PerformDoubleClick(Point point, bool alreadyActivated, Action<string, Action> doTx) {
            return false;
        }

        public virtual void Activate() {
        }

        public virtual void Deactivate() {
        }

        public virtual bool CanDrop(IEnumerable<DataObject> item, Rect itemsBounds) {
            return false;
        }

        public virtual bool Drop(IEnumerable<DataObject> items, Rect itemsBounds, Point mousePosition) {
            return false;
        }

        public virtual bool DragOver(IEnumerable<DataObject> items, Rect itemsBounds, Point mousePosition) {
            return false;
        }

        public virtual bool CanDrop(IItem item) {
            return false;
        }

        public virtual bool Drop(IItem item, Point mousePosition) {
            return false;
        }

        public virtual bool DragOver(IItem item, Point mousePosition) {
            return false;
        }

        public virtual bool ScrollIntoView(DataObject cell) {
            return true;
        }

        public virtual bool HandleTab(Action<string, Action> doTx) {
            return false;
        }

        public virtual bool PerformEnterDown(Action<string, Action> doTx) {
            return false;
        }

        public virtual bool PerformEnterUp(Action<string, Action> doTx) {
            return false;
        }

        public virtual bool PrepareNewControlForDesign() {
            return false;
        }

        public virtual bool PrepareControlForDesign(Point mousePosition) {
            return false;
        }

        public virtual Rect AdjustBoundsAccordingToCurrentDesignTimeState(Rect bounds) {
            return bounds;
        }

        public abstract ICell GetCurrentCell();

        /// <summary>
        /// Editing starts only when the click lands on the already selected model and nothing
        /// inside it is subselected.
        /// </summary>
        public virtual bool ShouldEditOnLeftMouseDown(DataObject modelUnderMouse, DataObject selected, DataObject subselection) {
            return modelUnderMouse == selected && subselection == null;
        }
        #endregion
        protected static T FindInVisualTree<T>(UIElement element) where T : UIElement {
            return FindInVisualTree<T>(element, null);
        }

        /// <summary>
        /// Searches the descendants of element, not element itself, depth first and returns the
        /// first match in visit order. If nothing matches and element is a Control for which
        /// ApplyTemplate reports a newly built template, the search runs once more over the new
        /// children.
        /// </summary>
        protected static T FindInVisualTree<T>(UIElement element, string name) where T : UIElement {
            var found = FindInVisualTreeInner<T>(element, name);
            if (found == null) {
                // If the element is a control, try to apply its template
                var c = element as System.Windows.Controls.Control;

                if (c != null && c.ApplyTemplate()) {
                    found = FindInVisualTreeInner<T>(element, name);
                }
            }

            return found;
        }

        protected TState CurrentState { get; set; }

        /// <summary>
        /// Reports whether a transaction is open on the control this manager serves.
        /// </summary>
        protected bool InTransaction {
            get { return _control.IsTransactionInProgress(); }
        }

        protected virtual DataObject GetCurrentInnerControl() {
            return null;
        }

        /// <summary>
        /// Lazily yields the FrameworkElements under point, in the order Helper.VisualHitTest
        /// reports them, filtered by acceptCondition. Enumeration stops at the visual of this
        /// manager's control, which is itself yielded if accepted, so nothing reported after it is
        /// returned. Each enumeration repeats the hit test.
        /// </summary>
        protected IEnumerable<FrameworkElement> HitInside(Point point, Func<FrameworkElement, bool> acceptCondition = null) {
            var stop = Helper.ToVisual(Control);
            foreach (var found in Helper.VisualHitTest(point)) {
                var fe = found as FrameworkElement;
                if (fe != null) {
                    if (acceptCondition == null || acceptCondition(fe)) {
                        yield return fe;
                    }
                }

                if (found == stop) {
                    break;
                }
            }
        }

        /// <summary>
        /// A child is tested before its own subtree, so a matching parent wins over a matching
        /// descendant. With a null name the first T found is returned; with a name, only a
        /// FrameworkElement whose Name equals it. Children that are not UIElements are skipped
        /// together with everything below them.
        /// </summary>
        private static T FindInVisualTreeInner<T>(UIElement element, string name) where T : UIElement {
            var childrenCount = VisualTreeHelper.GetChildrenCount(element);

            for (var i = 0; i < childrenCount; i++) {
                var child = VisualTreeHelper.GetChild(element, i);

                var childElement = child as UIElement;

                if (childElement != null) {
                    var tchild = child as T;

                    if (tchild != null) {
                        if (name == null) {
                            return tchild;
                        }

                        var fe = childElement as FrameworkElement;

                        if (fe != null && fe.Name == name) {
                            return tchild;
                        }
                    }

                    var tinnerchild = FindInVisualTreeInner<T>(childElement, name);

                    if (tinnerchild != null) {
                        return tinnerchild;
                    }
                }
            }

            return default(T);
        }

        /// <summary>
        /// Called by the State setter after CurrentState already holds the new value.
        /// </summary>
        protected abstract void OnStateRestored(TState oldState);
    }
}
