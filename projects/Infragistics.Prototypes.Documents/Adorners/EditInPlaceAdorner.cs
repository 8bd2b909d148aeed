/*
 * Edits a cell's value in place over an adorned element. A ManagedTextBox is kept at zero size and
 * focused while capturing keystrokes, then grows into a visible editor once editing starts. The
 * adorner has three state objects: Capture, Edit and Disposed. Input events from the text box are
 * forwarded to whichever state is current. Every state change goes through AddNextState, which
 * queues a change requested during another transition and runs it afterwards instead of nesting
 * it. States read _cell, so Configure has to run before the adorner loads and enters Capture.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Infragistics.Designers;
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Transactions;
using Infragistics.Prototypes.Controls.Design;
using Infragistics.Prototypes.Controls.Design.Editors;
using Infragistics.Prototypes.Documents.Controls;
using Infragistics.UX.Logging;
using Key = System.Windows.Input.Key;

namespace Infragistics.Prototypes.Documents.Adorners
{
    public partial class EditInPlaceAdorner : BaseUserControlAdorner
    {
        /// <summary>
        /// Set as the RenderTransform so the adorner follows the viewport zoom, which UpdateScale
        /// turns from a percentage into a factor.
        /// </summary>
        private readonly ScaleTransform _scale;
        private readonly Edit _edit;
        /// <summary>
        /// The state objects are created once and reused for every transition.
        /// </summary>
        private readonly Capture _capture;
        /// <summary>
        /// Disposed is also the initial current state, so the first Capture activation has an empty
        /// state to deactivate.
        /// </summary>
        private readonly Disposed _disposed;
        /// <summary>
        /// Pending transitions. The entry being run stays at the head until it finishes, so calls
        /// made during it queue up behind it.
        /// </summary>
        private readonly Queue<StateChange> _nextStates;

        /// <summary>
        /// Assigned only by State.Activate, from the value that OnActivated returns.
        /// </summary>
        private State _currentState;
        /// <summary>
        /// Set from the cell in Edit.OnActivated and cleared in Edit.Deactivate, so it is only
        /// usable while Edit is current.
        /// </summary>
        private IInlineEditor _editor;

        private ICell _cell;
        /// <summary>
        /// True while AddNextState is draining the queue. A nested call then only enqueues its
        /// change.
        /// </summary>
        private bool _transitioning;

        public EditInPlaceAdorner(DesignerServices services)
            : base(services, false)
        {
            InitializeComponent();
            SetZIndex(AdornerIndex.Third);
            _scale = new ScaleTransform();
            UpdateScale(Services.ViewportServices.Zoom);
            Services.ViewportServices.ViewportChanged += ViewportServicesViewportChanged;
            RenderTransform = _scale;

            _edit = new Edit(this);
            _capture = new Capture(this);
            // Starting in Disposed means no input handler reacts before the adorner loads.
            _currentState = _disposed = new Disposed(this);

            ManagedInput = new ManagedTextBox();
            // A zero-sized input can still hold focus and receive typing while nothing is shown.
            TurnIntoCapture();

            #region General hookups
            ManagedInput.TextChanged += InputTextChanged;
            ManagedInput.KeyDown += InputKeyDown;
            ManagedInput.LostFocus += InputLostFocus;
            ManagedInput.Unloaded += InputUnloaded;
            LayoutRoot.Children.Add(ManagedInput.VisualElement);
            ManagedInput.IgnoredKeys = new[] { Key.Tab };
            #endregion

            _nextStates = new Queue<StateChange>();
        }

        public ManagedTextBox ManagedInput { get; set; }

        /// <summary>
        /// The cell stored here drives the password mode, the editor type check and the editor that
        /// Edit obtains.
        /// </summary>
        public void Configure(DataObject adornedModel, FrameworkElement adornedVisual, ICell cell)
        {
            ManagedInput.ClipboardServices = Services.ClipboardServices;
            base.Configure(adornedModel, adornedVisual);
            _cell = cell;
        }

        /// <summary>
        /// Only detaches the clipboard services; the current state is left as it is.
        /// </summary>
        public void Deactivate()
        {
            ManagedInput.ClipboardServices = null;
        }

        /// <summary>
        /// Maps the adorned visual's own bounds into adorner-layer coordinates. The adorner is
        /// moved, resized and NotifyBoundsChanged is raised only when the result differs from the
        /// current bounds.
        /// </summary>
        public override void UpdateRelativeProperties(DataObject model, FrameworkElement visual)
        {
            var oldRect = GetAdornerBounds();
            var target = Services.LayerServices.ElementToAdornerTransformation(AdornedVisual)
                                 .TransformBounds(new Rect(0, 0, AdornedVisual.ActualWidth, AdornedVisual.ActualHeight));

            if (oldRect != target)
            {
                Canvas.SetLeft(this, target.X);
                Canvas.SetTop(this, target.Y);
                Width = target.Width;
                Height = target.Height;

                NotifyBoundsChanged(oldRect, target);
            }
        }

        /// <summary>
        /// The transition is posted to the dispatcher, so it runs after the current input handling
        /// returns. The after step runs once Edit has obtained _editor. It copies the editor's
        /// current value into the box and selects it all, so typing replaces the value.
        /// </summary>
        public void StartEditCurrentValue()
        {
            if (_cell.EditorType == EditorType.None) { return; }

            Dispatcher.BeginInvoke(() =>
            {
                AddNextState(_edit, null, () =>
                {
                    ManagedInput.Text = _editor.Value;
                    ManagedInput.SelectAll();
                });
            });
        }

        protected override void OnAdornerLoaded()
        {
            // Removing first keeps the handler attached once, because the constructor already
            // subscribed and loading can happen more than once.
            Services.ViewportServices.ViewportChanged -= ViewportServicesViewportChanged;
            Services.ViewportServices.ViewportChanged += ViewportServicesViewportChanged;
            // Zoom may have changed while the handler was detached.
            UpdateScale(Services.ViewportServices.Zoom);
            AddNextState(_capture, null, null);
        }

        protected override void OnAdornerDisposed()
        {
            base.OnAdornerDisposed();
            Services.ViewportServices.ViewportChanged -= ViewportServicesViewportChanged;
            // Moving to Disposed runs the current state's Deactivate. If Edit was current, that
            // ends the edit.
            AddNextState(_disposed, null, null);
        }

        /// <summary>
        /// Shrinks the input to zero size and makes it a single line. It also resets the blocking
        /// and ignore flags that TurnIntoEdit reverses.
        /// </summary>
        private void TurnIntoCapture()
        {
            ManagedInput.BlockArrows = false;
            ManagedInput.HandleUndoRedo = false;
            ManagedInput.BlockDelete = false;
            ManagedInput.TextWrapping = TextWrapping.NoWrap;
            ManagedInput.AcceptsReturn = false;

            ManagedInput.Height = 0d;
            ManagedInput.Width = 0d;

            ManagedInput.BlockBackspace = false;
            ManagedInput.IgnoreUndoRedo = true;
            ManagedInput.IgnoreSpace = true;
        }

        /// <summary>
        /// NaN width and height make the input size itself to its content. AcceptsReturn set here
        /// is replaced by the editor's own setting in Edit.OnActivated.
        /// </summary>
        private void TurnIntoEdit()
        {
            ManagedInput.IgnoreUndoRedo = false;
            ManagedInput.IgnoreSpace = false;
            ManagedInput.Height = double.NaN;
            ManagedInput.Width = double.NaN;
            ManagedInput.TextWrapping = TextWrapping.Wrap;
            ManagedInput.AcceptsReturn = true;
            ManagedInput.HorizontalContentAlignment = HorizontalAlignment.Stretch;
            ManagedInput.TextBox.Style = (Style)Resources["EditTextBoxStyle"];
            ManagedInput.PasswordBox.Style = (Style)Resources["PasswordBoxStyle"];
            ManagedInput.BlockArrows = true;
            ManagedInput.BlockBackspace = true;
            ManagedInput.HandleUndoRedo = true;
            ManagedInput.BlockDelete = true;
        }

        /// <summary>
        /// Each input handler forwards to the current state. States that do not override a handler
        /// ignore that event.
        /// </summary>
        private void InputLostFocus(object sender, RoutedEventArgs e)
        {
            _currentState.InputLostFocus();
        }

        private void InputKeyDown(object sender, KeyEventArgs e)
        {
            _currentState.InputKeyDown(e);
        }

        private void InputTextChanged(object sender, RoutedEventArgs e)
        {
            _currentState.InputTextChanged();
        }

        private void InputUnloaded(object sender, RoutedEventArgs e)
        {
            _currentState.InputUnloaded();
        }

        /// <summary>
        /// Example: if a handler raised by Edit.OnActivated asks for Disposed, that change is
        /// enqueued and runs after Edit's activation completes. Before and After run even when
        /// Activate skips a transition to the same state. If a step throws, the flag is reset but
        /// the entry stays at the head, so the next call runs it again before its own.
        /// </summary>
        private void AddNextState(State nextState, Action before, Action after)
        {
            _nextStates.Enqueue(new StateChange(nextState, before, after));
            if(_transitioning)
                return;

            try
            {
                _transitioning = true;
                do
                {
                    var next = _nextStates.Peek();

                    if(next.Before != null)
                        next.Before();

                    next.State.Activate(_currentState);

                    if(next.After != null)
                        next.After();

                    // Dequeue only after the change completes, so the loop condition also sees
                    // entries added during it.
                    _nextStates.Dequeue();
                } while (_nextStates.Count > 0);
            }
            finally
            {
                _transitioning = false;
            }
        }

        /// <summary>
        /// Runs synchronously, unlike StartEditCurrentValue. The after step seeds the editor with
        /// the text typed while capturing.
        /// </summary>
        private void StartEditWithNewValue(string initialText)
        {
            if (_cell.EditorType == EditorType.None) { return; }

            AddNextState(_edit, null, () => _editor.Value = initialText);
        }

        private void ViewportServicesViewportChanged(object sender, ViewportChangedEventArgs e)
        {
            UpdateScale(e.NewZoom);
        }

        private void UpdateScale(double zoom)
        {
            // A zoom of 150 gives a scale factor of 1.5 on both axes.
            _scale.ScaleX = _scale.ScaleY = zoom / 100;
        }

        private void NotifyEditionStarted()
        {
            if (EditionStarted != null) { EditionStarted(this, EventArgs.Empty); }
        }

        public event EventHandler EditionStarted;

        #region State Machine

        private static readonly ILog _Log = LogFactory.GetLogger(typeof(EditInPlaceAdorner));

        /// <summary>
        /// A requested transition with optional callbacks that run just before and just after the
        /// target state activates.
        /// </summary>
        private struct StateChange
        {
            public readonly State State;
            public readonly Action Before;
            public readonly Action After;

            public StateChange(State state, Action before, Action after)
            {
                State = state;
                Before = before;
                After = after;
            }
        }

        private abstract class State
        {
            private readonly EditInPlaceAdorner _parent;

            protected State(EditInPlaceAdorner parent)
            {
                _parent = parent;
            }

            protected EditInPlaceAdorner Parent
            {
                get { return _parent; }
            }

            /// <summary>
            /// Activating the current state again does nothing. Otherwise the previous state is
            /// deactivated first. The parent's current state changes only after OnActivated
            /// returns, so events raised during activation still reach the previous state.
            /// </summary>
            public void Activate(State previous)
            {
                if (previous == this)
                {
                    return;
                }
                previous.Deactivate();
                Parent._currentState = OnActivated();
            }

            public abstract void Deactivate();

            protected abstract State OnActivated();

            #region New events

            public virtual void InputLostFocus()
            {
            }

            public virtual void InputKeyDown(KeyEventArgs e)
            {
            }

            public virtual void InputTextChanged()
            {
            }

            public virtual void InputUnloaded()
            {
            }

            #endregion
        }

        /// <summary>
        /// Active while the visible editor is open. It commits on leaving and moves to Disposed
        /// when focus is lost, the input unloads or a transaction starts or must close.
        /// </summary>
        private class Edit : State
        {
            /// <summary>
            /// Cleared on deactivation so that a BeginEdit retry already posted to the dispatcher
            /// stops.
            /// </summary>
            private bool _active;
            /// <summary>
            /// Becomes true on the first text change that differs from the editor's value, and
            /// stays true until deactivation.
            /// </summary>
            private bool _valueHasChanged;
            /// <summary>
            /// Both handling flags are set only after the editor accepted TryBeginEdit, so
            /// setup-time text changes and unloads are ignored.
            /// </summary>
            private bool _handleTextChanged;
            private bool _handleUnload;

            public Edit(EditInPlaceAdorner parent)
                : base(parent)
            {
            }

            public override void Deactivate()
            {
                // Flags are cleared before the commit so the text changes and unloads it causes
                // are ignored.
                _handleTextChanged = false;
                _handleUnload = false;
                _active = false;
                // The transaction handlers are detached before the commit, so a transaction
                // started by the commit cannot queue a Disposed change.
                Parent.Services.UndoRedoServices.BeforeStart -= BeforeStartTransaction;
                Parent.Services.ShouldCloseOpenedTransaction -= ShouldCloseOpenedTransaction;
                _Log.Debug("Text edit on: {0}", Parent.AdornedModel);
                // Every exit from Edit, Escape included, ends the edit with EndEdit(true).
                Parent.Services.ExecuteInsideTransaction("InlineTextEdit", () => Parent._editor.EndEdit(true));
                Parent._editor = null;

                _valueHasChanged = false;
                Parent.TurnIntoCapture();
            }

            public override void InputLostFocus()
            {
                Parent.AddNextState(Parent._disposed, null, null);
            }

            public override void InputUnloaded()
            {
                if (_handleUnload)
                {
                    Parent.AddNextState(Parent._disposed, null, null);
                }
            }

            /// <summary>
            /// Escape is always marked handled. Enter is marked handled only when the caret is
            /// before the end and the value changed. For example, with text "abc", caret at 1 and a
            /// change made, Enter is handled; with the caret at 3 it passes on.
            /// </summary>
            public override void InputKeyDown(KeyEventArgs e)
            {
                if (e.Key == Key.Escape || e.Key == Key.Enter)
                {
                    bool shiftDown = (Keyboard.Modifiers & ModifierKeys.Shift) != 0;
                    // Enter that the editor takes as a new line, for example Enter in a
                    // multi-line editor without Shift, stays in the text.
                    if (e.Key == Key.Enter && (Parent._editor.AcceptsReturn && !shiftDown ||
                        Parent._editor.AcceptsReturnOnShift && shiftDown))
                    {
                        return;
                    }

                    e.Handled = (Parent.ManagedInput.SelectionStart < Parent.ManagedInput.Text.Length && _valueHasChanged)
                                || e.Key == Key.Escape;

                    Parent.AddNextState(Parent._capture, null, null);
                }
            }

            public override void InputTextChanged()
            {
                // Ignored until BeginEdit succeeds and after deactivation.
                if (!_handleTextChanged) { return; }

                if (!_valueHasChanged && Parent._editor.Value != Parent.ManagedInput.Text)
                {
                    _valueHasChanged = true;
                }

                // The editor gets every change, not only the first one that differs.
                Parent._editor.Value = Parent.ManagedInput.Text;
            }

            /// <summary>
            /// The box is switched to edit mode before the editor exists, and its AcceptsReturn
            /// then follows the editor. Any new undo/redo transaction, or a request to close the
            /// open transaction, ends editing.
            /// </summary>
            protected override State OnActivated()
            {
                Parent.TurnIntoEdit();

                _active = true;
                Parent.NotifyEditionStarted();
                Parent._editor = Parent._cell.GetEditor(Parent.Services.ExecuteInsideTransaction);
                Parent.ManagedInput.AcceptsReturn = Parent._editor.AcceptsReturn;

                Parent.Services.UndoRedoServices.BeforeStart += BeforeStartTransaction;
                Parent.Services.ShouldCloseOpenedTransaction += ShouldCloseOpenedTransaction;

                // Two retries allow three attempts in all: one now and two posted to the
                // dispatcher.
                BeginEdit(2);

                return this;
            }

            /// <summary>
            /// Picks a password or text element according to the editor. If the editor refuses, a
            /// retry is posted with one less attempt. Example: 2 fails, then 1 fails, then 0 fails,
            /// and the adorner falls back to Capture.
            /// </summary>
            private void BeginEdit(int retries)
            {
                if (!_active) { return; }

                Func<bool> beginEdit = () =>
                {
                    ITextElement textElement;
                    if (!Parent._editor.IsPassword)
                    {
                        textElement = new TextBoxElement(Parent.ManagedInput.TextBox,
                                                         Parent.ManagedInput.VisualElement);
                    }
                    else
                    {
                        textElement = new PasswordBoxElement(Parent.ManagedInput.PasswordBox,
                                                             Parent.ManagedInput.VisualElement);
                    }
                    if (!Parent._editor.TryBeginEdit(textElement)) { return false; }

                    _handleTextChanged = true;
                    _handleUnload = true;
                    return true;
                };

                if (!beginEdit())
                {
                    if (retries > 0)
                    {
                        Parent.Dispatcher.BeginInvoke(() => BeginEdit(retries - 1));
                    }
                    else
                    {
                        Parent.AddNextState(Parent._capture, null, null);
                    }
                }
            }

            private void ShouldCloseOpenedTransaction(object sender, ShouldCloseOpenedTransactionEventArgs e)
            {
                Parent.AddNextState(Parent._disposed, null, null);
            }

            private void BeforeStartTransaction(object sender, EventArgs e)
            {
                Parent.AddNextState(Parent._disposed, null, null);
            }
        }

        /// <summary>
        /// Waits with an empty, focused input. The first typed text starts an edit seeded with that
        /// text. F2, or Enter where the cell allows it, edits the existing value instead.
        /// </summary>
        private class Capture : State
        {
            /// <summary>
            /// Set only from the dispatched callback, so clearing Text during activation does not
            /// start an edit.
            /// </summary>
            private bool _handleTextChange;

            public Capture(EditInPlaceAdorner parent)
                : base(parent)
            {
            }

            public override void Deactivate()
            {
                _handleTextChange = false;
            }

            /// <summary>
            /// Focus is taken back only when it moved to an element whose type is named
            /// InputCaptureLayer. Focus moving anywhere else is left alone.
            /// </summary>
            public override void InputLostFocus()
            {
                var focused = System.Windows.Input.FocusManager.GetFocusedElement();
                if (focused != null && focused.GetType().Name == "InputCaptureLayer")
                {
                    Parent.ManagedInput.Focus();
                }
            }

            public override void InputTextChanged()
            {
                if (!_handleTextChange) { return; }

                // Typing that arrives during an interactive operation does not start an edit.
                if (!Parent.Services.InteractiveOperationsServices.OperationInProgress)
                {
                    Parent.StartEditWithNewValue(Parent.ManagedInput.Text);
                }
            }

            public override void InputKeyDown(KeyEventArgs e)
            {
                if (Parent._cell.EditorType == EditorType.None || Parent.Services.InteractiveOperationsServices.OperationInProgress) { return; }

                // The edit is started through StartEditCurrentValue, which posts it to the
                // dispatcher, so this key press is finished first.
                if (e.Key == Key.F2 || (e.Key == Key.Enter && Parent._cell.ShouldEditContentOnEnter))
                {
                    e.Handled = true;
                    Parent.StartEditCurrentValue();
                }
            }

            protected override State OnActivated()
            {
                Parent.ManagedInput.Text = string.Empty;
                Parent.ManagedInput.IsPassword = Parent._cell.EditorType == EditorType.Password;
                // Focus is deferred to the dispatcher and tried once more if the first attempt
                // returns false.
                Parent.Dispatcher.BeginInvoke(() =>
                {
                    _handleTextChange = true;
                    if (!Parent.ManagedInput.Focus())
                    {
                        Parent.Dispatcher.BeginInvoke(() => Parent.ManagedInput.Focus());
                    }
                });
                return this;
            }
        }

        /// <summary>
        /// Inert state with no input handling. It is the initial state and the one used after
        /// disposal.
        /// </summary>
        private class Disposed : State
        {
            public Disposed(EditInPlaceAdorner parent)
                : base(parent)
            {
            }

            public override void Deactivate()
            {
            }

            protected override State OnActivated()
            {
                return this;
            }
        }

        #endregion
    }
}
