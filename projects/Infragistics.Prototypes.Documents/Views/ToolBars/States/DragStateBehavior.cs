/*
 * Turns a press, move and release of the left mouse button over a state's list item into a drag
 * that moves the state and its children and can drop it onto another state. A press captures the
 * mouse and records the start points. Movement beyond a small tolerance confirms the drag, and
 * later moves shift every dragged item and track the state under the cursor. Releasing the button
 * runs the drop and then releases capture. Every way of ending, whether release, Escape, lost
 * capture or a data context change, funnels through EndDrag, which restores state, unhooks the
 * temporary handlers and raises DragFinished only for confirmed drags.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using System.Windows.Media;
using Infragistics.Prototypes.Documents.Views.ToolBars.States;
using Infragistics.Prototypes.Extensions;
using Infragistics.Prototypes.Model;

namespace Infragistics.Prototypes.Documents.Views.ToolBars.States
{
    /// <summary>
    /// Lets states be dragged to reposition them or to set them under a new root state.
    /// </summary>
    public class DragStateBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// Pixels the cursor must move on either axis from the press point before a press counts as
        /// a drag, so an ordinary click never moves a state.
        /// </summary>
        private const int Tolerance = 3;

        #region Members

        /// <summary>
        /// Press point in AssociatedObject coordinates; each move's offset from it is the drag
        /// distance.
        /// </summary>
        private Point _relativePosition;
        /// <summary>
        /// Non-null from a successful PrepareDrag until EndDrag, so it also marks that a press or
        /// drag is in progress.
        /// </summary>
        private FrameworkElement _draggedVisual;
        /// <summary>
        /// The dragged state followed by its children, shifted together in HandleDrag and used by
        /// Drop to refuse a drop onto the dragged subtree.
        /// </summary>
        private IRenderedElement[] _draggedItems;
        /// <summary>
        /// The dragged state's X and Y at press time, the anchor from which each move's target
        /// position is computed.
        /// </summary>
        private Point _originalPosition;
        /// <summary>
        /// Set on the first move past Tolerance; it decides whether EndDrag relayouts and raises
        /// DragFinished.
        /// </summary>
        private bool _dragConfirmed;
        /// <summary>
        /// Backing field for DropTarget; assign through the property so selection and detail stay
        /// in step.
        /// </summary>
        private StateViewModel _dropTarget;

        #endregion

        #region Public properties

        /// <summary>
        /// Identifies the IsEnabled dependency property.
        /// </summary>
        public static readonly DependencyProperty IsEnabledProperty = DependencyProperty.Register(
            "IsEnabled",
            typeof(bool),
            typeof(DragStateBehavior),
            new PropertyMetadata(true));

        /// <summary>
        /// Gets or sets a value indicating whether the drag operation is enabled. If set to false during a drag operation, the drag will be canceled.
        /// </summary>
        public bool IsEnabled
        {
            // Read only when the left button goes down, in OnMouseLeftButtonDown.
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        #endregion // Public properties


        #region Private Properties

        /// <summary>
        /// Gets the current <see cref="ViewDesignerStatesFlowViewModel"/>.
        /// </summary>
        private ViewDesignerStatesFlowViewModel ViewModel
        {
            // A null DataContext yields null, which EndDrag checks for; any other type than
            // ViewDesignerStatesFlowViewModel makes the cast throw.
            get { return (ViewDesignerStatesFlowViewModel)AssociatedObject.DataContext; }
        }

        /// <summary>
        /// Gets the state being dragged.
        /// </summary>
        private StateViewModel DraggedState
        {
            get { return ViewModel.DraggedState; }
        }

        /// <summary>
        /// Gets the state below the cursor.
        /// </summary>
        private StateViewModel DropTarget
        {
            get { return _dropTarget; }
            set
            {
                // Changing the target deselects the old one and clears its flow's detail before
                // selecting the new one and showing it as the detail, so at most one state is
                // marked as the drop target.
                if (_dropTarget != value)
                {
                    if (_dropTarget != null)
                    {
                        _dropTarget.IsSelected = false;

                        if (_dropTarget.Flow != null)
                        {
                            _dropTarget.Flow.TargetDetail = null;
                        }
                    }
                    _dropTarget = value;
                    if (_dropTarget != null)
                    {
                        _dropTarget.IsSelected = true;

                        if (_dropTarget.Flow != null)
                        {
                            _dropTarget.Flow.TargetDetail = _dropTarget;
                        }
                    }
                }
            }
        }

        #endregion // Private Properties

        #region Overrides

        protected override void OnAttached()
        {
            AssociatedObject.MouseLeftButtonDown += OnMouseLeftButtonDown;
            AssociatedObject.DataContextChanged += OnDataContextChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            AssociatedObject.DataContextChanged -= OnDataContextChanged;
        }

        #endregion

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (_draggedVisual != null)
            {
                EndDrag();
            }
        }

        /// <summary>
        /// Handlers for move, release and lost capture are added only when capture succeeds, so a
        /// failed capture leaves no drag in progress.
        /// </summary>
        private void PrepareDrag(FrameworkElement draggedVisual, Point positionInElementCoordinates)
        {
            if (AssociatedObject.CaptureMouse())
            {
                _draggedVisual = draggedVisual;
                var state = (StateViewModel)_draggedVisual.DataContext;

                _relativePosition = positionInElementCoordinates;
                _originalPosition = new Point(state.X, state.Y);

                AssociatedObject.MouseMove += OnMouseMove;
                AssociatedObject.LostMouseCapture += OnLostMouseCapture;
                AssociatedObject.MouseLeftButtonUp += OnMouseLeftButtonUp;
            }
        }

        private void StartDrag()
        {
            // Hiding the dragged visual from hit testing lets GetDropTargetViewModel find what
            // lies beneath the cursor instead of the item being dragged.
            _draggedVisual.IsHitTestVisible = false;

            var state = (StateViewModel)_draggedVisual.DataContext;

            ViewModel.DraggedState = state;
            ViewModel.TargetDetail = null; // clear the detail view so it's not directing your attention elsewhere

            // The state is put first so it moves along with its children.
            _draggedItems = state.GetChildren().Prefix(state).ToArray();

            // make sure the mouse adn keyboard don't catch us by surprise
            AssociatedObject.FindVisualChildByType<Control>().Focus();
            // Keys are taken over for the drag's duration so Escape can cancel it; EndDrag removes
            // this handler.
            AssociatedObject.KeyDown += OnKeyDown;
        }

        private void HandleDrag(StateViewModel dropTarget, Point newPositionInElementCoordinates)
        {
            // we are currently dragging an element over another visual
            DropTarget = dropTarget;

            var state = DraggedState;
            var relativeX = newPositionInElementCoordinates.X - _relativePosition.X;
            var relativeY = newPositionInElementCoordinates.Y - _relativePosition.Y;

            // update where this item is while we're dragging
            var newPosition = new Point(state.X, state.Y);
            // Delta is the target position minus the state's current one, so moves stay absolute
            // rather than piling up. Example: original (100,50), press (10,10), cursor now (25,18)
            // gives target (115,58); with the state at (110,55) each item moves by (5,3).
            var delta = new Point(_originalPosition.X + relativeX - newPosition.X, _originalPosition.Y + relativeY - newPosition.Y);

            foreach (var i in _draggedItems)
            {
                // The cast truncates fractional pixels before the shift is applied.
                i.X += (int)delta.X;
                i.Y += (int)delta.Y;
            }
        }

        private void EndDrag()
        {
            _draggedItems = null;

            if (_draggedVisual != null)
            {
                _draggedVisual.IsHitTestVisible = true;
                _draggedVisual = null;
            }

            #region Drop Target

            if (DropTarget != null)
            {
                DropTarget.IsSelected = false;
                // Assigning null through the setter also clears the flow's TargetDetail.
                DropTarget = null;
            }

            #endregion // Drop Target

            #region Dragged State

            if (ViewModel != null)
            {
                if (_dragConfirmed)
                {
                    // Relayout runs only after a confirmed drag, so a plain click leaves positions
                    // alone.
                    ViewModel.Relayout();
                }

                var state = ViewModel.DraggedState;

                if(state != null)
                {
                    // The dragged state is reselected in the enclosing StatesFlow, if there is
                    // one.
                    var flow = AssociatedObject.GetVisualAncestors().OfType<StatesFlow>().FirstOrDefault();
                    if(flow != null)
                    {
                        flow.SelectedItem = state;
                    }
                }
                ViewModel.DraggedState = null;
            }

            #endregion // Dragged State

            // When EndDrag is reached from OnLostMouseCapture, capture is already gone and this
            // release has nothing left to release.
            AssociatedObject.ReleaseMouseCapture();
            AssociatedObject.MouseMove -= OnMouseMove;
            AssociatedObject.LostMouseCapture -= OnLostMouseCapture;
            AssociatedObject.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            AssociatedObject.KeyDown -= OnKeyDown;

            if (_dragConfirmed)
            {
                _dragConfirmed = false;

                // DragFinished is paired with DragBegun: both fire only for drags that passed
                // Tolerance.
                if (DragFinished != null)
                    DragFinished(this, EventArgs.Empty);
            }
        }

        private void Drop()
        {
            var dropTarget = DropTarget;

            #region SetStateRoot

            // Dropping onto the dragged state or any of its children is refused, so a state can
            // never be placed under its own subtree.
            if (DropTarget != null
               && DraggedState != null
               && !_draggedItems.Contains(dropTarget))
            {
                ViewModel.DropOver.Execute(dropTarget);
            }

            #endregion // SetStateRoot
        }

        private void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Releasing capture raises LostMouseCapture, whose handler runs EndDrag; no drop is
            // performed on this path.
            if (e.Key == Key.Escape)
            {
                // clean up any drag and lost mouse capture will kick it off the responsibility chain
                AssociatedObject.ReleaseMouseCapture();
            }
            // Every key is marked handled while the drag is active, not only Escape.
            e.Handled = true;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Double clicks and disabled behaviour are ignored so they never start a drag.
            if (IsEnabled == false || e.ClickCount != 1) return;
            var source = GetTargetViewModel(e.GetPosition(null));

            // avoid calling when performing mouse down on the list item edit button + simple state lists scrolling
            if (source != null)
            {
                var state = (StateViewModel)source.DataContext;
                // States of the root scene and those with IsSwitchTo set cannot be dragged.
                if (!state.Scene.IsRootScene && !state.IsSwitchTo)
                {
                    // Resetting here makes each new press begin unconfirmed.
                    _dragConfirmed = false;
                    PrepareDrag(source, e.GetPosition(AssociatedObject));
                }
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            var newPositionInElementCoordinates = e.GetPosition(AssociatedObject);
            if (_dragConfirmed
                || (Math.Abs(newPositionInElementCoordinates.X - _relativePosition.X) > Tolerance
                    || Math.Abs(newPositionInElementCoordinates.Y - _relativePosition.Y) > Tolerance))
            {
                if (!_dragConfirmed)
                {
                    #region Drag Started

                    // StartDrag must run before HandleDrag because it fills _draggedItems and sets
                    // DraggedState, both of which HandleDrag reads.
                    StartDrag();
                    _dragConfirmed = true;

                    if (DragBegun != null)
                        DragBegun(this, e);

                    #endregion // Drag Started
                }

                var dropTarget = GetDropTargetViewModel(e.GetPosition(null));
                HandleDrag(dropTarget, newPositionInElementCoordinates);

                if (Dragging != null)
                    Dragging(this, e);
            }
        }

        private void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Drop runs before capture is released, because the release triggers EndDrag, which
            // clears the drop target and dragged items that Drop needs.
            Drop();
            AssociatedObject.ReleaseMouseCapture();
        }

        private void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            EndDrag();
        }

        #region Private Methods

        private FrameworkElement GetTargetViewModel(Point hostPosition)
        {
            foreach (var element in VisualTreeHelper.FindElementsInHostCoordinates(hostPosition, AssociatedObject).OfType<FrameworkElement>())
            {
                if (element.DataContext is StateViewModel)
                {
                    // Returns the ListBoxItem ancestor of the first hit element bound to a state;
                    // the search stops at that element even when it has no such ancestor.
                    return element.FindVisualAncestorByType<System.Windows.Controls.ListBoxItem>();
                }
            }
            return null;
        }

        private StateViewModel GetDropTargetViewModel(Point hostPosition)
        {
            foreach (var element in VisualTreeHelper.FindElementsInHostCoordinates(hostPosition, AssociatedObject).OfType<FrameworkElement>())
            {
                var state = element.DataContext as StateViewModel;

                if (state != null)
                {
                    // Returns the first hit element's state, which can be a state other than the
                    // one under the pointer if their visuals overlap.
                    return state;
                }
            }
            return null;
        }

        #endregion // Private Methods

        #region Events

        /// <summary>
        /// Occurs when Drag begins.
        /// </summary>
        public event MouseEventHandler DragBegun;

        /// <summary>
        /// Occurs as the element is dragged around.
        /// </summary>
        public event MouseEventHandler Dragging;

        /// <summary>
        /// Occurs when drag has finished and has settled down.
        /// </summary>
        public event EventHandler<EventArgs> DragFinished;
        #endregion // Events
    }
}
