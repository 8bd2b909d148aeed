/*
 * Turns mouse input on an `IResizable` element into a width-resize drag on one chosen edge,
 * optionally showing a popup indicator inside `ResizingPanel`. `Load` attaches the handlers and
 * `Unload` detaches them. The flow runs like this: uncaptured moves set the resize cursor near the
 * edge, a left press then captures the mouse, and movement past `DraggingThreshold` starts the
 * drag after the element agrees. Later moves report new widths, and release, capture loss or
 * Escape finish through `EndDragResize`. `Settings`, `ResizingPanel` and `ResizingDirection` must
 * be assigned before input arrives, because every phase reads them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Infragistics.Controls.Grids.Primitives;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace Infragistics.Controls.Grids
{
    internal class ResizingFrame
    {
        /// <summary>
        /// Width in pixels of the band just inside the chosen edge where the resize cursor appears;
        /// see `DetermineCursorHelper`.
        /// </summary>
        private const int ResizingThreshold = 5;
        /// <summary>
        /// Distance the pointer must travel from the press point, on either axis, before a drag
        /// begins.
        /// </summary>
        private const int DraggingThreshold = 4;

        private readonly FrameworkElement _resizedElement;

        /// <summary>
        /// Root-relative press position. It is used both for the drag threshold and as the origin
        /// of the width delta.
        /// </summary>
        private Point _dragStartPoint;
        /// <summary>
        /// Width computed during a drag and passed to `ResizeStoped`; `EndDragResize` resets it to
        /// 0 once a drag ends.
        /// </summary>
        private double _currentWidth;
        /// <summary>
        /// The element's `ResizingStartValue` captured when the drag starts; Escape restores
        /// `_currentWidth` to this value.
        /// </summary>
        private double _originalWidthValue;

        /// <summary>
        /// `DateTime` ticks of the previous left press, compared against the current press to
        /// detect a double click.
        /// </summary>
        private long _doubleClickTimeStamp;

        /// <summary>
        /// True only when `CaptureMouse` succeeded during a press.
        /// </summary>
        internal bool IsMouseCaptured
        {
            get;
            set;
        }

        internal bool IsDragging
        {
            get;
            set;
        }

        /// <summary>
        /// Set by each uncaptured move; a press only captures the mouse when the last move found
        /// the pointer over a resize zone.
        /// </summary>
        internal bool IsCursorSet
        {
            get;
            set;
        }

        /// <summary>
        /// Every indicator and resizing-type lookup below goes through this, so it must be non-null
        /// before any mouse event.
        /// </summary>
        public PivotColumnResizingSettings Settings { get; set; }

        public PivotColumnResizingType ResizingType
        {
            get { return this.Settings.AllowColumnResizing; }
        }

        public Popup IndicatorContainer
        {
            get { return this.Settings.IndicatorContainer; }
        }

        public PivotResizingIndicator Indicator
        {
            get { return this.Settings.Indicator; }
        }

        /// <summary>
        /// Panel that hosts the indicator popup; indicator offsets are measured relative to it.
        /// </summary>
        public Panel ResizingPanel { get; set; }

        public ResizingDirection ResizingDirection { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResizingFrame"/> class.
        /// </summary>
        /// <param name="element">The element.</param>
        public ResizingFrame(FrameworkElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }

            // All the handlers cast the element to `IResizable`, so the requirement is enforced up
            // front.
            if (!(element is IResizable))
            {
                throw new ArgumentException("The element does not implement IResizable interface", "element");
            }

            _resizedElement = element;
        }

        internal void Load()
        {
            _resizedElement.MouseMove += ResizedElement_MouseMove;
            _resizedElement.MouseLeave += ResizedElement_MouseLeave;
            _resizedElement.LostMouseCapture += ResizedElement_LostMouseCapture;

            // Passing `true` (handledEventsToo) lets the frame still see presses, releases and
            // keys that the element or its children already marked handled.
            _resizedElement.AddHandler(FrameworkElement.MouseLeftButtonDownEvent,
                                      new MouseButtonEventHandler(ResizedElement_MouseLeftButtonDown), true);
            _resizedElement.AddHandler(FrameworkElement.MouseLeftButtonUpEvent,
                                      new MouseButtonEventHandler(ResizedElement_MouseLeftButtonUp), true);
            _resizedElement.AddHandler(FrameworkElement.KeyDownEvent, new KeyEventHandler(ResizedElement_KeyDown), true);
        }

        internal void Unload()
        {
            _resizedElement.MouseMove -= ResizedElement_MouseMove;
            _resizedElement.MouseLeave -= ResizedElement_MouseLeave;
            _resizedElement.LostMouseCapture -= ResizedElement_LostMouseCapture;

            _resizedElement.RemoveHandler(FrameworkElement.MouseLeftButtonDownEvent,
                                        new MouseButtonEventHandler(ResizedElement_MouseLeftButtonDown));
            _resizedElement.RemoveHandler(FrameworkElement.MouseLeftButtonUpEvent,
                                        new MouseButtonEventHandler(ResizedElement_MouseLeftButtonUp));
            _resizedElement.RemoveHandler(FrameworkElement.KeyDownEvent, new KeyEventHandler(ResizedElement_KeyDown));
        }

        /// <summary>
        /// Losing capture ends the drag like a normal release, not as a cancellation.
        /// </summary>
        private void ResizedElement_LostMouseCapture(object sender, MouseEventArgs e)
        {
            EndDragResize(true, false);
        }

        private void ResizedElement_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capture is decided first, from `IsCursorSet` as set by the preceding move, and only
            // then is the double click checked.
            InitializeDragResize(e);
            this.CheckForDoubleClick(e);
        }

        private void CheckForDoubleClick(MouseButtonEventArgs e)
        {
            bool doubleclick = false;

            // A tick is 100 ns, so two presses 0.3 s apart differ by 3,000,000 ticks and count as
            // a double click. The stamp updates on every press, so a rapid third press also
            // counts.
            if ((DateTime.Now.Ticks - _doubleClickTimeStamp) <= 4000000)
            {
                doubleclick = true;
            }

            _doubleClickTimeStamp = DateTime.Now.Ticks;

            // Only fires while the pointer is over a resize zone; `DetermineCursor` also refreshes
            // the cursor as a side effect.
            if (doubleclick && DetermineCursor(e))
            {
                ((IResizable)_resizedElement).DoubleClick(_currentWidth);
            }
        }

        private void ResizedElement_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            EndDragResize(true, false);
        }

        private void ResizedElement_MouseLeave(object sender, MouseEventArgs e)
        {
            // The cursor is kept while captured, because the pointer may leave the element
            // mid-drag.
            if (_resizedElement.Cursor != null
                && !IsMouseCaptured)
            {
                _resizedElement.Cursor = null;
            }
        }

        private void ResizedElement_MouseMove(object sender, MouseEventArgs e)
        {
            if (!(_resizedElement is IResizable))
            {
                return;
            }

            var resizable = (IResizable)_resizedElement;

            // Three phases: hovering (no capture), dragging, or captured but still waiting for the
            // threshold.
            if (!IsMouseCaptured)
            {
                IsCursorSet = DetermineCursor(e);
            }
            else if (IsDragging)
            {
                // Root coordinates drive the width, while panel coordinates position the
                // indicator.
                var startingMousePos = e.GetPosition(null);
                var containerMousePos = e.GetPosition(ResizingPanel);

                // Example: start width 200 and press at X=100; moving to X=130 gives 230. No
                // clamping happens here, so a large leftward move can go negative.
                _currentWidth = _originalWidthValue + (startingMousePos.X - _dragStartPoint.X);

                resizable.Resizing(_currentWidth);

                if (ResizingType == PivotColumnResizingType.Indicator)
                {
                    this.IndicatorContainer.HorizontalOffset = containerMousePos.X;
                }
            }
            else if (IsCursorSet)
            {
                Point pt = e.GetPosition(null);
                double x = Math.Abs(pt.X - _dragStartPoint.X);
                double y = Math.Abs(pt.Y - _dragStartPoint.Y);

                // Example: moving 3 px horizontally and 5 px vertically starts the drag, since 5 >
                // 4.
                if (x > DraggingThreshold
                    || y > DraggingThreshold)
                {
                    IsDragging = true;

                    if (!resizable.ResizingStarting())
                    {
                        // `IsDragging` is already true, so this closes the indicator without
                        // raising `ResizeStoped` and releases capture.
                        EndDragResize(false, false);
                        return;
                    }

                    InitializeIndicator();

                    resizable.ResizeStarted();
                    // Read only after `ResizeStarted`, so the element can settle its start value
                    // first.
                    _originalWidthValue = resizable.ResizingStartValue;

                    // Focus makes the element receive `KeyDown`, which the Escape cancel relies
                    // on.
                    if (_resizedElement is Control)
                    {
                        (_resizedElement as Control).Focus();
                    }
                }
            }
        }

        private void ResizedElement_KeyDown(object sender, KeyEventArgs e)
        {
            if (IsMouseCaptured)
            {
                if (e.Key == Key.Escape)
                {
                    CancelDragResize(true);
                }

                // Every key is swallowed while the mouse is captured.
                e.Handled = true;
            }
        }

        protected virtual void InitializeDragResize(MouseButtonEventArgs e)
        {
            _dragStartPoint = e.GetPosition(null);

            if (IsCursorSet)
            {
                // If capture fails this stays false, and a later move can never start a drag.
                IsMouseCaptured = _resizedElement.CaptureMouse();

                e.Handled = true;
            }
        }

        protected virtual void InitializeIndicator()
        {
            if (ResizingType == PivotColumnResizingType.Indicator)
            {
                var bounds = GetBoundsOfElement(_resizedElement, ResizingPanel);
                var zoom = GetZoomFactor();

                if (this.ResizingDirection == ResizingDirection.Left)
                {
                    IndicatorContainer.HorizontalOffset = bounds.Left;
                }
                else
                {
                    // `bounds.Width` is already zoom-scaled in the matrix path, so dividing undoes
                    // it: width 100 at zoom 1.25 gives 125, and 125 / 1.25 = 100.
                    IndicatorContainer.HorizontalOffset = bounds.Left + (bounds.Width / zoom);
                }

                // When the element is scrolled above the panel top, the popup is raised to match.
                IndicatorContainer.VerticalOffset = DetermineOffsetHeight(bounds);

                if (!ResizingPanel.Children.Contains(IndicatorContainer))
                {
                    ResizingPanel.Children.Add(IndicatorContainer);
                }

                // Example: visible panel height 300 with element top at −20 gives an indicator 320
                // tall.
                Indicator.Height = DetermineIndicatorHeight(ResizingPanel, bounds);

                IndicatorContainer.IsOpen = true;
            }
        }

        protected internal static Rect GetBoundsOfElement(FrameworkElement element, UIElement relativeElement)
        {
            // For a pure matrix transform it uses the translation offsets and the zoom-scaled
            // actual size; otherwise it transforms the element's layout slot.
            var transform = element.TransformToVisual(relativeElement);

            MatrixTransform mt = transform as MatrixTransform;
            if (mt != null)
            {
                Matrix m = mt.Matrix;

                double zoom = GetZoomFactor();

                return new Rect(
                    m.OffsetX,
                    m.OffsetY,
                    zoom * element.ActualWidth,
                    zoom * element.ActualHeight);
            }

            return transform.TransformBounds(LayoutInformation.GetLayoutSlot(element));
        }

        protected virtual void CancelDragResize(bool fireEvent)
        {
            // Restoring the start width means `ResizeStoped` receives the original width, with
            // `userCanceled` true.
            _currentWidth = _originalWidthValue;

            EndDragResize(true, true);
        }

        private void EndDragResize(bool fireStopEvent, bool userCanceled)
        {
            // The indicator and `ResizeStoped` are only touched once a drag has actually begun.
            if (IsDragging)
            {
                IndicatorContainer.IsOpen = false;

                if (ResizingPanel.Children.Contains(IndicatorContainer))
                {
                    ResizingPanel.Children.Remove(IndicatorContainer);
                }

                if (_resizedElement is IResizable
                    && fireStopEvent)
                {
                    var resizable = _resizedElement as IResizable;

                    resizable.ResizeStoped(_currentWidth, userCanceled);
                }

                _currentWidth = 0;
            }

            // The flags, capture and cursor are reset even after a plain click with no drag.
            IsMouseCaptured = false;
            IsDragging = false;
            IsCursorSet = false;

            _resizedElement.ReleaseMouseCapture();
            _resizedElement.Cursor = null;
        }

        private bool DetermineCursor(MouseEventArgs e)
        {
            var bounds = GetBoundsOfElement(_resizedElement, null);
            var position = e.GetPosition(null);
            var horizontalCoordinate = position.X;

            horizontalCoordinate *= GetZoomFactor();

            bool res = false;

            // The element may claim the pointer position itself; in that case the frame leaves the
            // cursor as the element set it.
            if (((IResizable)_resizedElement).DeterminateCursor(position))
            {
                res = true;
            }
            else if (Settings.AllowColumnResizing == PivotColumnResizingType.Disabled)
            {
                _resizedElement.Cursor = null;
                res = false;
            }
            else if (DetermineCursorHelper(bounds, horizontalCoordinate))
            {
                _resizedElement.Cursor = Cursors.SizeWE;
                res = true;
            }
            else
            {
                _resizedElement.Cursor = null;
                res = false;
            }

            return res;
        }

        private bool DetermineCursorHelper(Rect bounds, double positionX)
        {
            // Both limits are strict: with `Right` = 200, only 195 < x < 200 matches.
            bool rightEdge = positionX > bounds.Right - ResizingThreshold && positionX < bounds.Right;

            if (rightEdge && this.ResizingDirection == ResizingDirection.Right)
            {
                return true;
            }

            bool leftEdge = positionX < bounds.Left + ResizingThreshold && positionX > bounds.Left;

            if (leftEdge && this.ResizingDirection == ResizingDirection.Left)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// A negative top becomes the popup's vertical offset; otherwise the offset is 0.
        /// </summary>
        private static double DetermineOffsetHeight(Rect bounds)
        {
            if (bounds.Top < 0)
            {
                return bounds.Top;
            }

            return 0;
        }

        private static double DetermineIndicatorHeight(FrameworkElement panel, Rect bounds)
        {
            var clip = LayoutInformation.GetLayoutClip(panel);
            // Uses the panel's layout clip when one is present, else its full layout slot.
            var clippedBounds = clip == null ? LayoutInformation.GetLayoutSlot(panel) : clip.Bounds;

            if (bounds.Top < 0)
            {
                return clippedBounds.Height - bounds.Top;
            }

            return clippedBounds.Height;
        }

        private static double GetZoomFactor()
        {
            var result = 1d;

            // The zoom comes from the application host's content, which applies to the whole
            // plug-in rather than to a single element.
            result = Application.Current.Host.Content.ZoomFactor;

            return result;
        }
    }
}
