using System;
using System.Windows.Input;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Tools;
using Infragistics.Designers.Services;

namespace Infragistics.Designers.Input
{
    /// <summary>
    /// Gesture-related action kinds.
    /// </summary>
    public enum GestureAction
    {
        LeftButtonDown,
        LeftButtonUp,
        LeftClick,
        LeftDoubleClick,
        RightButtonDown,
        RightButtonUp,
        WheelTurned,
        Move,
        Enter,
        Leave,
        Hover,
        /// <summary>
        /// PressHoldMove begins a drag and is followed by HoldMove for each later move, ending with
        /// Release when capture ends.
        /// </summary>
        PressHoldMove,
        HoldMove,
        Release,
        KeyDown,
        KeyUp,
        DragIntent,
        DragEnter,
        DragOver,
        DragLeave,
        DragDrop,
        DragFeedback,
        DragComplete,
        DragOutside,
        /// <summary>
        /// Older names the flow designer's policies use for the same gestures. Down is the click: a hover adorner
        /// pressed on stays, so the click or drag hit-tested at the press point still reaches its tasks.
        /// </summary>
        MouseRight = RightButtonDown,
        MouseRight2Up = RightButtonUp,
        Down = LeftClick,
    }

    /// <summary>
    /// Provides contract for classes implementing core input functionalities.
    /// </summary>
    public interface IInputManager
    {
        /// <summary>
        /// Occurs when new user input gesture is reported.
        /// </summary>
        event EventHandler<UserInputEventArgs> NewGesture;

        /// <summary>
        /// Occurs when <see cref="IInputCaptureLayer"/> or one of its publishers gets mouse capture.
        /// </summary>
        event EventHandler<InputCaptureEventArgs> InputCaptured;

        /// <summary>
        /// Occurs when <see cref="IInputCaptureLayer"/> or one of its publishers loses mouse capture.
        /// </summary>
        event EventHandler<InputCaptureEventArgs> LostInputCaptured;

        /// <summary>
        /// Gets whether input is captured.
        /// </summary>
        bool IsInputCaptured { get; }

        /// <summary>
        /// Gets whether mouse input is being captured.
        /// </summary>
        bool IsMouseDirectedInputCapture { get; }

        /// <summary>
        /// Gets whether keyboard input is being captured.
        /// </summary>
        bool IsKeyboardDirectedInputCapture { get; }

        /// <summary>
        /// Gets the current state of keyboard modifier keys (Shift, Ctrl and Alt).
        /// </summary>
        ModifierKeys KeyboardModifiers { get; }

        /// <summary>
        /// Releases input capture which currently belongs to the specified tool.
        /// </summary>
        /// <param name="tool">Tool that holds input capturing.</param>
        void ReleaseInputCapture(Tool tool);

        /// <summary>
        /// Registers a raw gesture publisher with the manager.
        /// </summary>
        /// <param name="publisher">A gesture publisher to register.</param>
        void RegisterPublisher(IGesturePublisher publisher);

        /// <summary>
        /// Unregisters a raw gesture publisher from the manager.
        /// </summary>
        /// <param name="publisher">A gesture publisher to unregister.</param>
        void UnregisterPublisher(IGesturePublisher publisher);

        /// <summary>
        /// Sets input capture to specified tool in mouse-directed fashion.
        /// </summary>
        /// <param name="tool">Tool to which this recalled input capture belongs.</param>
        /// <returns>True, if capture has succeeded; false, otherwise.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="tool"/> is null.</exception>
        bool CaptureInputMouseDirected(Tool tool);

        /// <summary>
        /// In keyboard-directed fashion sets input capture to specified tool. When not specified, default layer is used.
        /// </summary>
        /// <param name="tool">Tool to which this recalled input capture belongs.</param>
        /// <param name="key">Key that should be pressed in order to capture keyboard input.</param>
        /// <returns>True, if input capture has succeeded; false, otherwise.</returns>
        /// <exception cref="ArgumentNullException">Specified <paramref name="tool"/> is null.</exception>
        bool CaptureInputKeyDirected(Tool tool, Key key);

        /// <summary>
        /// Sets input capture to the default input capturing layer.
        /// </summary>
        /// <returns>True, if input capture has succeeded; false, otherwise.</returns>
        bool SwitchToDefaultCaptureLayer();

        /// <summary>
        /// Sets input capture to the default input capturing layer.
        /// </summary>
        /// <param name="focus">True - if the layer should be focused, otherwise - false.</param>
        /// <returns>True, if input capture has succeeded; false, otherwise.</returns>
        bool SwitchToDefaultCaptureLayer(bool focus);

        /// <summary>
        /// Switches input capture to specified layer.
        /// </summary>
        /// <param name="layer">Layer to set as current input target layer.</param>
        /// <returns>True, if input capture has succeeded; false, otherwise.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="layer"/> is null.</exception>
        bool SwitchTo(ILayer layer);

        /// <summary>
        /// Switches input capture to specified layer.
        /// </summary>
        /// <param name="layer">Layer to set as current input target layer.</param>
        /// <param name="focus">True - if the layer should be focused, otherwise - false.</param>
        /// <returns>True, if input capture has succeeded; false, otherwise.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="layer"/> is null.</exception>
        bool SwitchTo(ILayer layer, bool focus);

        /// <summary>
        /// Attempts to set a keyboard focus to the currently active layer.
        /// </summary>
        void SetFocus();

    }
}
