/*
 * Turns presses on the items of a wrapped ExtendedListBox into a drag-and-drop gesture that can
 * end over an item of any such control in the application. A press captures the mouse on the item
 * and records the pointer. Once the pointer moves more than a few pixels, OnMouseMove asks
 * DragStarting subscribers whether to go ahead, and the internal DragStarted handler then opens
 * the popup holding the drag decorator and starts the auto-scroll timer. Each later move raises
 * Dragging, whose handler moves the decorator, hit-tests for a target control and item under the
 * pointer, highlights that item and asks the target through DragOverItem whether a drop is
 * allowed. Releasing the button raises DragCompleted, which hands the source list box's selection
 * to the target through DropOverItem, while a stray loss of capture raises DragInterrupted. The
 * fields _isMouseCaptured, _isDragging and _lastItemPressed carry the gesture's state between
 * these handlers.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace Infragistics.Prototypes.Controls
{
    /// <summary>
    /// Must hold an ExtendedListBox as Content, and its template must supply the DragPopup and
    /// DragDecorator parts before any item is pressed.
    /// </summary>
    public class ExtendedListBoxDragDropTarget : ContentControl
    {
        #region Members
        /// <summary>
        /// Pixels the pointer must move along either axis, in root-visual coordinates, before a
        /// press becomes a drag.
        /// </summary>
        private const int DraggingOffset = 5;
        private Popup _dragPopup;
        private ExtendedDragDecorator _dragDecorator;
        /// <summary>
        /// True from an item press until the release, EndDrag or the first loss of capture; mouse
        /// moves are ignored while it is false.
        /// </summary>
        private bool _isMouseCaptured;
		private bool _isDragging;
		private Point _originalMousePosition;
		private FrameworkElement _lastItemPressed;
        /// <summary>
        /// Item currently shown in MouseOver as the hover target; DragOverItem is raised only when
        /// this changes, so a target's cancel answer holds until the pointer reaches another item.
        /// </summary>
        private ExtendedListBoxItem _lastItemHighlighted;
        private DispatcherTimer _autoScroll;
        /// <summary>
        /// Most recent Dragging arguments, re-read by each timer tick to find where the pointer
        /// was, since the timer has no mouse event of its own.
        /// </summary>
        private MouseEventArgs _lastDraggingArgs;

        /// <summary>
        /// Attached to the inner list box; set true when a drag begins and false by EndDrag or on
        /// lost capture.
        /// </summary>
        public static readonly DependencyProperty IsDraggingProperty = DependencyProperty.RegisterAttached("IsDragging", typeof(bool), typeof(ExtendedListBoxDragDropTarget), new PropertyMetadata(false));
        public static readonly DependencyProperty SelectedItemsCountProperty = DependencyProperty.Register("SelectedItemsCount", typeof(int), typeof(ExtendedListBoxDragDropTarget), new PropertyMetadata(0));
        /// <summary>
        /// Width in pixels of the band on each side of a viewport edge, both inside and outside it,
        /// where a hovered target scrolls.
        /// </summary>
        public static readonly DependencyProperty AutoScrollAreaRangeProperty = DependencyProperty.Register("AutoScrollAreaRange", typeof(int), typeof(ExtendedListBoxDragDropTarget), new PropertyMetadata(30));
        /// <summary>
        /// Amount added to or subtracted from the scroll offset on each 100 ms tick; at the default
        /// 15 that is 150 offset units a second.
        /// </summary>
        public static readonly DependencyProperty AutoScrollIncrementProperty = DependencyProperty.Register("AutoScrollIncrement", typeof(int), typeof(ExtendedListBoxDragDropTarget), new PropertyMetadata(15));

        #endregion

        #region Public properties
        /// <summary>
        /// Gets or sets the current count of selected items
        /// </summary>
        public int SelectedItemsCount
        {
            get { return (int)GetValue(SelectedItemsCountProperty); }
            set { SetValue(SelectedItemsCountProperty, value); }
        }

        /// <summary>
        /// The area size where autoscrolling is operational
        /// </summary>
        public int AutoScrollAreaRange
        {
            get { return (int)GetValue(AutoScrollAreaRangeProperty); }
            set { SetValue(AutoScrollAreaRangeProperty, value); }
        }
        /// <summary>
        /// The speed of the autoscrolling
        /// </summary>
        public int AutoScrollIncrement
        {
            get { return (int)GetValue(AutoScrollIncrementProperty); }
            set { SetValue(AutoScrollIncrementProperty, value); }
        }

        #endregion
        #region Protected properties

        protected ExtendedListBox ListBox
        {
            // Null when Content is not an ExtendedListBox; OnApplyTemplate and the drag handlers
            // dereference it, so the content must be one.
            get { return this.Content as ExtendedListBox; }
        }

        #endregion

        #region Events

        public event EventHandler<CancelEventArgs> DragStarting;
        public event EventHandler<MouseEventArgs> DragStarted;
        public event EventHandler<DragOverItemEventArgs> DragOverItem;
        public event EventHandler<MouseButtonEventArgs> DragCompleted;
        public event EventHandler<DropEventArgs> DropOverItem;
        public event EventHandler<MouseEventArgs> Dragging;
        public event EventHandler<EventArgs> DragInterrupted;

        #endregion

        #region Ctor

        public ExtendedListBoxDragDropTarget()
        {
            // Its own default style holds the DragPopup and DragDecorator parts read in OnApplyTemplate.
            DefaultStyleKey = typeof(ExtendedListBoxDragDropTarget);
            // Runs only between DragStarted and the drag's completion or interruption; each tick
            // is a chance to auto-scroll the target under the last known pointer position.
            _autoScroll = new DispatcherTimer() { Interval = TimeSpan.FromMilliseconds(100) };
            _autoScroll.Tick += new EventHandler(AutoScrollTick);
        }
        #endregion

        #region Attached properties
        public static void SetIsDragging(ListBox element, bool value)
        {
            element.SetValue(IsDraggingProperty, value);
        }

        public static bool GetIsDragging(ListBox element)
        {
            return (bool)element.GetValue(IsDraggingProperty);
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Hooks the list box's item press and release events and this control's own drag events,
        /// then reads the template parts. The internal handlers make DragStarted, Dragging,
        /// DragCompleted and DragInterrupted non-null, which is what lets the code below raise them
        /// without a null check.
        /// </summary>
        public override void OnApplyTemplate()
        {
            ListBox.ItemCleanMouseLeftButtonDown +=new EventHandler<MouseButtonEventArgs>(ListBoxItemMouseLeftButtonDown);
            ListBox.ItemCleanMouseLeftButtonUp += new EventHandler<MouseButtonEventArgs>(ListBoxItemMouseLeftButtonUp);
            this.DragStarted += new EventHandler<MouseEventArgs>(DragDropTargetDragStarted);
            this.DragCompleted += new EventHandler<MouseButtonEventArgs>(DragDropTargetDragCompleted);
            this.DragInterrupted += new EventHandler<EventArgs>(DragDropTargetDragInterrupted);
            this.Dragging += new EventHandler<MouseEventArgs>(DragDropTargetDragging);
            _dragPopup = (Popup)this.GetTemplateChild("DragPopup");
            _dragDecorator = (ExtendedDragDecorator)this.GetTemplateChild("DragDecorator");
            base.OnApplyTemplate();
		}

        public void OnDropOverItem(DropEventArgs e)
        {
            var tmp = DropOverItem;
            if (tmp != null)
            {
                tmp(this, e);
            }

        }

        /// <summary>
        /// Passes the caller's sender through unchanged, unlike the other raisers, which send this
        /// control.
        /// </summary>
        public void OnDragOverItem(object sender, DragOverItemEventArgs e)
        {
            if (DragOverItem != null)
            {
                DragOverItem(sender, e);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_isMouseCaptured)
            {
                // Root-visual coordinates are used throughout so the press position and later move
                // positions compare directly.
                Point currentMousePosition = e.GetPosition(Application.Current.RootVisual);

                if (!_isDragging && MovementExceedsDraggingOffset(_originalMousePosition, currentMousePosition) && _lastItemPressed != null)
                {
                    var cancelArgs = new CancelEventArgs();
                    if (DragStarting != null)
                    {
                        // Subscribers receive the pressed item's data context as sender, not this
                        // control, and can veto the drag by setting Cancel.
                        DragStarting(_lastItemPressed.DataContext, cancelArgs);
                    }
                    var item = _lastItemPressed as ExtendedListBoxItem;

                    // The drag also fails when the pressed element is not an ExtendedListBoxItem
                    // or has been unloaded since the press; EndDrag then releases capture so later
                    // moves are ignored.
                    if (!cancelArgs.Cancel && item != null && !item.IsUnloaded)
                    {
                        _isDragging = true;
                        SetIsDragging(ListBox, true);
                        DragStarted(this, e);
                    }
                    else
                    {
                        EndDrag(_lastItemPressed);
                    }
                }

                // Also runs on the same move that started the drag, so the decorator is placed at
                // once.
                if (_isDragging)
                {
                    Dragging(this, e);
                }
            }
        }

        protected void OnDragStarting(CancelEventArgs e)
        {
            if (this.DragStarting != null)
            {
                this.DragStarting(this, e);
            }
        }

        protected void OnDragStarted(MouseEventArgs e)
        {
            if (DragStarted != null)
            {
                DragStarted(this, e);
            }
        }
        protected void OnDragCompleted(MouseButtonEventArgs e)
        {
            if (DragCompleted != null)
            {
                DragCompleted(this, e);
            }
        }
        protected void OnDragging(MouseEventArgs e)
        {
            if (Dragging != null)
            {
                Dragging(this, e);
            }
        }
        protected void OnDragInterrupted(EventArgs e)
        {
            if (DragInterrupted != null)
            {
                DragInterrupted(this, e);
            }
        }
        # endregion
        #region Event Handlers

        private void DragDropTargetDragging(object sender, MouseEventArgs e)
        {
            var item = _lastItemPressed as ExtendedListBoxItem;

            // An item unloaded mid-drag ends the drag; DragInterrupted subscribers get null for e.
            if(item!=null && item.IsUnloaded)
            {
                EndDrag(_lastItemPressed);
                this.DragInterrupted(this, null);
                return;
            }

            Point mousePositionInApp = e.GetPosition(Application.Current.RootVisual);
            Point absolute = this.GetAbsolutePosition();
            // The popup origin is moved back by the position GetAbsolutePosition reports, so the
            // decorator's Canvas.Left and Canvas.Top, set from root-visual coordinates, follow the
            // pointer.
            _dragPopup.HorizontalOffset = -absolute.X;
            _dragPopup.VerticalOffset = -absolute.Y;
            Canvas.SetLeft(_dragDecorator, mousePositionInApp.X);
            Canvas.SetTop(_dragDecorator, mousePositionInApp.Y);
            Point currentPosition = e.GetPosition(Application.Current.RootVisual);
            // FindElementsInHostCoordinates lists hits topmost first, so these take the topmost
            // target control and item under the pointer; the item may belong to another control's
            // list box.
            var dropTargetElem = VisualTreeHelper.FindElementsInHostCoordinates(currentPosition, Application.Current.RootVisual).OfType<ExtendedListBoxDragDropTarget>().FirstOrDefault();
            var dragSourceItem = VisualTreeHelper.FindElementsInHostCoordinates(currentPosition, Application.Current.RootVisual).OfType<ExtendedListBoxItem>().FirstOrDefault();

            if (dropTargetElem != null && dropTargetElem.AllowDrop && dragSourceItem != null)
            {
                if (dragSourceItem != _lastItemHighlighted)
                {
                    if (_lastItemHighlighted != null)
                    {
                        VisualStateManager.GoToState(_lastItemHighlighted, "Normal", true);
                    }
                    var dragOverItemArgs = new CancelEventArgs();
                    if (dropTargetElem.DragOverItem != null)
                    {
                        // Raised on the target, not on this control; Selection comes from this
                        // source list box, and a handler that sets Cancel makes the decorator show
                        // None instead of Move.
                        dropTargetElem.DragOverItem(dragSourceItem.DataContext, new DragOverItemEventArgs() { CancelEventArgs = dragOverItemArgs, MouseEventArgs = e, Selection = ListBox.SelectedItems.Cast<object>().ToArray() });
                    }
                    // Makes sure the decorator's template, and with it its visual states, exists
                    // before its state is switched.
                    _dragDecorator.ApplyTemplate();
                    VisualStateManager.GoToState(_dragDecorator, dragOverItemArgs.Cancel ? "None" : "Move", true);
                    VisualStateManager.GoToState(dragSourceItem, "MouseOver", true);
                    _lastItemHighlighted = dragSourceItem;
                }
            }
            else if (_lastItemHighlighted != null)
            {
                VisualStateManager.GoToState(_lastItemHighlighted, "Normal", true);
                _lastItemHighlighted = null;
            }
            // With no valid item under the pointer the decorator always falls back to None.
            if (_lastItemHighlighted == null)
            {
                VisualStateManager.GoToState(_dragDecorator, "None", true);
            }
            _lastDraggingArgs = e;
        }

        private void AutoScrollTick(object sender, EventArgs e)
        {
            if (_lastDraggingArgs != null)
            {
                Point currentPosition = _lastDraggingArgs.GetPosition(Application.Current.RootVisual);
                // Only an AllowDrop target under the pointer scrolls, though the range and
                // increment come from this source control.
                ExtendedListBoxDragDropTarget dropTargetElem = VisualTreeHelper.FindElementsInHostCoordinates(currentPosition, Application.Current.RootVisual).OfType<ExtendedListBoxDragDropTarget>().FirstOrDefault();
                if (dropTargetElem != null && dropTargetElem.AllowDrop)
                {
                    var desc = dropTargetElem.ListBox.ScrollViewer;
                    var currentPositionListBox = _lastDraggingArgs.GetPosition(desc);
                    var padding = desc.Padding;
                    // The viewport begins after padding and border, so every edge is shifted by
                    // them. Example: border 1, padding 0 and ViewportHeight 200 give minVertical 1
                    // and maxVertical 201; with range 30, a pointer at Y 190 lies inside (171,
                    // 231) and scrolls down by the increment.
                    double left = padding.Left + desc.BorderThickness.Left;
                    double top = padding.Top + desc.BorderThickness.Top;
                    double minVertical = top;
                    double maxVertical = desc.ViewportHeight + top;
                    double minHorizontal = left;
                    double maxHorizontal = desc.ViewportWidth + left;


                    int range = AutoScrollAreaRange;
                    if (currentPositionListBox.Y > maxVertical - range && currentPositionListBox.Y < maxVertical + range)  //scroll down
                        desc.ScrollToVerticalOffset(desc.VerticalOffset + AutoScrollIncrement);
                    if (currentPositionListBox.Y > minVertical - range && currentPositionListBox.Y < minVertical + range)   //scroll up
                        desc.ScrollToVerticalOffset(desc.VerticalOffset - AutoScrollIncrement);
                    if (currentPositionListBox.X > maxHorizontal - range && currentPositionListBox.X < maxHorizontal + range) //scroll right
                        desc.ScrollToHorizontalOffset(desc.HorizontalOffset + AutoScrollIncrement);
                    if (currentPositionListBox.X > minHorizontal - range && currentPositionListBox.X < minHorizontal + range) //scroll left
                        desc.ScrollToHorizontalOffset(desc.HorizontalOffset - AutoScrollIncrement);


                }

            }

        }
        private void DragDropTargetDragInterrupted(object sender, EventArgs e)
        {
            _autoScroll.Stop();
            _dragPopup.IsOpen = false;
        }

        private void DragDropTargetDragCompleted(object sender, MouseButtonEventArgs e)
        {
            _autoScroll.Stop();
            _dragPopup.IsOpen = false;
            Point currentPosition = e.GetPosition(Application.Current.RootVisual);
            var dropTargetElem = VisualTreeHelper.FindElementsInHostCoordinates(currentPosition, Application.Current.RootVisual).OfType<ExtendedListBoxDragDropTarget>().FirstOrDefault();
            var dragSourceItem = VisualTreeHelper.FindElementsInHostCoordinates(currentPosition, Application.Current.RootVisual).OfType<ExtendedListBoxItem>().FirstOrDefault();

            // A drop needs an AllowDrop target and an item under the pointer; otherwise the
            // release only ends the drag.
            if (dropTargetElem != null && dropTargetElem.AllowDrop && dragSourceItem != null)
            {
                // Target is the data context of the item dropped on; Selection is the source list
                // box's selection, copied to an array at release time.
                dropTargetElem.OnDropOverItem(new DropEventArgs() { MouseButtonEventArgs = e, Target = dragSourceItem.DataContext, Selection = ListBox.SelectedItems.Cast<object>().ToArray() });

            }
        }

        private void DragDropTargetDragStarted(object sender, MouseEventArgs e)
        {
            _autoScroll.Start();
            _dragPopup.IsOpen = true;
        }

        private void ListBoxItemMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (_isDragging)
            {
                // Raised while the drag state is still set; EndDrag then clears it on every
                // release, whether a drag happened or not.
                DragCompleted(this, e);
            }
            var item = (FrameworkElement)sender;
            EndDrag(item);
        }

        /// <summary>
        /// Resets drag state for this press. _isMouseCaptured is cleared before capture is released
        /// so the lost-capture handler does not treat the release as an interruption.
        /// </summary>
        private void EndDrag(FrameworkElement item)
        {
            _isMouseCaptured = false;
            item.LostMouseCapture -= new MouseEventHandler(LastItemPressedLostMouseCapture);
            item.ReleaseMouseCapture();
            _lastItemHighlighted = null;
            _lastItemPressed = null;
            _isDragging = false;
            SetIsDragging(ListBox, false);
        }

        private void ListBoxItemMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Only the press is recorded here; the drag itself waits in OnMouseMove for movement
            // past DraggingOffset.
            _lastItemPressed = (FrameworkElement)sender;
            // Subscribed on each press and removed when the press ends or capture is first lost,
            // so repeated presses do not stack handlers.
            _lastItemPressed.LostMouseCapture += new MouseEventHandler(LastItemPressedLostMouseCapture);
            _lastItemPressed.CaptureMouse();
            _isMouseCaptured = true;
            _originalMousePosition = e.GetPosition(Application.Current.RootVisual);
        }

        private void LastItemPressedLostMouseCapture( object sender, MouseEventArgs e)
        {
            // False when EndDrag caused the loss, so only a loss of capture that EndDrag did not
            // start counts as an interruption.
            if (_isMouseCaptured)
            {
                var item = (FrameworkElement)sender;
                item.LostMouseCapture -= new MouseEventHandler(LastItemPressedLostMouseCapture);
                _isMouseCaptured = false;
                _isDragging = false;
                SetIsDragging(ListBox, false);
                // The internal handler stops auto-scroll and closes the popup.
                this.DragInterrupted(this, null);
            }
        }

        /// <summary>
        /// Either axis alone can trigger a drag, and the test is strict. Example: from (100, 100)
        /// to (104, 106) gives a Y difference of 6 &gt; 5 and returns true, while (105, 105)
        /// returns false.
        /// </summary>
        private bool MovementExceedsDraggingOffset(Point originalMousePosition, Point currentMousePosition)
        {
            return Math.Abs(originalMousePosition.X - currentMousePosition.X) > DraggingOffset || Math.Abs(originalMousePosition.Y - currentMousePosition.Y) > DraggingOffset;
        }

        #endregion
    }


    /// <summary>
    /// Passed to DropOverItem: the release event, the data context of the item dropped on, and the
    /// dragged selection.
    /// </summary>
    public class DropEventArgs : EventArgs
    {
        public MouseButtonEventArgs MouseButtonEventArgs
        {
            get;
            set;
        }
        public object Target
        {
            get;
            set;
        }

        public object[] Selection
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Passed to DragOverItem; a handler sets CancelEventArgs.Cancel to refuse a drop on the
    /// hovered item.
    /// </summary>
    public class DragOverItemEventArgs : EventArgs
    {
        public MouseEventArgs MouseEventArgs
        {
            get;
            set;
        }

        public CancelEventArgs CancelEventArgs
        {
            get;
            set;
        }
        public object[] Selection
        {
            get;
            set;
        }
    }
}
