/*
 * Lets a tool task bind mouse and keyboard gestures to handlers and switch those bindings on and
 * off while it runs. Shared static ToolCommand and InputBinding fields give derived tasks
 * ready-made gesture-to-command pairs to pick from. A task first calls Subscribe, which pairs an
 * InputBinding with a new ToolCommandBinding and records both in a private dictionary keyed by
 * command. Activate then copies that pair into the inherited InputBindings and ToolCommandBindings
 * collections. Deactivate removes the pair from those collections but keeps the dictionary entry,
 * so the command can be activated again without a new Subscribe. The SubscribeAndActivate
 * overloads do both steps in one call, and one of them builds a key-down binding on the fly and
 * returns its command for later use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using Infragistics.Designers.Input;
using Infragistics.Designers.Tools;

namespace Infragistics.Prototypes.Documents.Tasks
{
    /// <summary>
    /// Derived tasks build their input handling from the protected members below; the only
    /// constructor is protected, so an instance exists only through a subclass.
    /// </summary>
    public class BaseTask : Task
    {
        #region Consts
        /// <summary>
        /// Shared command instances, created once when the type is initialized and used as
        /// dictionary keys by Subscribe, Activate and Deactivate. Several names differ from their
        /// field names, for example ControlUpKeyDownCommand is named ControlUp and
        /// ShiftLeftKeyDownCommand is named ShiftLeft, so go by the field, not the name string,
        /// when wiring handlers.
        /// </summary>
        public static readonly ToolCommand HoldMoveCommand = new ToolCommand("HoldMove");
        public static readonly ToolCommand KeyDownCommand = new ToolCommand("KeyDown");
        public static readonly ToolCommand KeyUpCommand = new ToolCommand("KeyUp");
        public static readonly ToolCommand LeftButtonDownCommand = new ToolCommand("LeftButtonDown");
        public static readonly ToolCommand LeftButtonUpCommand = new ToolCommand("LeftButtonUp");
        public static readonly ToolCommand LeftClickCommand = new ToolCommand("LeftClick");
        public static readonly ToolCommand MoveCommand = new ToolCommand("Move");
        public static readonly ToolCommand PressHoldMoveCommand = new ToolCommand("PressHoldMove");
        public static readonly ToolCommand ReleaseCommand = new ToolCommand("Release");
        public static readonly ToolCommand DoubleClickCommand = new ToolCommand("DoubleClick");
        public static readonly ToolCommand EscapeKeyCommand = new ToolCommand("EscapeKey");
        public static readonly ToolCommand EnterKeyDownCommand = new ToolCommand("EnterKeyDown");
        public static readonly ToolCommand EnterKeyUpCommand = new ToolCommand("EnterKeyUp");
        public static readonly ToolCommand ControlKeyDownCommand = new ToolCommand("ControlKeyDown");
        public static readonly ToolCommand DeleteKeyDownCommand = new ToolCommand("DeleteKeyDown");
        public static readonly ToolCommand BackKeyDownCommand = new ToolCommand("BackKeyDown");
        public static readonly ToolCommand TabKeyDownCommand = new ToolCommand("TabKeyDown");
        public static readonly ToolCommand ShiftTabKeyDownCommand = new ToolCommand("ShiftTabKeyDown");
        public static readonly ToolCommand ControlKeyUpCommand = new ToolCommand("ControlKeyUp");
        public static readonly ToolCommand RightButtonDownCommand = new ToolCommand("RightButtonDown");
        public static readonly ToolCommand RightButtonUpCommand = new ToolCommand("RightButtonUp");
        public static readonly ToolCommand ShiftKeyUpCommand = new ToolCommand("ShiftKeyUp");
        public static readonly ToolCommand ShiftKeyDownCommand = new ToolCommand("ShiftKeyDown");
        public static readonly ToolCommand UpCommand = new ToolCommand("Up");
        public static readonly ToolCommand DownCommand = new ToolCommand("Down");
        public static readonly ToolCommand LeftCommand = new ToolCommand("Left");
        public static readonly ToolCommand RightCommand = new ToolCommand("Right");
        public static readonly ToolCommand SpaceKeyUpCommand = new ToolCommand("SpaceKeyUp");
        public static readonly ToolCommand SpaceKeyDownCommand = new ToolCommand("SpaceKeyDown");
        public static readonly ToolCommand ControlSpaceKeyDownCommand = new ToolCommand("ControlSpaceKeyDown");
        public static readonly ToolCommand ControlSpaceKeyUpCommand = new ToolCommand("ControlSpaceKeyUp");
        public static readonly ToolCommand ControlUpKeyDownCommand = new ToolCommand("ControlUp");
        public static readonly ToolCommand ControlDownKeyDownCommand = new ToolCommand("ControlDown");
        public static readonly ToolCommand ControlLeftKeyDownCommand = new ToolCommand("ControlLeft");
        public static readonly ToolCommand ControlRightKeyDownCommand = new ToolCommand("ControlRight");
        public static readonly ToolCommand ShiftUpKeyDownCommand = new ToolCommand("ShiftUp");
        public static readonly ToolCommand ShiftDownKeyDownCommand = new ToolCommand("ShiftDown");
        public static readonly ToolCommand ShiftLeftKeyDownCommand = new ToolCommand("ShiftLeft");
        public static readonly ToolCommand ShiftRightKeyDownCommand = new ToolCommand("ShiftRight");
        public static readonly ToolCommand AppleUpKeyDownCommand = new ToolCommand("AppleUp");
        public static readonly ToolCommand AppleDownKeyDownCommand = new ToolCommand("AppleDown");
        public static readonly ToolCommand AppleLeftKeyDownCommand = new ToolCommand("AppleLeft");
        public static readonly ToolCommand AppleRightKeyDownCommand = new ToolCommand("AppleRight");

        /// <summary>
        /// Zoom has no keyboard binding here; its only input is the mouse-wheel gesture in
        /// ZoomCommandInput below.
        /// </summary>
        public static readonly ToolCommand ZoomCommand = new ToolCommand("Zoom");
        /// <summary>
        /// Each InputBinding field below pairs one shared command with a mouse or keyboard gesture.
        /// They are templates only: a binding has no effect until a task passes it to Subscribe and
        /// then Activate, or to SubscribeAndActivate.
        /// </summary>
        protected static readonly InputBinding ZoomCommandInput = new InputBinding(ZoomCommand,
          new MouseGesture(GestureAction.WheelTurned));

        protected static readonly InputBinding HoldMoveInput = new InputBinding(HoldMoveCommand,
                                                                              new MouseGesture(
                                                                                  GestureAction
                                                                                      .HoldMove));

        protected static readonly InputBinding RightButtonDownInput = new InputBinding(RightButtonDownCommand,
        new MouseGesture(GestureAction.RightButtonDown));

        protected static readonly InputBinding RightButtonUpInput = new InputBinding(RightButtonUpCommand,
        new MouseGesture(GestureAction.RightButtonUp));


        protected static readonly InputBinding LeftButtonDownInput = new InputBinding(LeftButtonDownCommand,
                                                                              new MouseGesture(
                                                                                  GestureAction.LeftButtonDown));
        protected static readonly InputBinding LeftButtonUpInput = new InputBinding(LeftButtonUpCommand,
                                                                              new MouseGesture(
                                                                                  GestureAction.LeftButtonUp));
        protected static readonly InputBinding LeftClickInput = new InputBinding(LeftClickCommand,
                                                                              new MouseGesture(
                                                                                  GestureAction.LeftClick));
        protected static readonly InputBinding MoveInput = new InputBinding(MoveCommand,
                                                                              new MouseGesture(
                                                                                  GestureAction.Move));
        protected static readonly InputBinding PressHoldMoveInput = new InputBinding(PressHoldMoveCommand,
                                                                              new MouseGesture(
                                                                                  GestureAction.PressHoldMove));

        protected static readonly InputBinding ReleaseInput = new InputBinding(ReleaseCommand,
                                                                               new MouseGesture(GestureAction.Release));

        /// <summary>
        /// Bound to GestureAction.LeftDoubleClick only; there is no right-button double-click
        /// binding in this class.
        /// </summary>
        protected static readonly InputBinding DoubleClickInput = new InputBinding(DoubleClickCommand,
                                                                               new MouseGesture(GestureAction.LeftDoubleClick));

        protected static readonly InputBinding EscapeKeyInput = new InputBinding(EscapeKeyCommand,
                                                                              new KeyboardGesture(
                                                                                  GestureAction.KeyDown,
                                                                                  Key.Escape));
        /// <summary>
        /// The Shift key-down gesture names Shift both as the key and as a modifier, while
        /// ShiftKeyUpInput below names the key with no modifier. ControlKeyDownInput and
        /// ControlKeyUpInput follow the same pattern with Key.Ctrl.
        /// </summary>
        protected static readonly InputBinding ShiftKeyDownInput = new InputBinding(ShiftKeyDownCommand,
                                                                                      new KeyboardGesture(
                                                                                      GestureAction.KeyDown,
                                                                                      Key.Shift,
                                                                                      ModifierKeys.Shift));
        protected static readonly InputBinding ShiftKeyUpInput = new InputBinding(ShiftKeyUpCommand,
                                                                                      new KeyboardGesture(
                                                                                      GestureAction.KeyUp,
                                                                                      Key.Shift));
        protected static readonly InputBinding DeleteKeyInput = new InputBinding(DeleteKeyDownCommand,
                                                                              new KeyboardGesture(
                                                                                  GestureAction.KeyDown,
                                                                                  Key.Delete));
        /// <summary>
        /// Backspace has its own command, separate from DeleteKeyDownCommand, so a task that treats
        /// both keys alike must subscribe a handler to each.
        /// </summary>
        protected static readonly InputBinding BackKeyInput = new InputBinding(BackKeyDownCommand,
                                                                             new KeyboardGesture(GestureAction.KeyDown, Key.Back));


        /// <summary>
        /// Each arrow key gets separate key-down bindings for the Apple, Control and Shift
        /// modifiers, plus the plain UpInput to RightInput bindings further down. Every combination
        /// uses its own command, so a task can give each one a different handler or leave it
        /// unbound.
        /// </summary>
        protected static readonly InputBinding AppleUpKeyInput = new InputBinding(AppleUpKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Up, ModifierKeys.Apple));
        protected static readonly InputBinding AppleDownKeyInput = new InputBinding(AppleDownKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Down, ModifierKeys.Apple));
        protected static readonly InputBinding AppleLeftKeyInput = new InputBinding(AppleLeftKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Left, ModifierKeys.Apple));
        protected static readonly InputBinding AppleRightKeyInput = new InputBinding(AppleRightKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Right, ModifierKeys.Apple));

        protected static readonly InputBinding ControlUpKeyInput = new InputBinding(ControlUpKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Up, ModifierKeys.Control));
        protected static readonly InputBinding ControlDownKeyInput = new InputBinding(ControlDownKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Down, ModifierKeys.Control));
        protected static readonly InputBinding ControlLeftKeyInput = new InputBinding(ControlLeftKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Left, ModifierKeys.Control));
        protected static readonly InputBinding ControlRightKeyInput = new InputBinding(ControlRightKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Right, ModifierKeys.Control));

        protected static readonly InputBinding ShiftUpKeyInput = new InputBinding(ShiftUpKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Up, ModifierKeys.Shift));
        protected static readonly InputBinding ShiftDownKeyInput = new InputBinding(ShiftDownKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Down, ModifierKeys.Shift));
        protected static readonly InputBinding ShiftLeftKeyInput = new InputBinding(ShiftLeftKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Left, ModifierKeys.Shift));
        protected static readonly InputBinding ShiftRightKeyInput = new InputBinding(ShiftRightKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Right, ModifierKeys.Shift));

        /// <summary>
        /// Tab and Shift+Tab are separate commands; ShiftTabKeyInput adds ModifierKeys.Shift to the
        /// same Key.Tab gesture.
        /// </summary>
        protected static readonly InputBinding TabKeyInput = new InputBinding(TabKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Tab));

        protected static readonly InputBinding ShiftTabKeyInput = new InputBinding(ShiftTabKeyDownCommand,
                                                                          new KeyboardGesture(GestureAction.KeyDown,
                                                                              Key.Tab, ModifierKeys.Shift));

        /// <summary>
        /// Like ShiftKeyDownInput, the key-down gesture lists Control as a modifier of the Ctrl key
        /// itself, and the matching key-up binding lists no modifier.
        /// </summary>
        protected static readonly InputBinding ControlKeyDownInput = new InputBinding(ControlKeyDownCommand,
                                                                              new KeyboardGesture(
                                                                              GestureAction.KeyDown,
                                                                              Key.Ctrl,
                                                                              ModifierKeys.Control));
        protected static readonly InputBinding ControlKeyUpInput = new InputBinding(ControlKeyUpCommand,
                                                                              new KeyboardGesture(
                                                                              GestureAction.KeyUp,
                                                                              Key.Ctrl));

        /// <summary>
        /// Enter has separate down and up bindings, so a task can act on the press, the release or
        /// both.
        /// </summary>
        protected static readonly InputBinding EnterKeyDownInput = new InputBinding(EnterKeyDownCommand,
                                                                              new KeyboardGesture(
                                                                              GestureAction.KeyDown,
                                                                              Key.Enter));
        protected static readonly InputBinding EnterKeyUpInput = new InputBinding(EnterKeyUpCommand,
                                                                              new KeyboardGesture(
                                                                              GestureAction.KeyUp,
                                                                              Key.Enter));
        protected static readonly InputBinding UpInput = new InputBinding(UpCommand,
            new KeyboardGesture(GestureAction.KeyDown, Key.Up));

        protected static readonly InputBinding DownInput = new InputBinding(DownCommand,
            new KeyboardGesture(GestureAction.KeyDown, Key.Down));

        protected static readonly InputBinding LeftInput = new InputBinding(LeftCommand,
            new KeyboardGesture(GestureAction.KeyDown, Key.Left));

        protected static readonly InputBinding RightInput = new InputBinding(RightCommand,
            new KeyboardGesture(GestureAction.KeyDown, Key.Right));

        /// <summary>
        /// Space is bound both with and without Control; unlike the Shift and Ctrl key-up bindings,
        /// ControlSpaceKeyUpInput keeps its Control modifier on the key-up gesture.
        /// </summary>
        protected static readonly InputBinding SpaceKeyUpInput = new InputBinding(SpaceKeyUpCommand,
                                                                              new KeyboardGesture(
                                                                              GestureAction.KeyUp,
                                                                              Key.Space));
        protected static readonly InputBinding SpaceKeyDownInput = new InputBinding(SpaceKeyDownCommand,
                                                                                      new KeyboardGesture(
                                                                                      GestureAction.KeyDown,
                                                                                      Key.Space));

        protected static readonly InputBinding ControlSpaceKeyDownInput = new InputBinding(ControlSpaceKeyDownCommand,
                                                                                      new KeyboardGesture(
                                                                                      GestureAction.KeyDown,
                                                                                      Key.Space,
                                                                                      ModifierKeys.Control));

        protected static readonly InputBinding ControlSpaceKeyUpInput = new InputBinding(ControlSpaceKeyUpCommand,
                                                                                      new KeyboardGesture(
                                                                                      GestureAction.KeyUp,
                                                                                      Key.Space,
                                                                                      ModifierKeys.Control));

        #endregion Consts

        #region Structures
        /// <summary>
        /// Pairs the input binding with the command binding made for it, so Activate and Deactivate
        /// add and remove the two together.
        /// </summary>
        private struct InputCommandEntry
        {
            private readonly InputBinding _inputBinding;
            private readonly ToolCommandBinding _commandBinding;

            /// <summary>
            /// Stores both bindings exactly as given; there is no null check.
            /// </summary>
            public InputCommandEntry(InputBinding inputBinding, ToolCommandBinding commandBinding)
            {
                this._inputBinding = inputBinding;
                this._commandBinding = commandBinding;
            }

            public InputBinding InputBinding
            {
                get { return _inputBinding; }
            }

            public ToolCommandBinding CommandBinding
            {
                get { return _commandBinding; }
            }

            /// <summary>
            /// Two entries are equal only when both the input bindings and the command bindings
            /// compare equal with their own == operators.
            /// </summary>
            public static bool operator ==(InputCommandEntry op1, InputCommandEntry op2)
            {
                return op1._inputBinding == op2._inputBinding && op1._commandBinding == op2._commandBinding;
            }

            /// <summary>
            /// Defined as the negation of == so the two operators can never disagree.
            /// </summary>
            public static bool operator !=(InputCommandEntry op1, InputCommandEntry op2)
            {
                return !(op1 == op2);
            }

            /// <summary>
            /// Uses the same field comparison as the == operator, so Equals and == agree for any
            /// two entries.
            /// </summary>
            public override bool Equals(object obj)
            {
                // Rejects null and any boxed value of another type before the unboxing cast below,
                // so that cast cannot throw.
                if (obj == null || (!(obj is InputCommandEntry)))
                {
                    return false;
                }

                InputCommandEntry SpecObj = (InputCommandEntry)obj;

                return SpecObj._inputBinding == this._inputBinding
                    && SpecObj._commandBinding == this._commandBinding;
            }

            /// <summary>
            /// Equal entries have equal field hashes, so they always produce the same hash code, as
            /// Equals requires.
            /// </summary>
            public override int GetHashCode()
            {
                // Shifts the input binding's hash right by 16 bits and ORs in the command
                // binding's hash. For example an input hash of 0x00120000 becomes 0x0012, and with
                // a command hash of 0x00000100 the result is 0x00000112.
                return ((_inputBinding.GetHashCode() >> 0x10) | (_commandBinding.GetHashCode()));
            }
        }
        #endregion Structures

        #region Members
        /// <summary>
        /// Every subscribed pair, active or not, keyed by its command. Entries stay here after
        /// Deactivate. Subscribing the same command twice makes Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        readonly Dictionary<ToolCommand, InputCommandEntry> _subscribedBindings;
        #endregion Members

        #region Constructors
        protected BaseTask()
        {
            // Starts empty; nothing is active until a subclass calls Subscribe and Activate.
            _subscribedBindings = new Dictionary<ToolCommand, InputCommandEntry>();
        }

        #endregion //Constructors
        
        #region SubscribeAndActivate
        /// <summary>
        /// Shortcut for a key with no modifiers; everything else is done by the overload below.
        /// </summary>
        protected ToolCommand SubscribeAndActivate(Key key, EventHandler<ExecutedToolEventArgs> handler)
        {
            return SubscribeAndActivate(key, ModifierKeys.None, handler);
        }

        /// <summary>
        /// Builds a fresh key-down gesture, command and binding on every call, subscribes the
        /// handler with handledCommandsToo left false, and activates it at once. Because the
        /// command is created here, the caller must keep the returned command to deactivate it
        /// later.
        /// </summary>
        protected ToolCommand SubscribeAndActivate(Key key, ModifierKeys modifiers, EventHandler<ExecutedToolEventArgs> handler)
        {
            KeyboardGesture gesture = new KeyboardGesture(GestureAction.KeyDown, key, modifiers);

            // The command name comes from the gesture's action, not from the key or the modifiers.
            ToolCommand command = new ToolCommand(gesture.Action.ToString());
            InputBinding input = new InputBinding(command, gesture);

            // Subscribe must run first: Activate reads the dictionary entry that Subscribe records
            // and throws if it is missing.
            Subscribe(input, handler);
            Activate(command);

            return command;
        }

        /// <summary>
        /// Subscribes and activates a prebuilt binding, such as one of the static fields above.
        /// blocksOtherTasks is passed as Subscribe's handledCommandsToo argument and ends up in the
        /// ToolCommandBinding constructor. Nothing is returned, so the caller reaches the command
        /// through input.Command.
        /// </summary>
        protected void SubscribeAndActivate(InputBinding input, EventHandler<ExecutedToolEventArgs> handler, bool blocksOtherTasks = false)
        {
            this.Subscribe(input, handler, blocksOtherTasks);
            // input.Command must be a ToolCommand, otherwise the cast throws InvalidCastException.
            this.Activate((ToolCommand)input.Command);
        }
        #endregion //SubscribeAndActivate

        #region Subscribe
        /// <summary>
        /// Records a handler for the binding's command without activating it; the returned command
        /// is the key that Activate and Deactivate need. handledCommandsToo goes unchanged into the
        /// new ToolCommandBinding.
        /// </summary>
        protected ToolCommand Subscribe(InputBinding inputBinding, EventHandler<ExecutedToolEventArgs> handler, bool handledCommandsToo = false)
        {
            // A Command that is not a ToolCommand throws InvalidCastException here. A null Command
            // casts to null, and Dictionary.Add below then throws ArgumentNullException.
            ToolCommand command = (ToolCommand)inputBinding.Command;

            ToolCommandBinding commandBinding = new ToolCommandBinding(command, handler, handledCommandsToo);

            // Add, not the indexer, so a second Subscribe for the same command throws instead of
            // silently replacing the first handler.
            this._subscribedBindings.Add(command, new InputCommandEntry(inputBinding, commandBinding));

            return command;
        }
        #endregion

        #region Activate
        /// <summary>
        /// Convenience overload for callers holding the binding instead of the command.
        /// </summary>
        protected void Activate(InputBinding inputBinding)
        {
            Activate((ToolCommand)inputBinding.Command);
        }

        /// <summary>
        /// Looks up the pair recorded by Subscribe and adds both bindings to the task's inherited
        /// collections. A command that was never subscribed makes the dictionary indexer throw
        /// KeyNotFoundException. Nothing checks whether the pair is already active, so a second
        /// Activate adds a second copy of each binding.
        /// </summary>
        protected void Activate(ToolCommand command)
        {
            InputCommandEntry entry = this._subscribedBindings[command];
            // Both bindings are added so that the gesture and the handler become active together.
            InputBindings.Add(entry.InputBinding);
            ToolCommandBindings.Add(entry.CommandBinding);
        }
        #endregion

        #region Deactivate
        /// <summary>
        /// Convenience overload; only the binding's Command is used to find what to remove.
        /// </summary>
        protected void Deactivate(InputBinding inputBinding)
        {
            Deactivate((ToolCommand)inputBinding.Command);
        }

        /// <summary>
        /// Scans InputBindings and ToolCommandBindings separately and removes the first item in
        /// each whose Command equals the given command. The dictionary entry is kept, so Activate
        /// can be called again later without a new Subscribe. A command with no active bindings
        /// leaves both lists unchanged.
        /// </summary>
        protected void Deactivate(ToolCommand command)
        {
            for (int i = 0; i < InputBindings.Count; i++)
            {
                if (InputBindings[i].Command == command)
                {
                    InputBindings.RemoveAt(i);
                    // Stops after one removal, which also avoids skipping the item that shifts
                    // into index i after RemoveAt. If Activate ran twice for this command, one
                    // copy of each binding stays active.
                    break;
                }
            }

            for (int i = 0; i < ToolCommandBindings.Count; i++)
            {
                if (ToolCommandBindings[i].Command == command)
                {
                    ToolCommandBindings.RemoveAt(i);
                    // Same single removal for the command binding, so both lists lose exactly one
                    // matching item each.
                    break;
                }
            }
        }
        #endregion

    }
}
