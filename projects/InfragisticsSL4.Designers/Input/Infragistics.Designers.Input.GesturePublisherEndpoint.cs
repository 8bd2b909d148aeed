/*
 * Turns raw mouse and keyboard events on a host control into designer gestures and publishes them
 * through RaiseNewGesture. A left press focuses the host, captures the mouse and records the press
 * point in both Root and RootVisual coordinates. Moves report Move until the pointer strays more
 * than PressHoldMoveTolerance from that point; one PressHoldMove then starts a hold-move phase
 * that reports HoldMove until capture ends with Release. Button releases produce LeftButtonUp, a
 * left click and, from a click counter kept across presses, a double click. Handlers are attached
 * and detached as IsEnabled changes, and Dispose detaches them.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Designers.Layers;

namespace Infragistics.Designers.Input
{
    public class GesturePublisherEndpoint : GesturePublisherEndpointBase
    {
        #region Constructors

        /// <summary>
        /// Handlers are attached by OnEnabledValueChanged when IsEnabled is true; the host is also
        /// kept as FocusableHost so button presses can focus it for keyboard input.
        /// </summary>
        public GesturePublisherEndpoint(Control host)
            : base(host)
        {
            IsEnabled = true;
            FocusableHost = host;
        }

        #endregion Constructors

        #region Public properties

        /// <summary>
        /// Distance in Root coordinates the captured pointer must exceed before a press becomes a
        /// hold-move; a move of exactly 2.0 still reports Move.
        /// </summary>
        public const double PressHoldMoveTolerance = 2.0d;

        /// <summary>
        /// Milliseconds allowed between the first press of a sequence and a later press or release
        /// for it to still count toward a double click.
        /// </summary>
        public const Double DoubleClickMaxTime = 500;

        /// <summary>
        /// Distance in Root coordinates a press or release may be from the first press of the
        /// sequence and still count toward a double click.
        /// </summary>
        public const Double DoubleClickMaxDistance = 2.0;

        /// <summary>
        /// Focusable host
        /// </summary>
        public Control FocusableHost
        {
            get;
            private set;
        }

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
        /// Marks that this endpoint saw the press, so a release that arrives without a matching
        /// press here produces no click.
        /// </summary>
        protected virtual void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FocusableHost.Focus();
            _mouseLeftDownReceived = true;

            // Starts a new click sequence when none is running or the press is too late or too far
            // from the first one. Example: press at 0 ms, release at 100 ms gives count 1; a
            // second press at 300 ms keeps the sequence, and its release at 400 ms gives count 2.
            if (_clickCount == 0 || DateTime.Now.Subtract(_firstClickTime).TotalMilliseconds > DoubleClickMaxTime || MathHelper.Distance(_firstClickPosition, e.GetPosition(this.Root)) > DoubleClickMaxDistance)
            {
                _clickCount = 0;
                _firstClickPosition = e.GetPosition(this.Root);
                _firstClickTime = DateTime.Now;
            }

            // Only a successful capture records the press point; the hold-move test and the click
            // gesture both depend on IsMouseCapturedInternal set here.
            if (Host.CaptureMouse())
            {
                if (e != null)
                {
                    IsMouseCapturedInternal = true;
                    MouseCapturedPosition = e.GetPosition(Root);
                    MouseCapturedPositionRootVisual = e.GetPosition(VisualServices.RootVisual);
                }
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
        /// Moves that arrive before the next frame is rendered are ignored, not queued, so at most
        /// one move is processed per frame.
        /// </summary>
        protected virtual void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Process gestures only once per render.
            if (!_awaitingRender)
            {
                ProcessMouseMove(e);

                // The Rendering handler clears the flag and unsubscribes, which re-arms the
                // handler for the next move.
                _awaitingRender = true;
                CompositionTarget.Rendering += OnCompositionTargetRendering;
            }
        }

        private void ProcessMouseMove(MouseEventArgs e)
        {
            if (CanPublishNewGesture)
            {
                // Also reached when the event arguments are null, in which case HoldMove is raised
                // even outside a hold-move.
                if (!IsPressHoldMove && e != null)
                {
                    Point mouseCurrentPosition = e.GetPosition(Root);

                    // PressHoldMove carries the original press point, not the current one, and is
                    // raised only once because IsPressHoldMove then routes later moves to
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

        private void OnCompositionTargetRendering(object sender, EventArgs e)
        {
            _awaitingRender = false;
            CompositionTarget.Rendering -= OnCompositionTargetRendering;
        }

        /// <summary>
        /// Advances or resets the click counter against the first press of the sequence, using the
        /// same time and distance limits as the press handler.
        /// </summary>
        protected virtual void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (DateTime.Now.Subtract(_firstClickTime).TotalMilliseconds > DoubleClickMaxTime || MathHelper.Distance(_firstClickPosition, e.GetPosition(this.Root)) > DoubleClickMaxDistance)
            {                
                _clickCount = 0;
            }
            else
            {
                ++_clickCount;
            }

            // During a hold-move the release ends a drag, so no button-up, click or double-click
            // gestures are raised.
            if (!IsPressHoldMove && CanPublishNewGesture)
            {
                // The result of publishing the button-up is passed on when raising the click and
                // double-click gestures.
                bool publish = RaiseNewGesture(this.Host, new MouseGesture(GestureAction.LeftButtonUp, e, Root));

                if (_mouseLeftDownReceived && IsMouseCapturedInternal)
                {
                    RaiseNewGesture(this.Host, new MouseLeftClickGesture(MouseCapturedPosition, MouseCapturedPositionRootVisual, e, Root), publish);
                }

                // Only exactly two fires a double click; a third quick release makes the count 3
                // and raises nothing until the next press resets the sequence.
                if (_clickCount == 2)
                {
                    RaiseNewGesture(Host, new MouseGesture(GestureAction.LeftDoubleClick, e, Root), publish);
                }
            }

            // ReleaseCapture raises Release when a hold-move was active and clears the press
            // state.
            if (IsMouseCapturedInternal)
            {
                ReleaseCapture(e);
            }

            if (e != null)
            {
                e.Handled = true;
            }

            // Cleared even when the mouse was not captured, so the next release needs a new press
            // on this endpoint.
            _mouseLeftDownReceived = false;
        }

        /// <summary>
        /// Right-button gestures are raised without checking CanPublishNewGesture, and the event is
        /// marked handled only when publication reports it handled.
        /// </summary>
        protected virtual void OnMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            FocusableHost.Focus();
            if (RaiseNewGesture(Host, new MouseGesture(GestureAction.RightButtonDown, e, Root)))
            {
                e.Handled = true;
            }
        }

        protected virtual void OnMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (RaiseNewGesture(Host, new MouseGesture(GestureAction.RightButtonUp, e, Root)))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Capture can be lost without a button release; this path raises Release and clears the
        /// same state as ReleaseCapture. Whichever of the two runs first clears IsPressHoldMove, so
        /// the other does not raise Release again.
        /// </summary>
        protected virtual void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            if (this.IsPressHoldMove)
            {
                RaiseNewGesture(Host, new MouseGesture(GestureAction.Release, e, Root));
            }

            IsPressHoldMove = false;
            IsMouseCapturedInternal = false;
            _mouseLeftDownReceived = false;
        }

        #endregion Event handlers

        #region Internal logic

        /// <summary>
        /// Disabling also clears capture and hold-move flags so a later enable starts with no
        /// pending press.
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

        private void ReleaseCapture(MouseEventArgs e)
        {
            Host.ReleaseMouseCapture();
            if (IsPressHoldMove)
            {
                RaiseNewGesture(Host, new MouseGesture(GestureAction.Release, e, Root));
            }

            IsPressHoldMove = false;
            IsMouseCapturedInternal = false;
            _mouseLeftDownReceived = false;
        }

        /// <summary>
        /// The key event is marked handled exactly when publication reports it handled, and left
        /// unhandled when publishing is not allowed.
        /// </summary>
        protected virtual void OnKeyDown(object sender, KeyEventArgs e)
        {
            bool handled = false;

            if (CanPublishNewGesture)
            {
                handled = RaiseNewGesture(Host, new KeyboardGesture(GestureAction.KeyDown, e));
            }

            if (e != null)
            {
                e.Handled = handled;
            }
        }

        protected virtual void OnKeyUp(object sender, KeyEventArgs e)
        {
            bool handled = false;
            if (CanPublishNewGesture)
            {
                handled = RaiseNewGesture(Host, new KeyboardGesture(GestureAction.KeyUp, e));
            }

            if (e != null)
            {
                e.Handled = handled;
            }            
        }

        /// <summary>
        /// Subscribes the same nine handlers that UnregisterHandlers removes; the two lists must
        /// stay in step or handlers outlive Dispose.
        /// </summary>
        private void RegisterHandlers()
        {
            Host.KeyDown += OnKeyDown;
            Host.KeyUp += OnKeyUp;
            Host.MouseLeftButtonDown += OnMouseLeftButtonDown;
            Host.MouseLeave += OnMouseLeave;
            Host.MouseLeftButtonUp += OnMouseLeftButtonUp;
            Host.MouseMove += OnMouseMove;
            Host.LostMouseCapture += OnLostMouseCapture;
            Host.MouseRightButtonDown += OnMouseRightButtonDown;
            Host.MouseRightButtonUp += OnMouseRightButtonUp;
        }

        private void UnregisterHandlers()
        {
            Host.KeyDown -= OnKeyDown;
            Host.KeyUp -= OnKeyUp;
            Host.MouseLeftButtonDown -= OnMouseLeftButtonDown;
            Host.MouseLeave -= OnMouseLeave;
            Host.MouseLeftButtonUp -= OnMouseLeftButtonUp;
            Host.MouseMove -= OnMouseMove;
            Host.LostMouseCapture -= OnLostMouseCapture;
            Host.MouseRightButtonDown -= OnMouseRightButtonDown;
            Host.MouseRightButtonUp -= OnMouseRightButtonUp;
        }

        #endregion #region Internal logic

        #region Private fields

        /// <summary>
        /// True from a processed move until the next rendered frame.
        /// </summary>
        private bool _awaitingRender;        
        private bool _mouseLeftDownReceived;                
        /// <summary>
        /// Position of the first press of the current click sequence, in Root coordinates.
        /// </summary>
        private Point _firstClickPosition;
        /// <summary>
        /// Number of quick releases in the current sequence; zero means no sequence is running.
        /// </summary>
        private int _clickCount = 0;

        /// <summary>
        /// Time of the first press of the current sequence, compared with DoubleClickMaxTime on
        /// each press and release.
        /// </summary>
        private DateTime _firstClickTime = DateTime.Now;

        #endregion
    }
}
