/*
 * Draws a grid-cell editing overlay over the adorned control and turns keyboard gestures into cell
 * moves, swaps, inserts and deletes. Configure must be called before the overlay can draw
 * anything, since it stores the cell manager, picks up its current cell and registers the keyboard
 * task ahead of the tool's other tasks. UpdateVisualState places the highlight, the insert arrows
 * and the remove button from the cell's bounds scaled by the viewport zoom. The cell's
 * BoundsChanged event, zoom changes and adorner resizes all trigger that placement again. The
 * nested task runs the keyboard commands, and it does nothing while an interactive operation is in
 * progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Infragistics.Designers;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Adorners
{
    public partial class DirectManipulationAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// Created once in the constructor and reused: it is inserted into the main tool's task
        /// list on each Configure and removed on dispose.
        /// </summary>
        private readonly DirectManipulationTask _task;
        private readonly EditInPlaceAdornerProvider _editInPlaceProvider;
        /// <summary>
        /// The cell manager passed to Configure; it stays null until then, so UpdateCell and
        /// UpdateVisualState must not run before Configure.
        /// </summary>
        private ICellManager _cursor;
        /// <summary>
        /// The cell whose BoundsChanged event is currently subscribed; UpdateCell detaches the old
        /// cell before it replaces this field.
        /// </summary>
        private ICell _cell;

        public DirectManipulationAdorner(DesignerServices services, EditInPlaceAdornerProvider editInPlaceProvider)
            : base(services, false)
        {
            InitializeComponent();

            SetZIndex(AdornerIndex.Eight);

            _editInPlaceProvider = editInPlaceProvider;

            // Each arrow button inserts a cell on its own side of the current one, through the
            // same ControlDesignServices.Insert call that the Ctrl/Apple arrow keys use.
            Left.Click += (s, e) => this.Services.ControlDesignServices.Insert(CellDirections.Left);
            Right.Click += (s, e) => this.Services.ControlDesignServices.Insert(CellDirections.Right);
            Up.Click += (s, e) => this.Services.ControlDesignServices.Insert(CellDirections.Up);
            Down.Click += (s, e) => this.Services.ControlDesignServices.Insert(CellDirections.Down);

            Remove.Click += (s, e) => this.Services.ControlDesignServices.Delete();

            _task = new DirectManipulationTask(this.Services.ControlDesignServices, services.InteractiveOperationsServices);

            this.Services.ViewportServices.ViewportChanged += ViewportServicesViewportChanged;
        }

        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            Rect current = this.GetAdornerBounds();
            // Maps the adorned visual's local rectangle (0,0,ActualWidth,ActualHeight) into
            // adorner-layer coordinates, which are the coordinates the canvas position uses.
            Rect newBounds = this.Services.LayerServices.ElementToAdornerTransformation(this.AdornedVisual).TransformBounds(new Rect(0, 0, this.AdornedVisual.ActualWidth, this.AdornedVisual.ActualHeight));

            // Repositioning and the bounds notification happen only when the bounds really
            // changed, so repeated calls with a stable layout cost nothing.
            if (current != newBounds)
            {
                Canvas.SetLeft(this, newBounds.X);
                Canvas.SetTop(this, newBounds.Y);

                this.Width = newBounds.Width;
                this.Height = newBounds.Height;

                // The size change can move the cell within the control, so the child buttons are
                // placed again.
                UpdateVisualState();

                this.NotifyBoundsChanged(current, newBounds);
            }

        }

        public void Configure(DataObject adornedModel, FrameworkElement adornedVisual, ICellManager cellManager)
        {
            // Index 0 puts this task ahead of the tool's existing tasks in the list.
            this.Services.MainTool.Tasks.Insert(0, _task);

            this.Configure(adornedModel, adornedVisual);
            // The cell manager is stored before UpdateCell, which reads the current cell from it.
            _cursor = cellManager;

            this.UpdateCell();
            this.ListenToVisibilityUpdates();

            // Uses the cell that UpdateCell just stored, so the two calls must stay in this order.
            _editInPlaceProvider.TurnOnFor(adornedModel, this._cell);
        }

        protected override void OnAdornerDisposed()
        {
            this.Services.InteractiveOperationsServices.OperationBegan -= OnOperationBegan;
            this.Services.InteractiveOperationsServices.OperationEnded -= OnOperationEnded;
            this.Services.ViewportServices.ViewportChanged -= ViewportServicesViewportChanged;

            // Takes the keyboard task out of the tool so that arrow and tab keys stop driving cell
            // navigation once the adorner is gone.
            this.Services.MainTool.Tasks.Remove(this._task);

            base.OnAdornerDisposed();

            this._editInPlaceProvider.TurnOff();
            if (this._cell != null)
            {
                // _cell itself is kept; a later UpdateCell removes the handler again, which has no
                // effect on a handler that is already removed.
                this._cell.BoundsChanged -= CellBoundsChanged;
            }
        }

        private void ListenToVisibilityUpdates()
        {
            // Starts visible, because a reused adorner may have been collapsed by an operation
            // that began before it was disposed.
            this.Visibility = Visibility.Visible;

            this.Services.InteractiveOperationsServices.OperationBegan += OnOperationBegan;
            this.Services.InteractiveOperationsServices.OperationEnded += OnOperationEnded;
            // The adorner is reused, so the handler removed at dispose is attached again here.
            this.Services.ViewportServices.ViewportChanged -= ViewportServicesViewportChanged;
            // Removing first means the constructor's subscription and this one never stack, so the
            // handler runs once per event.
            this.Services.ViewportServices.ViewportChanged += ViewportServicesViewportChanged;
        }

        private void OnOperationBegan(object sender, EventArgs e)
        {
            // Hides the whole overlay while a drag or other interactive operation runs;
            // OnOperationEnded shows it again.
            this.Visibility = Visibility.Collapsed;
        }

        private void OnOperationEnded(object sender, EventArgs e)
        {
            this.Visibility = Visibility.Visible;
        }

        private void UpdateCell()
        {
            if (this._cell != null)
            {
                this._cell.BoundsChanged -= CellBoundsChanged;
            }
            // May return null, in which case no handler is attached and UpdateVisualState leaves
            // the children where they are.
            this._cell = this._cursor.GetCurrentCell();
            if (this._cell != null)
            {
                this._cell.BoundsChanged += CellBoundsChanged;
            }
        }

        private void CellBoundsChanged(object sender, EventArgs e)
        {
            this.UpdateVisualState();
        }

        private void UpdateVisualState()
        {
            // Zoom is a percentage, so 150 becomes a factor of 1.5.
            double zoom = this.Services.ViewportServices.Zoom / 100.0;
            // Nothing to position when there is no current cell.
            if (this._cell == null)
            {
                return;
            }
            Rect originalRect = this._cell.Bounds;
            // Scales the cell bounds by the zoom: bounds (10,20,100,40) at zoom 1.5 become
            // (15,30,150,60), in the adorner's own coordinates.
            Rect zoomedRect = new Rect(originalRect.Left * zoom, this._cell.Bounds.Top * zoom, this._cell.Bounds.Width * zoom, this._cell.Bounds.Height * zoom);

            Canvas.SetLeft(this.Highlight, zoomedRect.Left);
            Canvas.SetTop(this.Highlight, zoomedRect.Top);

            this.Highlight.Width = zoomedRect.Width;
            this.Highlight.Height = zoomedRect.Height;

            // All four arrows start collapsed, and only the directions that the cell manager
            // reports are shown again below.
            this.Left.Visibility = this.Right.Visibility = this.Down.Visibility = this.Up.Visibility = Visibility.Collapsed;

            bool displayOnParent = this._cursor.DisplayCellControlsOnParent;

            double maxTop = double.PositiveInfinity;
            double minRight = double.NegativeInfinity;

            // With controls shown on the parent, the arrows are pushed outside the control itself:
            // maxTop 0 keeps the Left/Right arrows above the control's top edge, and minRight
            // keeps the Up/Down arrows past the control's right edge.
            if (displayOnParent)
            {
                Rect parentBounds = this.Services.Tree.GetBounds(this._cursor.Control);
                maxTop = 0;
                minRight = parentBounds.Width;
            }

            CellDirections direction = this._cursor.GetVisualInsertDirections();
            if ((direction & CellDirections.Left) != 0)
            {
                // Centres the arrow on the cell's left edge and puts it 4 units above the top:
                // with a 24x24 arrow and the cell above, left = 15 - 12 = 3 and top = 30 - 24 - 4
                // = 2.
                Canvas.SetLeft(this.Left, zoomedRect.Left - Math.Floor(this.Left.Width / 2));
                Canvas.SetTop(this.Left, Math.Min(maxTop, zoomedRect.Top) - this.Left.Height - 4);
                this.Left.Visibility = Visibility.Visible;
            }

            if ((direction & CellDirections.Right) != 0)
            {
                Canvas.SetLeft(this.Right, zoomedRect.Right - Math.Ceiling(this.Left.Width / 2));
                Canvas.SetTop(this.Right, Math.Min(maxTop, zoomedRect.Top) - this.Right.Height - 4);
                this.Right.Visibility = Visibility.Visible;
            }

            if ((direction & CellDirections.Up) != 0)
            {
                // The Up and Down arrows sit in a column to the right of the cell, centred on its
                // top and bottom edges.
                Canvas.SetLeft(this.Up, Math.Max(minRight, zoomedRect.Right) + this.Up.Height + 4);
                Canvas.SetTop(this.Up, zoomedRect.Top - Math.Floor(this.Up.Width / 2));
                this.Up.Visibility = Visibility.Visible;
            }

            if ((direction & CellDirections.Down) != 0)
            {
                Canvas.SetLeft(this.Down, Math.Max(minRight, zoomedRect.Right) + this.Down.Height + 4);
                Canvas.SetTop(this.Down, zoomedRect.Top + zoomedRect.Height - Math.Ceiling(this.Down.Width / 2));
                this.Down.Visibility = Visibility.Visible;
            }

            // The highlight disappears only when no insert direction is offered and the manager
            // hides cell borders; otherwise it stays at 0.6.
            this.Highlight.Opacity = (direction == CellDirections.None && _cursor.HideCellBorders) ? 0 : 0.6;

            if (this._cursor.DisplayVisualDelete)
            {
                this.Remove.Visibility = Visibility.Visible;

                // With vertical insert arrows the remove button goes to the left of the cell,
                // centred vertically; a 20-unit button on the 60-unit-tall cell gets top = 30 +
                // (60 - 20) / 2 = 50.
                if ((direction & CellDirections.Up) != 0 || (direction & CellDirections.Down) != 0)
                {
                    Canvas.SetLeft(this.Remove, zoomedRect.Left - this.Remove.Width - 5);
                    Canvas.SetTop(this.Remove, zoomedRect.Top + ((zoomedRect.Height - this.Remove.Height) / 2));
                }
                else
                {
                    // Otherwise the button is centred horizontally 5 units below the cell: right
                    // 165 - (150 + 20) / 2 = 80, which equals left 15 + (150 - 20) / 2.
                    Canvas.SetLeft(this.Remove, zoomedRect.Right - ((zoomedRect.Width + this.Remove.Width) / 2));
                    Canvas.SetTop(this.Remove, zoomedRect.Bottom + 5);
                }
            }
            else
            {
                this.Remove.Visibility = Visibility.Collapsed;
            }

        }

        void ViewportServicesViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            // Only a zoom change redraws the children, because their positions are the cell bounds
            // scaled by the zoom.
            if (e.NewZoom != e.OldZoom)
            {
                UpdateVisualState();
            }
        }

        /// <summary>
        /// Maps keyboard gestures to ControlDesignServices commands: plain arrows move,
        /// Shift+arrows swap, Ctrl or Apple plus an arrow inserts, Tab and Shift+Tab walk the
        /// cells, Delete and Backspace delete, and Enter moves or inserts.
        /// </summary>
        class DirectManipulationTask : BaseTask
        {
            private readonly ControlDesignServices _edit;
            private readonly InteractiveOperationsServices _interactiveOperationsServices;

            public DirectManipulationTask(ControlDesignServices edit, InteractiveOperationsServices interactiveOperationsServices)
            {
                _edit = edit;
                _interactiveOperationsServices = interactiveOperationsServices;

                SubscribeAndActivate(UpInput, OnUp);
                SubscribeAndActivate(DownInput, OnDown);
                SubscribeAndActivate(LeftInput, OnLeft);
                SubscribeAndActivate(RightInput, OnRight);

                SubscribeAndActivate(ShiftTabKeyInput, OnTabLeft);
                SubscribeAndActivate(TabKeyInput, OnTab);
                SubscribeAndActivate(DeleteKeyInput, OnDelete);
                // Backspace and Delete share one handler.
                SubscribeAndActivate(BackKeyInput, OnDelete);


                SubscribeAndActivate(ControlUpKeyInput, this.OnInsertUp);
                SubscribeAndActivate(ControlDownKeyInput, this.OnInsertDown);
                SubscribeAndActivate(ControlLeftKeyInput, this.OnInsertLeft);
                SubscribeAndActivate(ControlRightKeyInput, this.OnInsertRight);

                // The Apple-key arrow bindings duplicate the Control-key arrow bindings.
                SubscribeAndActivate(AppleUpKeyInput, this.OnInsertUp);
                SubscribeAndActivate(AppleDownKeyInput, this.OnInsertDown);
                SubscribeAndActivate(AppleLeftKeyInput, this.OnInsertLeft);
                SubscribeAndActivate(AppleRightKeyInput, this.OnInsertRight);

                SubscribeAndActivate(ShiftUpKeyInput, OnSwapUp);
                SubscribeAndActivate(ShiftDownKeyInput, OnSwapDown);
                SubscribeAndActivate(ShiftLeftKeyInput, OnSwapLeft);
                SubscribeAndActivate(ShiftRightKeyInput, OnSwapRight);

                SubscribeAndActivate(EnterKeyDownInput, OnEnter);
            }

            private void OnSwapRight(object sender, ExecutedToolEventArgs e)
            {
                // The swap's result is ignored; whether the gesture counts as handled depends only
                // on DisableArrowMoves.
                this.ExecuteAction(this._edit.SwapRight);
                HandleToBlockNudging(e);
            }

            private void OnSwapLeft(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(this._edit.SwapLeft);
                HandleToBlockNudging(e);
            }

            private void OnSwapDown(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(this._edit.SwapDown);
                HandleToBlockNudging(e);
            }

            private void OnSwapUp(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(this._edit.SwapUp);
                HandleToBlockNudging(e);
            }

            private void OnEnter(object sender, ExecutedToolEventArgs e)
            {
                var gestureData = (GestureData)e.Parameter;
                // Enter counts as handled only when the move or insert succeeded, so a failed
                // attempt or a running operation lets the key go on to other handlers.
                gestureData.Handled = this.ExecuteAction(() => this._edit.MoveOrInsertNext());
            }

            private void OnInsertRight(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(this._edit.Insert, CellDirections.Right);
                HandleToBlockNudging(e);
            }

            private void OnInsertLeft(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(this._edit.Insert, CellDirections.Left);
                HandleToBlockNudging(e);
            }

            private void OnInsertDown(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(this._edit.Insert, CellDirections.Down);
                HandleToBlockNudging(e);
            }

            private void OnInsertUp(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(this._edit.Insert, CellDirections.Up);
                HandleToBlockNudging(e);
            }

            private void OnDelete(object sender, ExecutedToolEventArgs e)
            {
                var gestureData = (GestureData)e.Parameter;
                gestureData.Handled = this.ExecuteAction(() => this._edit.Delete());
            }

            private void OnTab(object sender, ExecutedToolEventArgs e)
            {
                // This handler checks the running operation itself because it chains several calls
                // instead of using ExecuteAction; when it returns early, the gesture stays
                // unhandled.
                if (this._interactiveOperationsServices.OperationInProgress || this._edit.CellManager.IgnoresTab)
                {
                    return;
                }

                var gestureData = (GestureData)e.Parameter;
                // The || chain stops at the first call that returns true. At the end of a row the
                // chain tries MoveRight, then Insert Right, then MoveDown and finally Insert Down.
                gestureData.Handled = this._edit.HandleTab() //special case first (for example tab from function editor to inline properties, and need to be handled even when end of row)
                   || this._edit.MoveRight()
                    || this._edit.Insert(CellDirections.Right)
                    || this._edit.MoveDown()
                    || this._edit.Insert(CellDirections.Down);
            }

            private void OnRight(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(this._edit.MoveRight);
                HandleToBlockNudging(e); //Normally, pressing arrow keys will nudge selected item
            }

            private void OnLeft(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(this._edit.MoveLeft);
                HandleToBlockNudging(e); //Normally, pressing arrow keys will nudge selected item
            }

            private void OnTabLeft(object sender, ExecutedToolEventArgs e)
            {
                if (this._edit.CellManager.IgnoresTab)
                {
                    return;
                }

                // Shift+Tab steps left, or up when no cell lies to the left; unlike Tab it never
                // inserts.
                this.ExecuteAction(() => this._edit.MoveLeft() || this._edit.MoveUp());
                HandleToBlockNudging(e); //Normally, pressing Tab will select item at left
            }

            private void OnDown(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(this._edit.MoveDown);
                HandleToBlockNudging(e); //Normally, pressing arrow keys will nudge selected item
            }

            private void OnUp(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(this._edit.MoveUp);
                HandleToBlockNudging(e); //Normally, pressing arrow keys will nudge selected item 
            }



            void HandleToBlockNudging(ExecutedToolEventArgs e)
            {
                var gestureData = (GestureData)e.Parameter;
                // The action's success plays no part here, so with DisableArrowMoves false the key
                // also reaches the default handling even after the cell moved.
                gestureData.Handled = _edit.CellManager.DisableArrowMoves;
                //handle normal nudging only if overrriden/disabled
            }

            bool ExecuteAction(Func<bool> action)
            {
                // && short-circuits, so the action is not even invoked during an operation and the
                // result is false.
                return !_interactiveOperationsServices.OperationInProgress && action();
            }

            bool ExecuteAction(Func<CellDirections, bool> action, CellDirections direction)
            {
                // Same as the overload above, with the direction passed through to the action.
                return !_interactiveOperationsServices.OperationInProgress && action(direction);
            }
        }

    }
}
