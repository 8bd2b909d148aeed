/*
 * Keeps a highlight, four insert buttons and a remove button positioned over the current cell of a
 * cell-based control in the designer, and adds a keyboard task that turns arrow, Tab, Enter,
 * Delete and modifier-key gestures into moves, inserts, swaps and deletes on
 * ControlDesignServices. Configure must be called after construction: it puts the task at the
 * front of the main tool's task list, stores the cell manager, subscribes to the current cell's
 * bounds changes and to interactive operation events, and turns edit-in-place on. Positions come
 * from the cell's bounds scaled by the viewport zoom, and are recomputed when the cell's bounds or
 * the zoom change. During an interactive operation the adorner hides unless a mouse move targets
 * the adorned or selected model. It also watches the sub-selected element's IsEnabled to set
 * IsModelEnabled, and OnAdornerDisposed undoes the subscriptions and removes the task.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Infragistics.Designers;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;
using Infragistics.Prototypes.Model;
using Infragistics.Prototypes.Model.Views.Controls;

// ReSharper disable once CheckNamespace
namespace Infragistics.Prototypes.Documents.Adorners
{
    public partial class DirectManipulationAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// Identifies the IsModelEnabled dependency property.
        /// </summary>
        public static readonly DependencyProperty IsModelEnabledProperty = DependencyProperty.Register("IsModelEnabled", typeof(bool), typeof(DirectManipulationAdorner), new PropertyMetadata(false));

        #region Members

        /// <summary>
        /// Keyboard task owned by this adorner. Configure inserts it into MainTool.Tasks and
        /// OnAdornerDisposed removes it.
        /// </summary>
        private readonly DirectManipulationTask _task;
        /// <summary>
        /// Turned on for the adorned model and current cell in Configure, and turned off on
        /// disposal.
        /// </summary>
        private readonly EditInPlaceAdornerProvider _editInPlaceProvider;
        /// <summary>
        /// Sub-selected element whose PropertyChanged is watched for IsEnabled changes. For a
        /// ListItem this holds its ListItemContent, not the item itself.
        /// </summary>
        private DataObject _lastSelectedElement;
        /// <summary>
        /// Cell manager passed to Configure, which supplies the current cell, insert directions and
        /// display flags. It is null until Configure runs.
        /// </summary>
        private ICellManager _cursor;
        /// <summary>
        /// Current cell reported by _cursor. While it is null or collapsed,
        /// UpdateRelativeProperties hides the adorner.
        /// </summary>
        private ICell _cell;

        #endregion Members

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectManipulationAdorner"/> class.
        /// </summary>
        /// <param name="services">The services.</param>
        /// <param name="editInPlaceProvider">The edit in place provider.</param>
        public DirectManipulationAdorner(DesignerServices services, EditInPlaceAdornerProvider editInPlaceProvider)
            : base(services, false)
        {
            this.InitializeComponent();

            // Sets this adorner's stacking position among the other adorners in the layer.
            this.SetZIndex(AdornerIndex.Eight);
            _editInPlaceProvider = editInPlaceProvider;

            // The four on-screen insert buttons and Remove call the same ControlDesignServices
            // methods as the keyboard handlers; Remove passes false, exactly as OnDelete does.
            this.Left.Click += (s, e) => this.Services.ControlDesignServices.Insert(CellDirections.Left);
            this.Right.Click += (s, e) => this.Services.ControlDesignServices.Insert(CellDirections.Right);
            this.Up.Click += (s, e) => this.Services.ControlDesignServices.Insert(CellDirections.Up);
            this.Down.Click += (s, e) => this.Services.ControlDesignServices.Insert(CellDirections.Down);
            this.Remove.Click += (s, e) => this.Services.ControlDesignServices.Delete(false);

            // The task receives the operations service so that its key handlers can do nothing
            // while an interactive operation is in progress.
            _task = new DirectManipulationTask(this.Services.ControlDesignServices, services.InteractiveOperationsServices);

            // OnAdornerCreated removes this handler and adds it again, so it stays attached only
            // once.
            this.Services.ViewportServices.ViewportChanged += this.ViewportServicesViewportChanged;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Gets or sets IsModelEnabled property value.
        /// </summary>
        public bool IsModelEnabled
        {
            get { return (bool)this.GetValue(IsModelEnabledProperty); }
            set { this.SetValue(IsModelEnabledProperty, value); }
        }

        #endregion Properties

        #region Overrides

        /// <summary>
        /// Updates the relative properties by
        /// syncing the adorner bounds with the adorned visual.
        /// </summary>
        /// <param name="model"></param>
        /// <param name="visual"></param>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            // Bounds before this update, compared with newBounds to decide whether to move the
            // adorner and notify listeners.
            var adornerBounds = this.GetAdornerBounds();
            // Maps the adorned visual's local rectangle (0, 0, ActualWidth, ActualHeight) into
            // adorner-layer coordinates, so the adorner covers the visual under any layer
            // transform.
            var newBounds = this.Services.LayerServices.ElementToAdornerTransformation((UIElement)this.AdornedVisual).TransformBounds(new Rect(0, 0, this.AdornedVisual.ActualWidth, this.AdornedVisual.ActualHeight));

            // Returns before any layout work while there is no visible cell. This also keeps
            // UpdateVisualState, which reads _cell.Bounds, from running without a cell.
            if (_cell == null || _cell.Visibility == Visibility.Collapsed)
            {
                this.Visibility = Visibility.Collapsed;
                return;
            }
            else
            {
                this.Visibility = Visibility.Visible;
            }

            // Position, size and cell layout are updated, and old and new rectangles are reported,
            // only when the transformed bounds actually differ.
            if (adornerBounds != newBounds)
            {
                Canvas.SetLeft(this, newBounds.X);
                Canvas.SetTop(this, newBounds.Y);
                this.Width = newBounds.Width;
                this.Height = newBounds.Height;

                this.UpdateVisualState();

                this.NotifyBoundsChanged(adornerBounds, newBounds);
            }

            // Reads the current sub-selection if none has been recorded yet, covering a selection
            // made before SubSelectionChanged was handled.
            if (_lastSelectedElement == null)
            {
                this.UpdateLastSelectedItem(this.Services.SelectionServices.SubSelection);
            }

            this.UpdateIsModelEnabled();
        }

        /// <summary>
        /// Adds the adorner mode and initializes the nudging elements.
        /// </summary>
        public void Configure(DataObject adornedModel, FrameworkElement adornedVisual, ICellManager cellManager)
        {
            // Index 0 puts this task at the front of the tool's task list. Every handler it
            // registers is non-blocking.
            this.Services.MainTool.Tasks.Insert(0, _task);
            base.Configure(adornedModel, adornedVisual);
            // _cursor must be set before UpdateCell, which asks it for the current cell.
            _cursor = cellManager;
            this.UpdateCell();

            this.ListenToVisibilityUpdates();

            // Receives the cell that UpdateCell just fetched, which may be null.
            _editInPlaceProvider.TurnOnFor(adornedModel, _cell);
        }

        protected override void OnAdornerCreated()
        {
            base.OnAdornerCreated();

            // Subscribe for any changes in the sub selection.
            this.Services.SelectionServices.SubSelectionChanged += this.SelectionServicesSubSelectionChanged;

            // Removing before adding keeps the viewport handler attached once, even though the
            // constructor already subscribed it.
            this.Services.ViewportServices.ViewportChanged -= this.ViewportServicesViewportChanged;
            this.Services.ViewportServices.ViewportChanged += this.ViewportServicesViewportChanged;
        }

        /// <summary>
        /// Disposes th adorners and removes the task.
        /// </summary>
        protected override void OnAdornerDisposed()
        {
            // These are the handlers added by ListenToVisibilityUpdates in Configure.
            this.Services.InteractiveOperationsServices.OperationBegan -= this.OnOperationBegan;
            this.Services.InteractiveOperationsServices.OperationEnded -= this.OnOperationEnded;

            // Unsubscribe for any changes in the sub selection.
            this.Services.SelectionServices.SubSelectionChanged -= this.SelectionServicesSubSelectionChanged;
            this.Services.ViewportServices.ViewportChanged -= this.ViewportServicesViewportChanged;

            if (_lastSelectedElement != null)
            {
                _lastSelectedElement.PropertyChanged -= this.LastSelectedElementPropertyChanged;
                _lastSelectedElement = null;
            }

            // The task leaves the tool's list here, so its key bindings stop acting on this
            // adorner's cells.
            this.Services.MainTool.Tasks.Remove(_task);
            base.OnAdornerDisposed();

            _editInPlaceProvider.TurnOff();
            // Detaches the bounds handler that UpdateCell attached to the current cell.
            if (_cell != null)
            {
                _cell.BoundsChanged -= this.CellBoundsChanged;
            }
        }

        #endregion Overrides

        #region Methods

        /// <summary>
        /// Detaches from the previous element before UpdateLastSelectedItem attaches to the new
        /// one, so a handler is never left on an old selection.
        /// </summary>
        private void SelectionServicesSubSelectionChanged(object sender, SubSelectionChangedEventArgs e)
        {
            if (_lastSelectedElement != null)
            {
                _lastSelectedElement.PropertyChanged -= this.LastSelectedElementPropertyChanged;
            }
            this.UpdateLastSelectedItem(e.NewSubSelection);
        }

        /// <summary>
        /// Only changes to IsEnabled matter here; all other property changes are ignored.
        /// </summary>
        private void LastSelectedElementPropertyChanged(object sender, DataPropertyChangedEventArgs e)
        {
            if (e.Property == Model.Views.Control.IsEnabledProperty)
            {
                this.UpdateIsModelEnabled();
            }
        }

        private void UpdateIsModelEnabled()
        {
            var control = _lastSelectedElement as Model.Views.Control;
            // Anything that is not a Model.Views.Control counts as enabled. For example, with
            // nothing sub-selected IsModelEnabled becomes true.
            this.IsModelEnabled = control == null || control.IsEnabled;
        }

        /// <summary>
        /// When subSelection is null, or is a ListItem whose content is not a ListItemContent,
        /// nothing is attached and _lastSelectedElement keeps its value.
        /// </summary>
        private void UpdateLastSelectedItem(DataObject subSelection)
        {
            var listItem = subSelection as ListItem;
            if (listItem != null)
            {
                // For list items the enabled state is watched on the item's content rather than on
                // the ListItem.
                var listItemContent = ((Model.Views.IContentItem)listItem).Content as ListItemContent;
                if (listItemContent != null)
                {
                    listItemContent.PropertyChanged += this.LastSelectedElementPropertyChanged;
                    _lastSelectedElement = listItemContent;
                }
            }
            else if (subSelection != null)
            {
                subSelection.PropertyChanged += this.LastSelectedElementPropertyChanged;
                _lastSelectedElement = subSelection;
            }
        }

        private void ListenToVisibilityUpdates()
        {
            //Initially set the visibility to true.
            Visibility = Visibility.Visible;
            // Configure attaches these handlers and OnAdornerDisposed detaches them.
            this.Services.InteractiveOperationsServices.OperationBegan += this.OnOperationBegan;
            this.Services.InteractiveOperationsServices.OperationEnded += this.OnOperationEnded;
        }

        /// <summary>
        /// A sender other than MouseMoveOperationHelper collapses the whole adorner for the length
        /// of the operation.
        /// </summary>
        private void OnOperationBegan(object sender, EventArgs e)
        {
            MouseMoveOperationHelper moveHelper = sender as MouseMoveOperationHelper;
            if (moveHelper == null)
            {
                Visibility = Visibility.Collapsed;
                return;
            }

            // The adorner stays visible only when exactly one model is affected and it is the
            // adorned model, the cursor's selected control, or that control's content. In that
            // case the buttons are hidden and the highlight remains; with zero or several models
            // the adorner collapses.
            if (moveHelper.Element != null)
            {
                var modelsForHotSpotsUnderMouse = moveHelper.Element.AffectedModels;
                if (modelsForHotSpotsUnderMouse.Count == 1)
                {
                    //Only 1 model under the mouse click.
                    var modelUnderMouse = modelsForHotSpotsUnderMouse.Single();
                    var contentModel = this._cursor.GetSelectedControl() as Model.Views.IContentItem;

                    if (modelUnderMouse == this.AdornedModel || modelUnderMouse == this._cursor.GetSelectedControl() || (contentModel != null && modelUnderMouse == contentModel.Content))
                    {
                        ButtonsContainer.Visibility = Visibility.Collapsed;
                        Visibility = Visibility.Visible;
                        return;
                    }
                }
            }

            Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Restores both the buttons and the adorner, however OnOperationBegan left them.
        /// </summary>
        private void OnOperationEnded(object sender, EventArgs e)
        {
            ButtonsContainer.Visibility = Visibility.Visible;
            Visibility = Visibility.Visible;
        }

        #endregion Methods

        #region Nudging methods

        /// <summary>
        /// Moves the BoundsChanged subscription from the old cell to the cell the cursor now
        /// reports, so only the current cell triggers UpdateVisualState.
        /// </summary>
        private void UpdateCell()
        {
            if (_cell != null)
            {
                _cell.BoundsChanged -= this.CellBoundsChanged;
            }

            _cell = _cursor.GetCurrentCell();

            if (_cell != null)
            {
                _cell.BoundsChanged += this.CellBoundsChanged;
            }
        }

        private void CellBoundsChanged(object sender, EventArgs e)
        {
            this.UpdateVisualState();
        }

        /// <summary>
        /// Lays out the highlight and buttons inside the adorner from _cell.Bounds, so _cell must
        /// not be null. Its callers check this, and CellBoundsChanged is only ever attached to a
        /// non-null cell.
        /// </summary>
        private void UpdateVisualState()
        {
            // Zoom is a percentage. At 150 the factor is 1.5, so a cell at (10, 20) sized 40x30 is
            // drawn at (15, 30) sized 60x45.
            double zoom = this.Services.ViewportServices.Zoom / 100;

            Rect cellBounds = _cell.Bounds;
            Rect bounds = new Rect(
                cellBounds.Left * zoom,
                _cell.Bounds.Top * zoom,
                _cell.Bounds.Width * zoom,
                _cell.Bounds.Height * zoom);
            Canvas.SetLeft(this.Highlight, bounds.Left);
            Canvas.SetTop(this.Highlight, bounds.Top);
            this.Highlight.Width = bounds.Width;
            this.Highlight.Height = bounds.Height;

            // All four insert buttons are collapsed first, then each one is shown only if its
            // direction flag is set.
            this.Left.Visibility = this.Right.Visibility = this.Down.Visibility = this.Up.Visibility = Visibility.Collapsed;

            var displayOnParent = _cursor.DisplayCellControlsOnParent;

            // With these infinities, the Math.Min and Math.Max calls below return the cell's own
            // top and right, so the buttons follow the cell. On the parent, maxTop = 0 and
            // maxRight = the control width keep the buttons at or above the control's top edge and
            // at or beyond its right edge.
            double maxTop = double.PositiveInfinity;
            double maxRight = double.NegativeInfinity;

            if (displayOnParent)
            {
                // Only the width of the control's bounds is used, as the right limit for the Up
                // and Down buttons.
                var rect = this.Services.Tree.GetBounds(_cursor.Control);
                maxTop = 0;
                maxRight = rect.Width;
            }

            // CellDirections is tested bit by bit, so any combination of the four buttons can
            // appear.
            var directions = _cursor.GetVisualInsertDirections();
            if ((directions & CellDirections.Left) != 0)
            {
                // Centres the button on the cell's left edge and places it above the cell, its
                // height plus 4 up. Example: Left 100 and width 17 give Floor(8.5) = 8, so x = 92.
                Canvas.SetLeft(this.Left, bounds.Left - Math.Floor(this.Left.Width / 2));
                Canvas.SetTop(this.Left, Math.Min(maxTop, bounds.Top) - this.Left.Height - 4);

                //Display the button.
                this.Left.Visibility = Visibility.Visible;
            }

            if ((directions & CellDirections.Right) != 0)
            {
                // Centres the button on the cell's right edge using half of the Left button's
                // width, rounded up.
                Canvas.SetLeft(this.Right, bounds.Right - Math.Ceiling(this.Left.Width / 2));
                Canvas.SetTop(this.Right, Math.Min(maxTop, bounds.Top) - this.Right.Height - 4);
                this.Right.Visibility = Visibility.Visible;
            }

            if ((directions & CellDirections.Up) != 0)
            {
                // Places the button to the right of the cell, offset by its Height plus 4, and
                // centres it on the cell's top edge using half its Width.
                Canvas.SetLeft(this.Up, Math.Max(maxRight, bounds.Right) + this.Up.Height + 4);
                Canvas.SetTop(this.Up, bounds.Top - Math.Floor(this.Up.Width / 2));
                this.Up.Visibility = Visibility.Visible;
            }

            if ((directions & CellDirections.Down) != 0)
            {
                Canvas.SetLeft(this.Down, Math.Max(maxRight, bounds.Right) + this.Down.Height + 4);
                // Same right-hand column as Up, centred on the cell's bottom edge.
                Canvas.SetTop(this.Down, bounds.Top + bounds.Height - Math.Ceiling(this.Down.Width / 2));
                this.Down.Visibility = Visibility.Visible;
            }

            //If inplace and we don't have a reorderable adorner close the border: grid lines, ect.
            this.Highlight.Opacity = (directions == CellDirections.None) && _cursor.HideCellBorders ? 0 : 0.6;

            if (_cursor.DisplayVisualDelete)
            {
                this.Remove.Visibility = Visibility.Visible;

                // When vertical insert buttons occupy the right side, Remove goes to the left of
                // the cell, centred vertically. Otherwise it goes 5 below the cell, centred
                // horizontally: Right 200, Width 100 and a Remove width of 20 give x = 200 - 60 =
                // 140.
                if ((directions & CellDirections.Up) != 0 || (directions & CellDirections.Down) != 0)
                {
                    Canvas.SetLeft(this.Remove, bounds.Left - this.Remove.Width - 5);
                    Canvas.SetTop(this.Remove, bounds.Top + ((bounds.Height - this.Remove.Height) / 2));
                }
                else
                {
                    Canvas.SetLeft(this.Remove, bounds.Right - ((bounds.Width + this.Remove.Width) / 2));
                    Canvas.SetTop(this.Remove, bounds.Bottom + 5);
                }
            }
            else
            {
                this.Remove.Visibility = Visibility.Collapsed;
            }
        }

        private void ViewportServicesViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            // Viewport changes that keep the same zoom need no relayout, because the inner
            // positions depend only on the cell bounds and the zoom.
            if (e.NewZoom != e.OldZoom && _cell != null)
            {
                this.UpdateVisualState();
            }
        }

        #endregion Nudging methods

        #region Task

        /// <summary>
        /// Maps keyboard gestures to ControlDesignServices edits. Every action is skipped while an
        /// interactive operation is in progress.
        /// </summary>
        private class DirectManipulationTask : BaseTask
        {
            private readonly ControlDesignServices _edit;
            private readonly InteractiveOperationsServices _interactiveOperationsServices;

            public DirectManipulationTask(ControlDesignServices edit, InteractiveOperationsServices interactiveOperationsServices)
            {
                _edit = edit;
                _interactiveOperationsServices = interactiveOperationsServices;

                // All bindings are non-blocking. Delete and Back share OnDelete, and the Ctrl and
                // Cmd arrow keys share the insert handlers.
                this.SubscribeAndActivate(UpInput, OnUp, blocksOtherTasks: false);
                this.SubscribeAndActivate(DownInput, OnDown, blocksOtherTasks: false);
                this.SubscribeAndActivate(LeftInput, OnLeft, blocksOtherTasks: false);
                this.SubscribeAndActivate(RightInput, OnRight, blocksOtherTasks: false);

                this.SubscribeAndActivate(ShiftTabKeyInput, OnTabLeft, blocksOtherTasks: false); //Shift+Tab
                this.SubscribeAndActivate(TabKeyInput, OnTab, blocksOtherTasks: false); //Tab

                this.SubscribeAndActivate(DeleteKeyInput, OnDelete, blocksOtherTasks: false);
                this.SubscribeAndActivate(BackKeyInput, OnDelete, blocksOtherTasks: false);
                this.SubscribeAndActivate(ControlUpKeyInput, OnInsertUp, blocksOtherTasks: false); //Ctrl+Up 
                this.SubscribeAndActivate(ControlDownKeyInput, OnInsertDown, blocksOtherTasks: false); //Ctrl+Down 
                this.SubscribeAndActivate(ControlLeftKeyInput, OnInsertLeft, blocksOtherTasks: false); //Ctrl+Left 
                this.SubscribeAndActivate(ControlRightKeyInput, OnInsertRight, blocksOtherTasks: false); //Ctrl+Right 

                this.SubscribeAndActivate(AppleUpKeyInput, OnInsertUp, blocksOtherTasks: false); //Cmd+Up 
                this.SubscribeAndActivate(AppleDownKeyInput, OnInsertDown, blocksOtherTasks: false); //Cmd+Down 
                this.SubscribeAndActivate(AppleLeftKeyInput, OnInsertLeft, blocksOtherTasks: false); //Cmd+Left 
                this.SubscribeAndActivate(AppleRightKeyInput, OnInsertRight, blocksOtherTasks: false); //Cmd+Right 

                this.SubscribeAndActivate(ShiftUpKeyInput, OnSwapUp, blocksOtherTasks: false); //Shift+Up  
                this.SubscribeAndActivate(ShiftDownKeyInput, OnSwapDown, blocksOtherTasks: false); //Shift+Down  
                this.SubscribeAndActivate(ShiftLeftKeyInput, OnSwapLeft, blocksOtherTasks: false); //Shift+Left 
                this.SubscribeAndActivate(ShiftRightKeyInput, OnSwapRight, blocksOtherTasks: false); //Shift+Right 

                this.SubscribeAndActivate(EnterKeyDownInput, OnEnter, blocksOtherTasks: false); //Press Enter 
            }

            /// <summary>
            /// For swaps, moves and inserts the action's result is ignored; HandleToBlockNudging
            /// sets Handled from DisableArrowMoves instead.
            /// </summary>
            private void OnSwapRight(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(_edit.SwapRight);
                this.HandleToBlockNudging(e);
            }

            private void OnSwapLeft(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(_edit.SwapLeft);
                this.HandleToBlockNudging(e);
            }

            private void OnSwapDown(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(_edit.SwapDown);
                this.HandleToBlockNudging(e);
            }

            private void OnSwapUp(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(_edit.SwapUp);
                this.HandleToBlockNudging(e);
            }


            private void OnEnter(object sender, ExecutedToolEventArgs e)
            {
                var gestureEventArgs = (GestureData)e.Parameter;
                // Handled reports whether MoveOrInsertNext succeeded, and is false during an
                // operation because ExecuteAction then returns false.
                gestureEventArgs.Handled = this.ExecuteAction(() =>
                                                                {
                                                                    return _edit.MoveOrInsertNext();
                                                                });
            }

            private void OnInsertRight(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(_edit.Insert, CellDirections.Right);
                this.HandleToBlockNudging(e);
            }

            private void OnInsertLeft(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(_edit.Insert, CellDirections.Left);
                this.HandleToBlockNudging(e);
            }

            private void OnInsertDown(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(_edit.Insert, CellDirections.Down);
                this.HandleToBlockNudging(e);
            }

            private void OnInsertUp(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(_edit.Insert, CellDirections.Up);
                this.HandleToBlockNudging(e);
            }

            private void OnDelete(object sender, ExecutedToolEventArgs e)
            {
                var gestureEventArgs = (GestureData)e.Parameter;
                // Handled is true only if the delete ran and reported success.
                gestureEventArgs.Handled = this.ExecuteAction(() => _edit.Delete(false));
            }

            private void OnTab(object sender, ExecutedToolEventArgs e)
            {
                // Returning here leaves Handled untouched, so the Tab gesture stays with whatever
                // else processes it.
                if (_interactiveOperationsServices.OperationInProgress || _edit.CellManager.IgnoresTab)
                {
                    return;
                }

                var gestureEventArgs = (GestureData)e.Parameter;
                // The || chain short-circuits: custom tab handling, then move right, insert right,
                // move down and insert down, stopping at the first step that returns true. If
                // every step fails, Handled is false.
                gestureEventArgs.Handled =
                    _edit.HandleTab() ||
                    _edit.MoveRight() ||
                    _edit.Insert(CellDirections.Right) ||
                    _edit.MoveDown() ||
                    _edit.Insert(CellDirections.Down);
            }

            private void OnRight(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(_edit.MoveRight);
                this.HandleToBlockNudging(e);
            }

            private void OnLeft(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(_edit.MoveLeft);
                this.HandleToBlockNudging(e);
            }

            private void OnTabLeft(object sender, ExecutedToolEventArgs e)
            {
                // Only IgnoresTab is checked here; ExecuteAction below covers an operation in
                // progress.
                if (_edit.CellManager.IgnoresTab)
                {
                    return;
                }

                // Moves left, or moves up when no left move is possible.
                this.ExecuteAction(() => _edit.MoveLeft() || _edit.MoveUp());
                this.HandleToBlockNudging(e);
            }

            private void OnDown(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(_edit.MoveDown);
                this.HandleToBlockNudging(e);
            }

            private void OnUp(object sender, ExecutedToolEventArgs e)
            {
                this.ExecuteAction(_edit.MoveUp);
                this.HandleToBlockNudging(e);
            }

            private void HandleToBlockNudging(ExecutedToolEventArgs e)
            {
                var gestureEventArgs = (GestureData)e.Parameter;
                // Handled equals DisableArrowMoves whatever the action returned. When the flag is
                // false the arrow gesture is left unhandled.
                gestureEventArgs.Handled = _edit.CellManager.DisableArrowMoves;

            }

            private bool ExecuteAction(Func<bool> action)
            {
                // Returns false without running the action, which callers such as OnEnter and
                // OnDelete pass on as Handled.
                if (_interactiveOperationsServices.OperationInProgress)
                {
                    return false;
                }

                return action();
            }

            private bool ExecuteAction(Func<CellDirections, bool> action, CellDirections direction)
            {
                // Same guard for actions that take a direction, such as Insert.
                if (_interactiveOperationsServices.OperationInProgress)
                {
                    return false;
                }

                return action(direction);
            }
        }

        #endregion Task
    }
}
