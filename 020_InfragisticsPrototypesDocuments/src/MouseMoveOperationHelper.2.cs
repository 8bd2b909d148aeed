using System;
using System.Linq;
using System.Windows;
using System.Threading;

using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.Prototypes.Documents.Services;
using System.Windows.Media;

namespace Infragistics.Prototypes.Documents
{
    /// <summary>
    /// Encapsulates logic for dealing with mouse operations that have a start, move and end steps.
    /// </summary>
    public class MouseMoveOperationHelper : IInteractiveOperation
    {
        /// <summary>
        /// Speeds are in surface units per timer tick; the sign carries the scroll direction and
        /// zero means no scrolling on that axis.
        /// </summary>
        private const int MinimumSpeed = 15;
        private const int SpeedIncrementInterval = 10;
        /// <summary>
        /// Milliseconds between auto-scroll ticks while the pointer stays outside the viewport.
        /// </summary>
        private const int MoveTimerInterval = 50;

        private readonly IZoomPanSurface _surface;
        private readonly bool _enableMoveTimer;
        private readonly int _viewportMargin;

        private Action _action;

        private Point _startPoint;
        private Point _currentPoint;

        private Timer _moveTimer;
        private Point _currentDelta;

        private int _currentSpeedX;
        private int _currentSpeedY;

        private bool _inProgress;
        
        /// <summary>
        /// Creates a <see cref="MouseMoveOperationHelper"/>.
        /// </summary>
        /// <param name="surface">The surface with which this operation will interacts with.</param>
        public MouseMoveOperationHelper(IZoomPanSurface surface)
            : this(surface, true)
        {
        }

        /// <summary>
        /// Creates a <see cref="MouseMoveOperationHelper"/>.
        /// </summary>
        /// <param name="surface">The surface with which this operation will interacts with.</param>
        /// <param name="viewportMargin">Amount to offset the visible viewport.</param>
        public MouseMoveOperationHelper(IZoomPanSurface surface, int viewportMargin)
            : this(surface, true, viewportMargin)
        {
        }

        /// <summary>
        /// Creates a <see cref="MouseMoveOperationHelper"/>.
        /// </summary>
        /// <param name="surface">The surface with which this operation will interacts with.</param>
        /// <param name="enableMoveTimer">If true, automatically scrolls the surface a little bit when moving the mouse outside.</param>
        public MouseMoveOperationHelper(IZoomPanSurface surface, bool enableMoveTimer)
            : this(surface, enableMoveTimer, 0)
        {
        }

        /// <summary>
        /// Creates a <see cref="MouseMoveOperationHelper"/>.
        /// </summary>
        /// <param name="surface">The surface with which this operation will interacts with.</param>
        /// <param name="viewPortMargin">Amount to offset the visible viewport.</param>
        /// <param name="enableMoveTimer">If true, automatically scrolls the surface a little bit when moving the mouse outside.</param>
        protected MouseMoveOperationHelper(IZoomPanSurface surface, bool enableMoveTimer, int viewPortMargin)
        {
            _surface = surface;
            _enableMoveTimer = enableMoveTimer;
            _viewportMargin = viewPortMargin;
        }

        #region Public Methods

        /// <summary>
        /// The current mouse point, transformed.
        /// </summary>
        public Point CurrentPoint { get { return _currentPoint; } }

        /// <summary>
        /// The starting mouse point, transformed.
        /// </summary>
        public Point StartPoint { get { return _startPoint; } }

        /// <summary>
        /// The current delta (amount of pixels between the start and current point).
        /// </summary>
        public Point CurrentDelta { get { return _currentDelta; } set { _currentDelta = value; } }

        /// <summary>
        /// Indicates if the last position is on the surface's viewport.
        /// </summary>
        public bool IsOnViewport { get { return _moveTimer == null; } }

        /// <summary>
        /// Indicates whether an operation has been began.
        /// </summary>
        public bool InProgress { get { return this._inProgress; } }

        /// <summary>
        /// Start an operation.
        /// </summary>
        /// <param name="mouseStartPosition">The original mouse point, untransformed</param>
        /// <param name="action">Action to invoke for the given operation.</param>
        public void BeginOperation(Point mouseStartPosition, Action action)
        {
            // Operations cannot nest; EndOperation must run before the next BeginOperation.
            DataContract.Assert(!_inProgress, "!_inProgress");
            _inProgress = true;

            _startPoint = mouseStartPosition;
            _action = action;

            if (OperationBegan != null)
            {
                OperationBegan(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// End an operation.
        /// </summary>
        public void EndOperation(bool rejectChanges = false)
        {
            if (_inProgress)
            {
                // The current point is reset before the handlers run, so OnEndOperation and
                // OperationEnded observe an origin point rather than the last drag position.
                _currentPoint = new Point();
                // Cleared before the timer is stopped and handlers run, so a second EndOperation
                // call from a handler is a no-op.
                _inProgress = false;

                try
                {
                    DisableMoveTimer();
                    OnEndOperation(rejectChanges);
                }
                finally
                {
                    // Raised even when OnEndOperation throws, so listeners always see the end of
                    // an operation that began.
                    if (OperationEnded != null)
                    {
                        OperationEnded(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Move for the given mouse point.
        /// </summary>
        /// <param name="currentMousePosition">Current mouse position; untransformed.</param>
        public void Move(Point currentMousePosition)
        {
            Move(currentMousePosition, Matrix.Identity);
        }

        /// <summary>
        /// Move for the given mouse point.
        /// </summary>
        /// <param name="currentMousePosition">Current mouse position; untransformed.</param>
        /// <param name="toViewportTransform">Transform to map the current mouse position to the viewport.</param>
        public void Move(Point currentMousePosition, Matrix toViewportTransform)
        {
            // Only the viewport test uses the transformed point; the delta and CurrentPoint below
            // stay in untransformed mouse coordinates.
            var mouseToViewport = toViewportTransform.IsIdentity ? currentMousePosition : toViewportTransform.Transform(currentMousePosition);
            // While the pointer is outside the viewport, the delta is left alone and only the
            // scroll speed is updated; the timer then advances the delta on each tick.
            if (_enableMoveTimer && !Viewport.Contains(mouseToViewport))
            {
                this.UpdateSpeed(mouseToViewport);
                this.EnableMoveTimer();
            }
            else
            {
                this.DisableMoveTimer();

                _currentDelta.X = currentMousePosition.X - _startPoint.X;
                _currentDelta.Y = currentMousePosition.Y - _startPoint.Y;

                _currentPoint = currentMousePosition;

                if (_action != null)
                {
                    _action();
                }
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Invoked when <see cref="EndOperation"/> is called, to allow initialization/cleanup.
        /// </summary>
        protected virtual void OnEndOperation(bool rejectChanges = false)
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when an operation has been begun.
        /// </summary>
        public event EventHandler OperationBegan;

        /// <summary>
        /// Occurs when an operation has been ended.
        /// </summary>
        public event EventHandler OperationEnded;
        #endregion

        #region Private Methods

        /// <summary>
        /// The surface viewport shrunk by the margin on every side. Example: a 0,0,800x600 viewport
        /// with margin 20 gives 20,20,760x560, so auto-scroll starts 20 units before the real edge.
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
        
        /// <summary>
        /// The speed grows with how far the pointer is past the viewport edge, measured from the
        /// viewport center, and is divided by the zoom factor so that screen-speed stays similar at
        /// any zoom.
        /// </summary>
        private void UpdateSpeed(Point currentMousePosition)
        {
            var viewport = this.Viewport;
            var center = _surface.ViewportCenter;
            var zoom = _surface.Zoom / 100d;

            if (currentMousePosition.X > viewport.Right || currentMousePosition.X < viewport.Left)
            {
                var distance = (int)(currentMousePosition.X - center.X);
                if (distance > 0)
                {
                    // Turns the distance from the center into the distance past the right or left
                    // edge.
                    distance -= (int)viewport.Width / 2;
                }
                else
                {
                    distance += (int)viewport.Width / 2;
                }

                // Example: pointer 130 past the edge at zoom 200 gives (130/10 + 15) / 2 = 14.
                _currentSpeedX = (int)(this.GetSpeed(distance) / zoom);
            }
            else
            {
                _currentSpeedX = 0;
            }

            if (currentMousePosition.Y > viewport.Bottom || currentMousePosition.Y < viewport.Top)
            {
                var distance = (int)(currentMousePosition.Y - center.Y);
                if (distance > 0)
                {
                    distance -= (int)viewport.Height / 2;
                }
                else
                {
                    distance += (int)viewport.Height / 2;
                }

                _currentSpeedY = (int)(this.GetSpeed(distance) / zoom);
            }
            else
            {
                _currentSpeedY = 0;
            }
        }

        /// <summary>
        /// Integer division truncates toward zero, and MinimumSpeed is added with the sign, so any
        /// nonzero distance scrolls at least 15. Example: -47 gives -4 - 15 = -19.
        /// </summary>
        private int GetSpeed(int distance)
        {
            if (distance > 0)
            {
                return distance / SpeedIncrementInterval + MinimumSpeed;
            }

            if (distance < 0)
            {
                return distance / SpeedIncrementInterval - MinimumSpeed;
            }

            // A zero distance gives zero speed, and no scrolling happens on that axis.
            return 0;
        }

        private void DisableMoveTimer()
        {
            if (_moveTimer == null)
            {
                return;
            }

            // Disposing does not cancel a callback that is already queued; OnMoveTimer's null
            // check covers that case.
            _moveTimer.Dispose();
            _moveTimer = null;
        }

        private void EnableMoveTimer()
        {
            if (_moveTimer != null)
            {
                return;
            }

            // Due time 0 scrolls immediately, then every MoveTimerInterval ms. It is created only
            // once, so later moves outside only change the speed.
            _moveTimer = new Timer(this.OnMoveTimerCallback, this, 0, MoveTimerInterval);
        }

        private void OnMoveTimerCallback(object state)
        {
            // We need to run this in the UI thread, because we are handling UI objects (e.g. ZoomPan.ViewportCenter).
            UIElementExtensions.RunOnUi(OnMoveTimer, false);
        }

        private void OnMoveTimer()
        {
            // A tick can still arrive after the timer was disabled, because the callback is
            // marshalled to the UI thread.
            if (_moveTimer == null)
            {
                return;
            }

            // The pan and the delta get the same step, so the dragged point keeps pace with the
            // scrolled content.
            var angularStep = _surface.ViewportCenter;
            _currentDelta.X += _currentSpeedX;
            angularStep.X += _currentSpeedX;
            _currentDelta.Y += _currentSpeedY;
            angularStep.Y += _currentSpeedY;

            _currentPoint.X = _startPoint.X + _currentDelta.X;
            _currentPoint.Y = _startPoint.Y + _currentDelta.Y;

            _surface.ViewportCenter = angularStep;
            if (_action != null)
            {
                _action();
            }
        }
        #endregion
    }
}
