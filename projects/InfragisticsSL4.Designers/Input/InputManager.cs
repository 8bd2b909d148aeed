/*
 * Routes user gestures from whichever input capture layer is active to subscribers of NewGesture,
 * and decides which tool holds exclusive input capture. Once the layer manager reports
 * initialization, it builds two parallel lists that pair each external layer with its input
 * capture layer. SwitchTo uses that pairing to move the gesture aggregator and the gesture
 * subscription from the old active layer to the new one. A tool holds either mouse-directed
 * capture, which ends on a Release or LeftButtonUp gesture or when the layer loses mouse capture,
 * or key-directed capture, which a 200 ms timer ends once no matching KeyDown has been forwarded
 * for more than 500 ms.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using Infragistics.Designers.Layers;
using Infragistics.Designers.Services;
using Infragistics.Designers.Tools;


namespace Infragistics.Designers.Input
{
    [Export(typeof(InputManager))]
    [Export(typeof(IInputServices))]
    [Export(typeof(IInputManager))]
    [PartMetadata("Accessibility", "Private")]
    public class InputManager : IInputManager, IInputServices
    {
        /// <summary>
        /// Milliseconds of Environment.TickCount difference allowed since the last matching
        /// KeyDown; because the timer polls every 200 ms, key capture ends somewhere between about
        /// 500 and 700 ms after that KeyDown.
        /// </summary>
        private const int Tolerance = 500;

        public event EventHandler<UserInputEventArgs> NewGesture;
        public event EventHandler<InputCaptureEventArgs> InputCaptured;
        public event EventHandler<InputCaptureEventArgs> LostInputCaptured;

        /// <summary>
        /// A single aggregator for all registered publishers; it is attached as a publisher to
        /// whichever layer is active and detached when that layer is switched away.
        /// </summary>
        private readonly GestureAggregator _aggregator;
        private readonly DispatcherTimer _timer;
        private readonly ILayerManager _layerManager;

        /// <summary>
        /// Parallel to _externalLayers: the input layer at index i belongs to the external layer at
        /// index i, and GetInputLayer depends on that pairing.
        /// </summary>
        private List<IInputCaptureLayer> _layers;
        private List<ILayer> _externalLayers;
        private IInputCaptureLayer _defaultLayer;
        private ILayer _defaultExternalLayer;
        private IInputCaptureLayer _activeLayer;
        /// <summary>
        /// Only meaningful during key-directed capture; it is not cleared when capture ends.
        /// </summary>
        private Key _capturedKey;
        /// <summary>
        /// Environment.TickCount at the start of key capture or at the last forwarded KeyDown of
        /// the captured key.
        /// </summary>
        private int _lastTickTime;
        /// <summary>
        /// Tells mouse capture from keyboard capture, but only while InputCaptureTool is non-null;
        /// the capture properties combine it with that check.
        /// </summary>
        private bool _isMouseCaptured;
        /// <summary>
        /// The layer whose LayerLostMouseCapture is subscribed during mouse capture, kept so the
        /// handler is removed from that same layer even if the active layer has changed since.
        /// </summary>
        private IInputCaptureLayer _mouseCaptureLayer;

        [ImportingConstructor]
        public InputManager(ILayerManager layerManager, IContainerManager containerManager)
        {
            this._layerManager = layerManager;
            this._aggregator = new GestureAggregator();
            // Polls every 200 ms whether the captured key still appears pressed; it runs only
            // between SetupKeyboardCapture and ShutdownKeyboardCapture.
            this._timer = new DispatcherTimer { Interval = new TimeSpan(0, 0, 0, 0, 200) };
            this._timer.Tick += this.OnCheckKeyIsStillPressed;
            // Publishes this instance as IInputServices in the public container, alongside the MEF
            // exports declared on the class.
            containerManager.PublicContainerService.ComposeExportedValue<IInputServices>(this);

            // SwitchTo and the default layer need the layer mapping, so it is built now if the
            // layers are ready and otherwise on LayersInitialized.
            if (this._layerManager.IsInitialized)
            {
                this.OnLayerInitialized();
            }
            else
            {
                this._layerManager.LayersInitialized += this.OnLayerInitialized;
            }
        }

        public void RegisterPublisher(IGesturePublisher publisher)
        {
            this._aggregator.AddPublisher(publisher);
        }

        public void UnregisterPublisher(IGesturePublisher publisher)
        {
            this._aggregator.RemovePublisher(publisher);
        }

        public bool SwitchToDefaultCaptureLayer()
        {
            return this.SwitchToDefaultCaptureLayer(true);
        }

        public bool SwitchToDefaultCaptureLayer(bool focus)
        {
            // _defaultExternalLayer is filled by OnLayerInitialized, which throws if none is
            // found.
            return this.SwitchTo(this._defaultExternalLayer, focus);
        }

        public bool SwitchTo(ILayer layer)
        {
            return this.SwitchTo(layer, true);
        }

        public bool SwitchTo(ILayer layer, bool focus)
        {
            if (layer == null)
            {
                throw new ArgumentNullException("layer");
            }

            // Throws DesignerInternalException if the layer is not in the mapping.
            IInputCaptureLayer newLayer = this.GetInputLayer(layer);

            // Switching to the current layer succeeds without reactivating it, and the focus flag
            // is ignored.
            if (newLayer == this._activeLayer)
            {
                return true;
            }

            // The switch happens only if no layer is active yet or the target reports itself
            // inactive; for example, a target already IsActive while another layer is active gives
            // false and leaves _activeLayer unchanged.
            if (this._activeLayer == null || !newLayer.IsActive)
            {
                // Disable along with removing old layer and it's publisher
                if (this._activeLayer != null)
                {
                    // The old layer is fully unhooked before the new one is hooked, so gestures
                    // are never forwarded from two layers at once.
                    this._activeLayer.ReleaseMouseCapture();
                    this._activeLayer.RemovePublisher(this._aggregator, false);
                    this._activeLayer.NewGesture -= this.OnNewGestureOccurs;
                    this._activeLayer.Deactivate();
                }

                // Activate new layer and add it's publisher
                newLayer.AddPublisher(this._aggregator);
                newLayer.NewGesture += this.OnNewGestureOccurs;
                newLayer.Activate();
                if (focus)
                {
                    newLayer.Focus();
                }
                this._activeLayer = newLayer;

                return true;
            }

            return false;
        }

        public void SetFocus()
        {
            if (this.ActiveInputLayer != null)
            {
                this.ActiveInputLayer.Focus();
            }
        }

        public bool IsKeyboardModifierPressed(ModifierKeys modifiers)
        {
            // Every flag in modifiers must be down, and extra ones are allowed: for Control
            // against Control|Shift, (Control|Shift) & Control equals Control, so the result is
            // true. Passing None always gives true.
            return (Keyboard.Modifiers & modifiers) == modifiers;
        }

        public ModifierKeys KeyboardModifiers
        {
            get { return Keyboard.Modifiers; }
        }

        public bool CaptureInputMouseDirected(Tool tool)
        {
            // Locks on this instance so capture state changes made by these methods do not
            // interleave.
            lock (this)
            {
                // case 1 - not captured, current layer has capture
                if (this.InputCaptureTool == null && this.ActiveInputLayer != null && this.ActiveInputLayer.HasMouseCaptured)
                {
                    this.SetupMouseCapture(tool);
                    return true;
                }

                // case 2 - captured by the same tool that's requesting the capture
                if (this.IsMouseDirectedInputCapture && this.InputCaptureTool == tool)
                {
                    return true;
                }
            }

            // in all other cases - none of the requested tool haven't recived focus
            return false;
        }

        public bool CaptureInputKeyDirected(Tool tool, Key key)
        {
            lock (this)
            {
                // case 1 - not captured, set the capture
                if (this.InputCaptureTool == null)
                {
                    this.SetupKeyboardCapture(tool, key);
                    return true;
                }

                // case 2 - captured by the same tool and key
                if (this.IsKeyboardDirectedInputCapture && this.InputCaptureTool == tool && this._capturedKey == key)
                {
                    return true;
                }
            }

            // in all other cases - none of the requested tool haven't recived focus
            return false;
        }

        public void ReleaseInputCapture(Tool tool)
        {
            lock (this)
            {
                // Only the owning tool can release capture; calls from other tools are ignored.
                if (this.IsInputCaptured && this.InputCaptureTool == tool)
                {
                    if (this.IsMouseDirectedInputCapture)
                    {
                        this.ShutdownMouseCapture();
                    }
                    else
                    {
                        this.ShutdownKeyboardCapture();
                    }
                }
            }
        }

        public bool IsInputCaptured
        {
            get { return this.InputCaptureTool != null; }
        }

        public bool IsMouseDirectedInputCapture
        {
            get { return this.IsInputCaptured && this._isMouseCaptured; }
        }

        public bool IsKeyboardDirectedInputCapture
        {
            get { return this.IsInputCaptured && !this._isMouseCaptured; }
        }

        private Tool InputCaptureTool { get; set; }

        private IInputCaptureLayer ActiveInputLayer
        {
            get { return this._activeLayer; }
        }

        /// <summary>
        /// Subscribers get the gesture first, so they still see capture held for the gesture that
        /// ends it. The capture bookkeeping below runs only when NewGesture has subscribers.
        /// </summary>
        private void OnNewGestureOccurs(object sender, UserInputEventArgs e)
        {
            if (this.NewGesture != null)
            {
                this.NewGesture(sender, e);

                if (this.IsInputCaptured)
                {
                    // check if we need to release mouse focus - case 1
                    if (this._isMouseCaptured && (e.Gesture.Action == GestureAction.Release || e.Gesture.Action == GestureAction.LeftButtonUp))
                    {
                        lock (this)
                        {
                            if (this.IsMouseDirectedInputCapture)
                            {
                                this.ShutdownMouseCapture();
                            }
                        }
                    }

                    // check if we need to reset check key timer - case 2
                    if (e.Gesture.Action == GestureAction.KeyDown)
                    {
                        // The cast requires every KeyDown gesture to be a KeyboardGesture.
                        KeyboardGesture keyboardGesture = (KeyboardGesture)e.Gesture;
                        if (keyboardGesture.Key == this._capturedKey)
                        {
                            this._lastTickTime = Environment.TickCount;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribed only on _mouseCaptureLayer between SetupMouseCapture and
        /// ShutdownMouseCapture.
        /// </summary>
        private void OnLayerLostMouseCapture(object sender, EventArgs e)
        {
            lock (this)
            {
                if (this.IsInputCaptured && this._isMouseCaptured)
                {
                    this.ShutdownMouseCapture();
                }
            }
        }

        private void SetupMouseCapture(Tool tool)
        {
            this._mouseCaptureLayer = this.ActiveInputLayer;
            this._mouseCaptureLayer.LayerLostMouseCapture += this.OnLayerLostMouseCapture;

            this.InputCaptureTool = tool;
            this._isMouseCaptured = true;
            // Raised after the state is set, so handlers already see IsMouseDirectedInputCapture
            // as true.
            this.RaiseInputCaptured(tool);
        }

        private void ShutdownMouseCapture()
        {
            // State is cleared before the event is raised, so handlers see no capture and may
            // request a new one.
            Tool previousTool = this.InputCaptureTool;
            this.InputCaptureTool = null;
            this._isMouseCaptured = false;
            this._mouseCaptureLayer.LayerLostMouseCapture -= this.OnLayerLostMouseCapture;
            this._mouseCaptureLayer = null;
            this.RaiseLostInputCaptured(previousTool);
        }

        private void OnCheckKeyIsStillPressed(object sender, EventArgs e)
        {
            // Example: _lastTickTime 1000 and a tick at 1600 give 600 > 500, so capture ends; a
            // tick at 1400 gives 400 and capture continues.
            if (this.IsKeyboardDirectedInputCapture && Environment.TickCount - this._lastTickTime > InputManager.Tolerance)
            {
                this.ShutdownKeyboardCapture();
            }
        }

        private void SetupKeyboardCapture(Tool tool, Key key)
        {
            this.InputCaptureTool = tool;
            this._capturedKey = key;

            // The timestamp and timer are set after handlers run, so the 500 ms window starts once
            // InputCaptured has returned.
            this.RaiseInputCaptured(tool);
            
            this._lastTickTime = Environment.TickCount;
            this._timer.Start();
        }

        private void ShutdownKeyboardCapture()
        {
            // The timer stops first so no further tick can try to end the capture again.
            this._timer.Stop();
            Tool previousTool = this.InputCaptureTool;
            this.InputCaptureTool = null;
            
            this.RaiseLostInputCaptured(previousTool);
        }

        private void RaiseInputCaptured(Tool tool)
        {
            if (this.InputCaptured != null)
            {
                this.InputCaptured(this, new InputCaptureEventArgs(tool));
            }
        }

        private void RaiseLostInputCaptured(Tool tool)
        {
            if (this.LostInputCaptured != null)
            {
                this.LostInputCaptured(this, new InputCaptureEventArgs(tool));
            }
        }

        private IInputCaptureLayer GetInputLayer(ILayer layer)
        {
            // Searches by reference through the external layers and returns the input layer at the
            // same index.
            for (int i = 0; i < this._externalLayers.Count; i++)
            {
                if (this._externalLayers[i] == layer)
                {
                    return this._layers[i];
                }
            }

            throw new DesignerInternalException();
        }

        private void OnLayerInitialized(object sender, EventArgs eventArgs)
        {
            this.OnLayerInitialized();
        }

        private void OnLayerInitialized()
        {
            this._layers = new List<IInputCaptureLayer>(this._layerManager.InputLayers);
            // Maps each input layer to its external layer in the same order; the index parameter
            // of Select is unused.
            this._externalLayers = new List<ILayer>(this._layers.Select((IInputCaptureLayer l, int i) => this._layerManager.GetExternalLayer(l)));
            this._defaultLayer = this._layerManager.DefaultInputLayer;

            // make sure we extract external layer that points to default layer by reference
            for (int i = 0; i < this._layers.Count; i++)
            {
                if (this._layers[i] == this._defaultLayer)
                {
                    this._defaultExternalLayer = this._externalLayers[i];
                    break;
                }
            }

            // The default input layer must appear among InputLayers; otherwise initialization
            // fails here.
            if (this._defaultExternalLayer == null)
            {
                throw new DesignerInternalException();
            }
        }
    }
}
