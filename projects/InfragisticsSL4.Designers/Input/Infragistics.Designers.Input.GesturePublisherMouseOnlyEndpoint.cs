/*
 * Publishes mouse gestures from a host element with the same press, move and hold-move logic as
 * the full endpoint, but without keyboard input, host focusing, click or double-click detection,
 * or once-per-frame throttling of moves. A left press captures the mouse and records the press
 * point; once a captured move strays more than PressHoldMoveTolerance, one PressHoldMove is raised
 * and later moves become HoldMove. Releasing the left button gives up capture, and the Release
 * gesture comes only from the capture-loss handler.
 */
using System.Windows;
using System.Windows.Input;
using Infragistics.Designers.Layers;

namespace Infragistics.Designers.Input
{
    public class GesturePublisherMouseOnlyEndpoint : GesturePublisherEndpointBase
    {
        #region Constructors

        public GesturePublisherMouseOnlyEndpoint(FrameworkElement host)
            : base(host)
        {
            IsEnabled = true;
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Private here, unlike the public constant of the same name on the full endpoint.
        /// </summary>
        private const double PressHoldMoveTolerance = 2.0d;

        /// <summary>
        /// Is press / hold / move started
        /// </summary>
        public bool IsPressHoldMove
        {
            get;
            private set;
        }

        /// <summary>
        /// Mouse captured position relative to root
        /// </summary>
        public Point MouseCapturedPosition
        {
            get;
            private set;
        }

        /// <summary>
        /// Mouse captured position relative to RootVisual
        /// </summary>
        public Point MouseCapturedPositionRootVisual
        {
            get;
            private set;
        }

        #endregion Public properties

        #region Public methods

        public override void Dispose()
        {
            UnregisterHandlers();
        }

        #endregion // Public methods

        #region Event handlers

        protected virtual void OnMouseLeave(object sender, MouseEventArgs e)
        {
            if (CanPublishNewGesture)
            {
                RaiseNewGesture(Host, new MouseGesture(GestureAction.Leave, e, Root));
            }
        }

        /// <summary>
        /// The press point is recorded only when capture succeeds, so without capture later moves
        /// stay plain Move gestures.
        /// </summary>
        protected virtual void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (Host.CaptureMouse())
            {
                IsMouseCapturedInternal = true;
                MouseCapturedPosition = e.GetPosition(Root);
                MouseCapturedPositionRootVisual = e.GetPosition(VisualServices.RootVisual);
            }

            if (CanPublishNewGesture)
            {
                RaiseNewGesture(Host, new MouseGesture(GestureAction.LeftButtonDown, e, Root));
            }

            if (e != null)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Every move is processed; there is no frame-based throttling in this endpoint.
        /// </summary>
        protected virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (CanPublishNewGesture)
            {
                if (!IsPressHoldMove && e != null)
                {
                    Point mouseCurrentPosition = e.GetPosition(Root);

                    // The gesture carries the press point in both coordinate systems;
                    // IsPressHoldMove then sends later moves, and moves with null arguments, to
                    // HoldMove.
                    if (IsMouseCapturedInternal && MathHelper.Distance(MouseCapturedPosition, mouseCurrentPosition) > PressHoldMoveTolerance)
                    {
                        RaiseNewGesture(Host, new PressHoldMoveGesture(MouseCapturedPosition, MouseCapturedPositionRootVisual, e, Root));
                        IsPressHoldMove = true;
                    }
                    else
                    {
                        RaiseNewGesture(Host, new MouseGesture(GestureAction.Move, e, Root));
                    }
                }
                else
                {
                    RaiseNewGesture(Host, new MouseGesture(GestureAction.HoldMove, e, Root));
                }
            }
        }

        /// <summary>
        /// No click or double-click gestures are raised here; during a hold-move even the button-up
        /// is suppressed.
        /// </summary>
        protected virtual void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!IsPressHoldMove && CanPublishNewGesture)
            {
                RaiseNewGesture(Host, new MouseGesture(GestureAction.LeftButtonUp, e, Root));
            }

            if (IsMouseCapturedInternal)
            {
                // Unlike the full endpoint, this does not raise Release or reset flags itself;
                // that work is done in OnLostMouseCapture once capture is gone.
                Host.ReleaseMouseCapture();
            }

            if (e != null)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The only place a Release gesture is raised, and only when a hold-move was in progress.
        /// </summary>
        protected virtual void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            if (IsPressHoldMove)
            {
                RaiseNewGesture(Host, new MouseGesture(GestureAction.Release, e, Root));
                IsPressHoldMove = false;
            }

            IsMouseCapturedInternal = false;
        }

        #endregion Event handlers

        #region Internal logic

        /// <summary>
        /// Disabling clears the capture and hold-move flags so a later enable does not resume a
        /// stale press.
        /// </summary>
        protected override void OnEnabledValueChanged()
        {
            if (IsEnabled)
            {
                RegisterHandlers();
            }
            else
            {
                UnregisterHandlers();
                IsMouseCapturedInternal = false;
                IsPressHoldMove = false;
            }
        }

        /// <summary>
        /// These five handlers must match the ones removed in UnregisterHandlers, which Dispose
        /// also calls.
        /// </summary>
        private void RegisterHandlers()
        {
            Host.MouseLeftButtonDown += OnMouseLeftButtonDown;
            Host.MouseLeave += OnMouseLeave;
            Host.MouseLeftButtonUp += OnMouseLeftButtonUp;
            Host.MouseMove += OnMouseMove;
            Host.LostMouseCapture += OnLostMouseCapture;
        }

        private void UnregisterHandlers()
        {
            Host.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            Host.MouseLeave -= OnMouseLeave;
            Host.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            Host.MouseMove -= OnMouseMove;
            Host.LostMouseCapture -= OnLostMouseCapture;
        }

        #endregion #region Internal logic
    }
}
