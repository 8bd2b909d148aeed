/*
 * Tracks one mouse-driven operation on a zoom/pan surface. BeginOperation records the start point
 * and a callback, each Move recomputes the offset from that start and runs the callback, and
 * EndOperation closes the operation and raises OperationEnded. When the move timer is enabled and
 * the pointer leaves the viewport (shrunk by the margin), Move stops updating the offset. Instead
 * it starts a timer whose ticks scroll the surface's viewport center and advance the offset, at a
 * speed that grows with how far outside the pointer is. Calls are expected in the order Begin,
 * then any number of Moves, then End.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Documents.Tasks;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// Provides a base class for all operations that involves mouse movements on a designer page.
    /// </summary>
    public class MouseMoveOperationHelper : IInteractiveOperation
    {
        #region Constants
        /// <summary>
        /// Speeds are in surface units per tick. Any nonzero distance yields at least 15, plus one
        /// for each further 10 units, and ticks come every 50 ms.
        /// </summary>
        private const int MinimumSpeed = 15;
        private const int SpeedIncrementInterval = 10;
        private const int MoveTimerInterval = 50;
        #endregion

        #region Members
        private readonly IZoomPanSurface _surface;
        private readonly bool _enableMoveTimer;
        private readonly int _viewportMargin;
        private Action _action;
        private Point _startPoint;
        private Point _currentPoint;
        private Timer _moveTimer;
        /// <summary>
        /// Offset of the current point from the start. Move sets it from the pointer, timer ticks
        /// add the speeds to it, and callers may overwrite it through CurrentDelta.
        /// </summary>
        private Point _currentDelta;
        private int _currentSpeedX;
        private int _currentSpeedY;
        private bool _inProgress;
        #endregion

        #region Constructor
        public MouseMoveOperationHelper(IZoomPanSurface surface)
            : this(surface, true, 0)
        {
        }

        public MouseMoveOperationHelper(IZoomPanSurface surface, int viewportMargin)
            : this(surface, true, viewportMargin)
        {
        }

        public MouseMoveOperationHelper(IZoomPanSurface surface, bool enableMoveTimer)
            : this(surface, enableMoveTimer, 0)
        {
        }

        protected MouseMoveOperationHelper(IZoomPanSurface surface, bool enableMoveTimer, int viewPortMargin)
        {
            _surface = surface;
            _enableMoveTimer = enableMoveTimer;
            _viewportMargin = viewPortMargin;
            Operation = InteractiveOperation.None;
        }
        #endregion

        /// <summary>
        /// Gets the interactive operation element.
        /// </summary>
        /// <value>The element.</value>
        public IInteractiveOperationElement Element { get; protected set; }

        /// <summary>
        /// Gets or sets the type of the operation.
        /// </summary>
        /// <value>The type of the operation.</value>
        public InteractiveOperation Operation { get; set; }

        public Point CurrentPoint
        {
            get
            {
                return _currentPoint;
            }
        }

        public Point StartPoint
        {
            get
            {
                return _startPoint;
            }
        }

        public Point CurrentDelta
        {
            get { return _currentDelta; }
            set { _currentDelta = value; }
        }

        public bool IsOnViewport
        {
            // True whenever no scroll timer exists, which means the last Move was inside the
            // viewport, timer scrolling is disabled, or no Move has left the viewport yet.
            get { return _moveTimer == null; }
        }

        public bool InProgress
        {
            get { return _inProgress; }
        }

        /// <summary>
        /// The surface viewport shrunk by the margin on every side. For example, a margin of 10
        /// turns (0,0,800,600) into (10,10,780,580). A zero margin returns the surface rectangle
        /// unchanged.
        /// </summary>
        private Rect Viewport
        {
            get
            {
                var result = _surface.Viewport;
                if (_viewportMargin != 0)
                {
                    result.X += _viewportMargin;
                    result.Y += _viewportMargin;
                    result.Width -= _viewportMargin * 2;
                    result.Height -= _viewportMargin * 2;
                }

                return result;
            }
        }

        public event EventHandler OperationBegan;
        public event EventHandler OperationEnded;

        /// <summary>
        /// Commits any changes and ends the operation.
        /// </summary>
        public void EndOperation(bool rejectChanges = false)
        {
            // Only an operation in progress is finished, but Operation is reset to None either
            // way.
            if (_inProgress)
            {
                _currentPoint = new Point(0, 0);
                _inProgress = false;
                try
                {
                    DisableMoveTimer();
                    OnEndOperation(rejectChanges);
                }
                finally
                {
                    // Raised in finally so listeners hear about the end even if the subclass hook
                    // throws. By then _inProgress is already false.
                    if (OperationEnded != null) OperationEnded(this, EventArgs.Empty);
                }
            }
            Operation = InteractiveOperation.None;
        }

        protected virtual void OnEndOperation(bool rejectChanges = false)
        {
        }

        /// <summary>
        /// Executes the intended action.
        /// </summary>
        /// <param name="currentMousePosition">The current point.</param>
        public void Move(Point currentMousePosition)
        {
            Move(currentMousePosition, Matrix.Identity);
        }

        public void Move(Point currentMousePosition, Matrix toViewportTransform)
        {
            // The transform maps the position only for the viewport test. The offset and
            // CurrentPoint below use the untransformed position.
            var viewportPoint = toViewportTransform.IsIdentity ? currentMousePosition : toViewportTransform.Transform(currentMousePosition);
            if (_enableMoveTimer)
            {
                // Outside the viewport the offset and the action are left untouched, and the timer
                // ticks take over.
                if (!Viewport.Contains(viewportPoint))
                {
                    UpdateSpeed(viewportPoint);
                    EnableMoveTimer();
                    return;
                }
            }

            // Back inside, scrolling stops and the offset is measured from the start point. For
            // example, a start of (100,100) and a pointer at (130,90) give an offset of (30,-10).
            DisableMoveTimer();
            _currentDelta.X = currentMousePosition.X - _startPoint.X;
            _currentDelta.Y = currentMousePosition.Y - _startPoint.Y;
            _currentPoint = currentMousePosition;
            if (_action != null)
            {
                _action();
            }
        }

        /// <summary>
        /// Starts the operation.
        /// </summary>
        /// <param name="mouseStartPosition">The mouse start position.</param>
        /// <param name="action">The action.</param>
        /// <param name="element">The element.</param>
        public void BeginOperation(Point mouseStartPosition, Action action, IInteractiveOperationElement element = null)
        {
            // A second BeginOperation without an EndOperation in between fails this assertion.
            DataContract.Assert(!_inProgress, "!_inProgress");

            _inProgress = true;
            _startPoint = mouseStartPosition;
            _action = action;
            Element = element;
            if (OperationBegan != null) OperationBegan(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each axis gets a speed only when the pointer is beyond that axis's edges. Otherwise the
        /// speed is zeroed, so scrolling stops along that axis.
        /// </summary>
        private void UpdateSpeed(Point currentMousePosition)
        {
            var viewport = Viewport;
            var center = _surface.ViewportCenter;
            var zoomValue = _surface.Zoom / 100d;
            if (currentMousePosition.X > viewport.Right || currentMousePosition.X < viewport.Left)
            {
                // Distance from the center minus half the viewport size measures how far past the
                // edge the pointer sits. With center X 500, width 800 and the pointer at 935, this
                // gives 435 - 400 = 35.
                var dx = (int)(currentMousePosition.X - center.X);
                if (dx > 0)
                {
                    dx -= (int)(viewport.Width / 2);
                }
                else
                {
                    dx += (int)(viewport.Width / 2);
                }

                // Dividing by the zoom as a fraction scales the speed down when zoomed in. For
                // example, a speed of 18 at zoom 200 becomes 9.
                _currentSpeedX = (int)(GetSpeed(dx) / zoomValue);
            }
            else
            {
                _currentSpeedX = 0;
            }

            if (currentMousePosition.Y > viewport.Bottom || currentMousePosition.Y < viewport.Top)
            {
                var dy = (int)(currentMousePosition.Y - center.Y);
                if (dy > 0)
                {
                    dy -= (int)(viewport.Height / 2);
                }
                else
                {
                    dy += (int)(viewport.Height / 2);
                }

                _currentSpeedY = (int)(GetSpeed(dy) / zoomValue);
            }
            else
            {
                _currentSpeedY = 0;
            }
        }

        private int GetSpeed(int distance)
        {
            if (distance > 0)
            {
                // Integer division truncates toward zero, so 35 gives 3 + 15 = 18 and -35 gives -3
                // - 15 = -18.
                return distance / SpeedIncrementInterval + MinimumSpeed;
            }

            if (distance < 0)
            {
                return distance / SpeedIncrementInterval - MinimumSpeed;
            }

            return 0;
        }

        private void DisableMoveTimer()
        {
            if (_moveTimer == null)
            {
                return;
            }

            _moveTimer.Dispose();
            _moveTimer = null;
        }

        private void EnableMoveTimer()
        {
            if (_moveTimer != null)
            {
                return;
            }

            // A due time of 0 fires the first tick at once, then every 50 ms after that. An
            // existing timer is kept, so repeated outside moves only update the speeds.
            _moveTimer = new Timer(OnMoveTimerCallback, this, 0, MoveTimerInterval);
        }

        private void OnMoveTimerCallback(object state)
        {
            // This runs on a thread-pool thread, so the tick work is handed to
            // UIElementExtensions.RunOnUi instead of being done here.
            UIElementExtensions.RunOnUi(OnMoveTimer, false);
        }

        private void OnMoveTimer()
        {
            // A tick queued before DisableMoveTimer disposed the timer can still arrive, and this
            // check drops it.
            if (_moveTimer == null)
            {
                return;
            }

            var center = _surface.ViewportCenter;
            // The offset and the viewport center advance by the same speed. CurrentPoint is then
            // rebuilt as start plus offset, so the action sees the point moving along with the
            // scroll.
            _currentDelta.X += _currentSpeedX;
            center.X += _currentSpeedX;
            _currentDelta.Y += _currentSpeedY;
            center.Y += _currentSpeedY;
            _currentPoint.X = _startPoint.X + _currentDelta.X;
            _currentPoint.Y = _startPoint.Y + _currentDelta.Y;
            _surface.ViewportCenter = center;
            if (_action != null)
            {
                _action();
            }
        }
    }
}
