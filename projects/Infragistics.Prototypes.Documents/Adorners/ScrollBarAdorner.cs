/*
 * Draws overlay rectangles on top of an adorned visual's vertical and horizontal scroll bars and
 * lets the user click or drag them on the design surface to scroll. The Configure overloads choose
 * where scrolling goes: an explicit pair of RangeBase bars, optionally with scroll callbacks, or a
 * ScrollViewer whose template bars are found by name. UpdateVisual rebuilds the overlays in
 * adorner-layer coordinates and tags each one with its bar through the attached ScrollBar
 * property, which the nested task reads when hit-testing a press. The task turns pointer movement
 * into a clamped scroll value and routes it through ScrollToHorizontalOffset or
 * ScrollToVerticalOffset, optionally inside an undo transaction. The adorner collapses itself
 * while an interactive operation runs.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents.Adorners
{
    public partial class ScrollBarAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// Attached property that links an overlay Border to the scroll bar it covers;
        /// UpdateScrollBarPosition sets it and GetHitScrollBar reads it to find the bar under the
        /// pointer.
        /// </summary>
        public static readonly DependencyProperty ScrollBarProperty =
            DependencyProperty.RegisterAttached(
            "ScrollBar",
            typeof(RangeBase),
            typeof(ScrollBarAdorner),
            null);

        #region Constants
        /// <summary>
        /// These are pointer displacements in host pixels, not scroll values: a click on a repeat
        /// button shifts the press point by this amount and GetScrollValue maps the shifted point
        /// to a value.
        /// </summary>
        private const int SmallChange = 10;
        private const int LargeChange = 50;
        /// <summary>
        /// Shared translucent fill and opaque outline, used only when the overlays are shown as
        /// visible thumbs.
        /// </summary>
        readonly static SolidColorBrush _Brush = new SolidColorBrush(Color.FromArgb(0x3C, 0xFF, 0x80, 0x00));
        readonly static SolidColorBrush _BorderBrush = new SolidColorBrush(Color.FromArgb(0xFF, 0xFF, 0x80, 0x00));
        #endregion Constants

        #region Fields
        /// <summary>
        /// Created once and reused; UpdateVisual removes and re-adds them on every refresh.
        /// </summary>
        private readonly Border _horizontalScrollablePart;
        private readonly Border _verticalScrollablePart;
        private ScrollViewer _scrollViewer;
        private RangeBase _verticalScrollBar;
        private RangeBase _horizontalScrollBar;
        /// <summary>
        /// Optional scroll targets that take precedence over the scroll viewer and the scroll bars
        /// in the ScrollTo methods.
        /// </summary>
        private Action<DataObject, double> _scrollHorizontally;
        private Action<DataObject, double> _scrollVertically;
        private bool _showScrollableThumbs;
        /// <summary>
        /// Bounds of the adorned model in model-view coordinates, refreshed by UpdateVisual; when
        /// empty, no overlay is drawn.
        /// </summary>
        private Rect _adornerBounds;
        private bool _useTransactionOnValueChange;
        /// <summary>
        /// Thumb size in unzoomed units; only the thumbSize overloads set it, so other Configure
        /// calls keep the last value.
        /// </summary>
        private int _thumbSize;
        #endregion Fields

        #region Constructor
        public ScrollBarAdorner(DesignerServices services) : base(services, false)
        {
            InitializeComponent();
            _horizontalScrollablePart = new Border();
            _verticalScrollablePart = new Border();
            // The task keeps a reference back to this adorner and handles all pointer input for
            // it.
            Tasks.Add(new ScrollBarTask(this, services.MainTool));
            SetZIndex(AdornerIndex.Sixth);
        }
        #endregion Constructor

        #region Public properties
        /// <summary>
        /// Example: a thumb size of 20 at a zoom of 150 gives 30.
        /// </summary>
        private double ThumbActualSize
        {
            get { return GetActualDimension(_thumbSize); }
        }
        #endregion Public properties

        #region Public methods
        public static RangeBase GetScrollBar(DependencyObject obj)
        {
            return (RangeBase)obj.GetValue(ScrollBarProperty);
        }

        public static void SetScrollBar(DependencyObject obj, RangeBase value)
        {
            obj.SetValue(ScrollBarProperty, value);
        }

        /// <summary>
        /// Uses the first ScrollViewer found below the visual; when there is none, no Configure
        /// overload runs, not even the base one.
        /// </summary>
        public override void Configure(DataObject adornedModel, FrameworkElement adornedVisual)
        {
            ScrollViewer scrollViewer = adornedVisual.FindVisualChildrenByType<ScrollViewer>().FirstOrDefault();
            if (scrollViewer != null)
            {
                Configure(adornedModel, adornedVisual, scrollViewer, false, false);
            }
        }

        /// <summary>
        /// Resets the scroll viewer and callbacks so an earlier configuration cannot stay active.
        /// The flags are set before UpdateScrollablePartStyle because that method reads
        /// _showScrollableThumbs.
        /// </summary>
        public void Configure(DataObject adornedModel, FrameworkElement adornedVisual, RangeBase horizontalScroll, RangeBase verticalScroll, bool showScrollablePart, bool useTransactionOnValueChange)
        {
            base.Configure(adornedModel, adornedVisual);
            _useTransactionOnValueChange = useTransactionOnValueChange;

            _showScrollableThumbs = showScrollablePart;

            _scrollVertically = _scrollHorizontally = null;
            _horizontalScrollBar = horizontalScroll;
            _verticalScrollBar = verticalScroll;
            _scrollViewer = null;

            UpdateScrollablePartStyle(_horizontalScrollablePart);
            UpdateScrollablePartStyle(_verticalScrollablePart);

            ListenToVisibilityUpdates();
        }

        /// <summary>
        /// Stores the thumb size first, since the overload it calls does not touch it.
        /// </summary>
        public void Configure(DataObject adornedModel, FrameworkElement adornedVisual,
            RangeBase horizontalScroll, RangeBase verticalScroll,
            bool showScrollablePart, bool useTransactionOnValueChange, int thumbSize)
        {
            _thumbSize = thumbSize;
            Configure(adornedModel, adornedVisual, horizontalScroll, verticalScroll, showScrollablePart, useTransactionOnValueChange);
        }

        /// <summary>
        /// The callbacks are assigned after delegating because the inner overload clears them to
        /// null.
        /// </summary>
        public void Configure(DataObject adornedModel, FrameworkElement adornedVisual,
            RangeBase horizontalScroll, RangeBase verticalScroll,
            Action<DataObject, double> scrollHorizontally, Action<DataObject, double> scrollVertically,
            bool showScrollablePart, bool useTransactionOnValueChange, int thumbSize)
        {
            Configure(adornedModel, adornedVisual, horizontalScroll, verticalScroll, showScrollablePart, useTransactionOnValueChange, thumbSize);
            _scrollHorizontally = scrollHorizontally;
            _scrollVertically = scrollVertically;
        }

        /// <summary>
        /// Same flow as the RangeBase variant, except that the bars are looked up in the scroll
        /// viewer's visual tree after the reset.
        /// </summary>
        public void Configure(DataObject adornedModel, FrameworkElement adornedVisual, ScrollViewer scrollViewer, bool showScrollablePart, bool useTransactionOnValueChange)
        {
            base.Configure(adornedModel, adornedVisual);
            _useTransactionOnValueChange = useTransactionOnValueChange;

            _showScrollableThumbs = showScrollablePart;

            _horizontalScrollBar = _verticalScrollBar = null;
            _scrollVertically = _scrollHorizontally = null;
            _scrollViewer = scrollViewer;

            UpdateScrollablePartStyle(_horizontalScrollablePart);
            UpdateScrollablePartStyle(_verticalScrollablePart);

            ListenToVisibilityUpdates();

            if (_scrollViewer != null)
            {
                // Breadth-first search over the template; the first bar with each name wins and
                // the loop stops once both are found. Bars without these names are left null and
                // get no overlay.
                foreach (var scrollBar in _scrollViewer.BreadthFindVisualChildrenByType<ScrollBar>())
                {
                    if (_verticalScrollBar == null &&
                        scrollBar.Name == "VerticalScrollBar")
                    {
                        _verticalScrollBar = scrollBar;
                    }
                    else if (_horizontalScrollBar == null &&
                        scrollBar.Name == "HorizontalScrollBar")
                    {
                        _horizontalScrollBar = scrollBar;
                    }

                    if (_verticalScrollBar != null && _horizontalScrollBar != null)
                    {
                        break;
                    }
                }
            }
        }

        public void Configure(DataObject adornedModel, FrameworkElement adornedVisual, 
            ScrollViewer scrollViewer, bool showScrollablePart, bool useTransactionOnValueChange, int thumbSize)
        {
            _thumbSize = thumbSize;
            Configure(adornedModel, adornedVisual, scrollViewer, showScrollablePart, useTransactionOnValueChange);
        }

        /// <inheritdoc />
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            // Any relative property change rebuilds every overlay from scratch.
            UpdateVisual();
        }

        #endregion Public methods

        #region Override methods

        /// <summary>
        /// Detaches the handlers that ListenToVisibilityUpdates attached.
        /// </summary>
        protected override void OnAdornerDisposed()
        {
            Services.InteractiveOperationsServices.OperationBegan -= OnOperationBegan;
            Services.InteractiveOperationsServices.OperationEnded -= OnOperationEnded;

            base.OnAdornerDisposed();
        }

        #endregion Override methods

        #region Protected methods

        /// <summary>
        /// Transforms all four corners into the adorned visual's space and takes the smallest X and
        /// Y, so the result is the top-left of the bounding box even when the bar is rotated or
        /// flipped. For example, under a horizontal flip the corner (Width, 0) supplies the minimum
        /// X.
        /// </summary>
        protected virtual Point GetScrollBarOriginFromVisual(RangeBase scrollBar)
        {
            GeneralTransform transform = scrollBar.TransformToVisual(AdornedVisual);
            Point p0 = transform.Transform(new Point(0, 0));
            Point p1 = transform.Transform(new Point(scrollBar.RenderSize.Width, 0));
            Point p2 = transform.Transform(new Point(0, scrollBar.RenderSize.Height));
            Point p3 =
                transform.Transform(new Point(scrollBar.RenderSize.Width, scrollBar.RenderSize.Height));
            return new Point(Math.Min(Math.Min(p0.X, p1.X), Math.Min(p2.X, p3.X)), Math.Min(Math.Min(p0.Y, p1.Y), Math.Min(p2.Y, p3.Y)));
        }

        #endregion Protected methods

        #region Private methods

        /// <summary>
        /// Hides the overlays while another interactive operation runs; OnOperationEnded shows them
        /// again.
        /// </summary>
        private void OnOperationBegan(object sender, EventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }

        private void OnOperationEnded(object sender, EventArgs e)
        {
            Visibility = Visibility.Visible;
        }

        /// <summary>
        /// In the hidden style the background is a transparent brush rather than null, so the
        /// overlay still receives hit tests while drawing nothing.
        /// </summary>
        private void UpdateScrollablePartStyle(Border part)
        {
            if (_showScrollableThumbs)
            {
                part.BorderBrush = _BorderBrush;
                part.Background = _Brush;
                part.BorderThickness = new Thickness(1);
            }
            else
            {
                part.Background = new SolidColorBrush(Colors.Transparent);
                part.BorderThickness = new Thickness(0);
            }
        }

        private void UpdateVisual()
        {
            // Only bars that exist and are Visible get an overlay, so a hidden bar also stops
            // receiving clicks.
            LayoutRoot.Children.Clear();
            _adornerBounds = Services.Tree.GetBounds(AdornedModel);
            if (_adornerBounds.IsEmpty)
            {
                return;
            }
            if (_verticalScrollBar != null && _verticalScrollBar.Visibility == Visibility.Visible)
            {
                UpdateScrollBarPosition(_verticalScrollBar, _verticalScrollablePart, true);
                LayoutRoot.Children.Add(_verticalScrollablePart);
            }
            if (_horizontalScrollBar != null && _horizontalScrollBar.Visibility == Visibility.Visible)
            {
                UpdateScrollBarPosition(_horizontalScrollBar, _horizontalScrollablePart, false);
                LayoutRoot.Children.Add(_horizontalScrollablePart);
            }
        }

        /// <summary>
        /// Offsets the model bounds by the bar's origin to get the bar's rectangle in model-view
        /// space, then maps it to the adorner layer. With visible thumbs, the overlay shrinks to
        /// one thumb placed in proportion to Value. Example: width 200, thumb 20, range 0..100,
        /// Value 50 gives an offset of 180*50/100 = 90.
        /// </summary>
        private void UpdateScrollBarPosition(RangeBase scrollBar, Border scrollablePart, bool isVertical)
        {
            Point point = GetScrollBarOriginFromVisual(scrollBar);
            Rect scrollBarBounds = new Rect(_adornerBounds.Left + point.X, _adornerBounds.Top + point.Y, scrollBar.ActualWidth, scrollBar.ActualHeight);
            Matrix transform = Services.LayerServices.ModelViewToAdornerLayerTransformation;

            Rect realBounds = transform.TransformBounds(scrollBarBounds);
            scrollablePart.Width = realBounds.Width;
            scrollablePart.Height = realBounds.Height;
            Canvas.SetLeft(scrollablePart, realBounds.Left);
            Canvas.SetTop(scrollablePart, realBounds.Top);

            SetScrollBar(scrollablePart, scrollBar);

            if (_showScrollableThumbs)
            {
                if (!isVertical)
                {
                    // The offset is computed in unzoomed model-view units and transformed
                    // afterwards; only the overlay width uses the zoomed ThumbActualSize.
                    double offset = (scrollBarBounds.Width - _thumbSize) * (scrollBar.Value - scrollBar.Minimum) / (scrollBar.Maximum - scrollBar.Minimum);
                    scrollablePart.Width = ThumbActualSize;
                    Canvas.SetLeft(scrollablePart, transform.Transform(new Point(scrollBarBounds.Left + offset, 0)).X);
                }
                else
                {
                    double offset = (scrollBarBounds.Height - _thumbSize) * (scrollBar.Value - scrollBar.Minimum) / (scrollBar.Maximum - scrollBar.Minimum);
                    scrollablePart.Height = ThumbActualSize;
                    Canvas.SetTop(scrollablePart, transform.Transform(new Point(0, scrollBarBounds.Top + offset)).Y);
                }
            }
        }

        /// <summary>
        /// Walks the elements under the point, stopping at LayoutRoot itself, and returns the bar
        /// of the first overlay that carries one. When the overlays are not shown as thumbs, it
        /// also reports the bar's real thumb if the point falls inside that thumb's bounds in
        /// root-visual coordinates.
        /// </summary>
        private RangeBase GetHitScrollBar(Point point, out Thumb hitThumb)
        {
            RangeBase result = null;
            hitThumb = null;
            foreach (UIElement element in VisualTreeHelper.FindElementsInHostCoordinates(point, LayoutRoot))
            {
                if (element == LayoutRoot)
                {
                    break;
                }
                result = GetScrollBar(element);
                if (result != null)
                {
                    break;
                }
            }

            // With visible thumbs, hitThumb stays null here, so OnLeftButtonDown takes the jump
            // path.
            if (_showScrollableThumbs)
            {
                return result;
            }

            if (result != null)
            {
                var thumb = GetThumb(result);
                if (thumb != null)
                {
                    GeneralTransform transform = thumb.TransformToVisual(Application.Current.RootVisual);
                    Rect thumbBounds = transform.TransformBounds(new Rect(0, 0, thumb.ActualWidth, thumb.ActualHeight));
                    if (thumbBounds.Contains(point))
                    {
                        hitThumb = thumb;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the first thumb with a non-zero width and height, which skips collapsed or
        /// unmeasured thumbs in the template.
        /// </summary>
        private Thumb GetThumb(RangeBase range)
        {
            foreach (Thumb element in range.FindVisualChildrenByType<Thumb>())
            {
                if (element.ActualWidth != 0 && element.ActualHeight != 0)
                {
                    return element;
                }
            }
            return null;
        }

        /// <summary>
        /// Rounds first; Math.Round rounds halves to even, so 12.5 becomes 12. The targets are
        /// tried in order: callback, scroll viewer, bar; the model is marked for update only when
        /// none is set.
        /// </summary>
        private void ScrollToHorizontalOffset(double value)
        {
            value = Math.Round(value);
            if (_scrollHorizontally != null)
            {
                _scrollHorizontally(AdornedModel, (int)value);
            }
            else if (_scrollViewer != null)
            {
                _scrollViewer.ScrollToHorizontalOffset(value);
            }
            else if (_horizontalScrollBar != null)
            {
                _horizontalScrollBar.Value = value;
            }
            else
            {
                Services.NotifyChangesServices.MarkForUpdate(AdornedModel);
            }
        }

        /// <summary>
        /// Same priority as the horizontal version, but the model is marked for update after every
        /// vertical scroll.
        /// </summary>
        private void ScrollToVerticalOffset(double value)
        {
            value = Math.Round(value);
            if (_scrollVertically != null)
            {
                _scrollVertically(AdornedModel, (int)value);
            }
            else if (_scrollViewer != null)
            {
                _scrollViewer.ScrollToVerticalOffset(value);
            }
            else if (_verticalScrollBar != null)
            {
                _verticalScrollBar.Value = value;
            }
            Services.NotifyChangesServices.MarkForUpdate(AdornedModel);
        }

        /// <summary>
        /// Zoom is a percentage, so 100 leaves the dimension unchanged.
        /// </summary>
        private double GetActualDimension(double dimension)
        {
            return Services.ViewportServices.Zoom*dimension/100;
        }

        /// <summary>
        /// Called by every Configure overload; it makes the adorner visible and attaches the
        /// operation handlers.
        /// </summary>
        private void ListenToVisibilityUpdates()
        {
            Visibility = Visibility.Visible;
            Services.InteractiveOperationsServices.OperationBegan += OnOperationBegan;
            Services.InteractiveOperationsServices.OperationEnded += OnOperationEnded;
        }
        #endregion Private methods

        #region Private Nested class ScrollBarTask

        /// <summary>
        /// Gesture sequence: LeftButtonDown picks the bar, records the drag baseline and performs
        /// any button jump; PressHoldMove opens the transaction and takes focus; HoldMove scrolls
        /// to the pointer; Release commits and gives focus back; LeftButtonUp clears the current
        /// bar.
        /// </summary>
        private class ScrollBarTask : BaseTask
        {
            private readonly ScrollBarAdorner _parent;
            private readonly MainTool _tool;
            /// <summary>
            /// The task that had focus before a drag, restored in OnRelease.
            /// </summary>
            private Task _previousFocusedTask;
            private RangeBase _currentScrollBar;
            private IDataTransaction _currentTransation;

            /// <summary>
            /// Drag baseline from SaveInitialValues: the pointer coordinate at press, the pixel
            /// position of the value at press, and the zoomed track length that maps to the full
            /// range.
            /// </summary>
            private double _initialMouseOffset;
            private double _mouseDeltaCorrection;
            private double _scrollableSize;


            public ScrollBarTask(ScrollBarAdorner parent, MainTool tool)
            {
                _parent = parent;
                _tool = tool;

                this.SubscribeAndActivate(LeftButtonDownInput, OnLeftButtonDown);
                this.SubscribeAndActivate(LeftButtonUpInput, OnLeftButtonUp);
                this.SubscribeAndActivate(PressHoldMoveInput, OnPressHoldMove);
                this.SubscribeAndActivate(ReleaseInput, OnRelease);
                this.SubscribeAndActivate(HoldMoveInput, OnHoldMove);
            }

            /// <summary>
            /// Any current bar that is not the parent's vertical bar is treated as horizontal.
            /// </summary>
            private bool IsVertical
            {
                get { return _currentScrollBar == _parent._verticalScrollBar; }
            }

            /// <summary>
            /// The transaction is committed even when this task does not hold focus; the focus and
            /// visual-state restore runs only when it does.
            /// </summary>
            private void OnRelease(object sender, ExecutedToolEventArgs e)
            {
                if (_currentTransation != null)
                {
                    _currentTransation.CommitChanges();
                    _currentTransation = null;
                }

                if (_tool.FocusedTask != this)
                {
                    return;
                }
                if (_previousFocusedTask != null)
                {
                    _tool.SetFocusedTask(_previousFocusedTask);
                }
                else
                {
                    _tool.CleanFocusedTask();
                }
                _previousFocusedTask = null;
                if (_currentScrollBar != null)
                {
                    VisualStateManager.GoToState(_currentScrollBar, "Normal", true);
                }
            }

            /// <summary>
            /// Does nothing during another interactive operation. Marking the gesture handled and
            /// taking focus keeps the hold-move events routed to this task.
            /// </summary>
            private void OnPressHoldMove(object sender, ExecutedToolEventArgs e)
            {
                if (_parent.Services.InteractiveOperationsServices.OperationInProgress)
                {
                    return;
                }

                if (_currentScrollBar != null)
                {
                    if (_parent._useTransactionOnValueChange)
                    {
                        _currentTransation = _parent.Services.UndoRedoServices.BeginTransaction(SR.TransactionScrollChange);
                    }
                    else
                    {
                        _currentTransation = null;
                    }

                    GestureData data = (GestureData) e.Parameter;
                    data.Handled = true;
                    _previousFocusedTask = _tool.FocusedTask;
                    _tool.SetFocusedTask(this);
                }

            }

            /// <summary>
            /// Uses the same baseline as the press, so the value follows the total pointer movement
            /// since the press, not the step since the last event.
            /// </summary>
            private void OnHoldMove(object sender, ExecutedToolEventArgs e)
            {
                if (_parent.Services.InteractiveOperationsServices.OperationInProgress)
                {
                    return;
                }

                if (_currentScrollBar != null)
                {
                    GestureData data = (GestureData) e.Parameter;
                    MouseGesture mouseGesture = (MouseGesture) data.InputGesture;
                    Point currentPosition = mouseGesture.MouseHostPosition;
                    ScrollTo(GetScrollValue(currentPosition));
                    data.Handled = true;
                }
            }

            /// <summary>
            /// A miss leaves the gesture unhandled so other tasks can process it. The baseline is
            /// saved before the jump because GetScrollValue depends on it.
            /// </summary>
            private void OnLeftButtonDown(object sender, ExecutedToolEventArgs e)
            {
                GestureData data = (GestureData) e.Parameter;
                MouseGesture mouseGesture = (MouseGesture) data.InputGesture;
                Point currentPosition = mouseGesture.MouseHostPosition;

                Thumb thumb;
                _currentScrollBar = _parent.GetHitScrollBar(currentPosition, out thumb);

                if (_currentScrollBar == null)
                {
                    return;
                }

                data.Handled = true;
                SaveInitialValues(currentPosition);
                // this is a jump, not a thumb drag
                if (thumb == null)
                {
                    // Finds the real repeat button under the press in the bar's template; its
                    // name, prefixed by orientation, chooses the step size.
                    RepeatButton repeatButton =
                        VisualTreeHelper.FindElementsInHostCoordinates(currentPosition, _currentScrollBar).
                            OfType<RepeatButton>().FirstOrDefault();
                    string prefix = IsVertical ? "Vertical" : "Horizontal";
                    if (repeatButton != null)
                    {
                        // An unrecognised button leaves the shift at 0, which recomputes the
                        // current value from the baseline.
                        double value = 0;
                        if (repeatButton.Name == prefix + "SmallDecrease")
                        {
                            value = -SmallChange;
                        }
                        else if (repeatButton.Name == prefix + "SmallIncrease")
                        {
                            value = SmallChange;
                        }
                        else if (repeatButton.Name == prefix + "LargeDecrease")
                        {
                            value = -LargeChange;
                        }
                        else if (repeatButton.Name == prefix + "LargeIncrease")
                        {
                            value = LargeChange;
                        }

                        // Example: a vertical LargeIncrease click at y = 300 evaluates the point y
                        // = 350, which is 50 pixels past the baseline.
                        Point dispalcement = IsVertical ? new Point(currentPosition.X, currentPosition.Y + value)
                                                       : new Point(currentPosition.X + value, currentPosition.Y);

                        ScrollTo(GetScrollValue(dispalcement));
                    }
                }
                else
                {
                    // A press on the real thumb only changes visual state; the movement itself
                    // arrives through OnHoldMove.
                    VisualStateManager.GoToState(_currentScrollBar, "MouseOver", true);
                }
            }

            /// <summary>
            /// Clearing the current bar ends the drag, so later hold moves do nothing.
            /// </summary>
            private void OnLeftButtonUp(object sender, ExecutedToolEventArgs e)
            {
                GestureData data = (GestureData)e.Parameter;
                if (_currentScrollBar == null)
                {
                    return;
                }
                VisualStateManager.GoToState(_currentScrollBar, "Normal", true);
                _currentScrollBar = null;
                data.Handled = true;
            }

            /// <summary>
            /// Track length is the bar length minus the thumb and twice the decrease button, then
            /// scaled by zoom. Example at zoom 100: height 200, thumb 20, button 16 gives 148;
            /// Value 50 with Maximum 100 gives a correction of 50*148/100 = 74 pixels.
            /// </summary>
            private void SaveInitialValues(Point p)
            {
                bool isVertical = _currentScrollBar == _parent._verticalScrollBar;
                Thumb thumb = _parent.GetThumb(_currentScrollBar);
                double buttonsOffset = GetSmallJumpButtonsOffset();

                if (isVertical)
                {
                    _initialMouseOffset = p.Y;
                    double thumbOffset = thumb != null ? thumb.ActualHeight : 0;
                    _scrollableSize = _parent.GetActualDimension(_currentScrollBar.ActualHeight - thumbOffset - 2*buttonsOffset);
                }
                else
                {
                    _initialMouseOffset = p.X;
                    double thumbOffset = thumb != null ? thumb.ActualWidth : 0;
                    _scrollableSize = _parent.GetActualDimension(_currentScrollBar.ActualWidth - thumbOffset - 2 * buttonsOffset);
                }
                // The value maps linearly from 0 to Maximum, so the drag resumes from where the
                // current value already sits on the track.
                _mouseDeltaCorrection = _currentScrollBar.Value*_scrollableSize/_currentScrollBar.Maximum;
            }

            /// <summary>
            /// Measures only the decrease button; the caller doubles it for both ends, and 0 is
            /// returned when the template has no such button.
            /// </summary>
            private double GetSmallJumpButtonsOffset()
            {
                string elementName = IsVertical ? "VerticalSmallDecrease" : "HorizontalSmallDecrease";
                foreach (var button in _currentScrollBar.FindVisualChildrenByType<RepeatButton>())
                {
                    if (button.Name == elementName)
                    {
                        return IsVertical ? button.ActualHeight : button.ActualWidth;
                    }
                }
                return 0;
            }

            /// <summary>
            /// Continuing the example: a 37-pixel move gives a position of 37 + 74 = 111 and a
            /// value of 111*100/148 = 75. Results outside Minimum..Maximum are clamped to the
            /// nearer limit.
            /// </summary>
            private double GetScrollValue(Point point)
            {
                double newPosition;
                if (_currentScrollBar == _parent._verticalScrollBar)
                {
                    newPosition = point.Y - _initialMouseOffset + _mouseDeltaCorrection;
                }
                else
                {
                    newPosition = point.X - _initialMouseOffset + _mouseDeltaCorrection;
                }
                double newValue = newPosition*_currentScrollBar.Maximum/_scrollableSize;
                if (newValue < _currentScrollBar.Minimum)
                {
                    newValue = _currentScrollBar.Minimum;
                }
                else if (newValue > _currentScrollBar.Maximum)
                {
                    newValue = _currentScrollBar.Maximum;
                }

                return newValue;
            }

            /// <summary>
            /// Sends the value to the parent's routing for the bar's orientation.
            /// </summary>
            private void ScrollTo(double value)
            {
                if (_currentScrollBar == _parent._verticalScrollBar)
                {
                    _parent.ScrollToVerticalOffset(value);
                }
                else
                {
                    _parent.ScrollToHorizontalOffset(value);
                }
            }
        }
        #endregion  Private Nested class ScrollBarTask
    }
}
