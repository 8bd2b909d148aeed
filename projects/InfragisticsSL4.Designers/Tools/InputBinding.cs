using System;
using System.Collections.Generic;
using System.Windows.Input;
using Infragistics.Designers.Input;
using InputGesture = Infragistics.Designers.Input.InputGesture;

namespace Infragistics.Designers.Tools
{
    /// <summary>
    /// Represents a command and an input gesture that can be used to invoke the command.
    /// </summary>
    public class InputBinding
    {
        /// <summary>
        /// Null only when built through the protected constructor, because the public constructor
        /// and both setters reject null.
        /// </summary>
        private ICommand _command;
        private InputGesture _gesture;

        /// <summary>
        /// Intializes a new instance of the InputBinding class with a specific command and input gesture.
        /// </summary>
        /// <param name="command">The command invoked by the input binding.</param>
        /// <param name="gesture">The input gesture that can invoke the command.</param>
        public InputBinding(ICommand command, InputGesture gesture)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (gesture == null)
            {
                throw new ArgumentNullException("gesture");
            }

            _command = command;
            _gesture = gesture;
        }

        /// <summary>
        /// Initializes a new instance of the InputBinding class.
        /// </summary>
        protected InputBinding()
        {
        }

        /// <summary>
        /// Gets or sets the command to associate with the InputBinding.
        /// </summary>
        /// <exception cref="ArgumentNullException">The value is null.</exception>
        public ICommand Command
        {
            get { return _command; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _command = value;
            }
        }

        /// <summary>
        /// Gets or sets the input gesture that can invoke the command.
        /// </summary>
        /// <exception cref="ArgumentNullException">The value is null.</exception>
        public virtual InputGesture Gesture
        {
            get { return _gesture; }
            set
            {
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }

                _gesture = value;
            }
        }

        #region Static Members

        /// <summary>
        /// Finds the first instance of a input binding of a task that matches the specified gesture.
        /// </summary>
        /// <param name="task">The task with a collection of input bindings to search through.</param>
        /// <param name="gesture">The input gesture used to match a input binding with.</param>
        /// <returns>A InputBinding instance; otherwise null if a matching input binding is not found.</returns>
        public static InputBinding FindInputBinding(Task task, InputGesture gesture)
        {
            // A null task yields null rather than throwing. The first matching binding in list
            // order wins.
            if (task != null)
            {
                IList<InputBinding> inputBindings = task.InputBindings;
                for (int i = 0; i < inputBindings.Count; i++)
                {
                    InputBinding inputBinding = inputBindings[i];
                    if (InputBinding.DoGestureMatch(inputBinding.Gesture, gesture))
                    {
                        return inputBinding;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Finds the first instance of a input binding of a tool task that matches the specified gesture.
        /// </summary>
        /// <param name="activeTool">The tool to search through all its tasks for a matching input binding.</param>
        /// <param name="gesture">The input gesture used to match a input binding with.</param>
        /// <returns>A InputBinding instance; otherwise null if a matching input binding is not found.</returns>
        public static InputBinding FindInputBinding(Tool activeTool, InputGesture gesture)
        {
            if (activeTool == null)
                return null;

            // The first task with any binding for the same action decides the result. If none of
            // its bindings match the key and modifiers, null is returned and later tasks are not
            // searched.
            foreach (Task task in activeTool.Tasks)
            {
                if (ExistBinding(task, gesture))
                    return InputBinding.FindInputBinding(task, gesture);
            }

            return null;
        }

        private static bool ExistBinding(Task task, InputGesture gesture)
        {
            foreach (var inputBinding in task.InputBindings)
            {
                if (inputBinding.Gesture.Action.Equals(gesture.Action))
                    return true;
            }

            return false;
        }

        private static bool DoGestureMatch(InputGesture bindingGesture, InputGesture generated)
        {
            if (bindingGesture.Action == generated.Action)
            {
                // Gestures that are not keyboard gestures match on Action alone.
                KeyboardGesture keyGesture = bindingGesture as KeyboardGesture;
                if (keyGesture != null)
                {
                    KeyboardGesture keyGestureGenerated = generated as KeyboardGesture;
                    if (keyGestureGenerated != null)
                    {
                        // An unspecified binding key acts as a wildcard, but modifiers must match
                        // exactly. Example: a binding with no key and Ctrl matches Ctrl+A and
                        // Ctrl+B, but not Ctrl+Shift+A.
                        return
                            (keyGesture.Key == keyGestureGenerated.Key || !keyGesture.KeySpecified) &&
                            (keyGesture.Modifiers == keyGestureGenerated.Modifiers);
                    }
                }

                // Reached when either gesture is not a keyboard gesture; the action alone then
                // decides.
                return true;
            }

            return false;
        }

        #endregion
    }
}
