/*
 * Holds no execution logic of its own. CanExecute and Execute treat the parameter as GestureData,
 * ask that gesture's active tool for the bindings to this command, and pass the work to them.
 * Tool.GetToolCommandBindings gathers the bindings from the focused task, adorner tasks,
 * single-selection tasks, model tasks and the tool's applicable tasks, in that order, and skips
 * duplicates.
 */
using System;
using Infragistics.Designers.Input;
using ICommand = System.Windows.Input.ICommand;

namespace Infragistics.Designers.Tools
{
    public class ToolCommand : ICommand
    {
        private readonly string _name;
        private EventHandler _commandCanExecuteChanged;

        public string Name
        {
            get { return _name ?? string.Empty; }
        }

        public object CustomParameters { get; set; }

        public ToolCommand() { }

        public ToolCommand(string commandName)
        {
            if (commandName == null)
            {
                throw new ArgumentNullException("commandName");
            }

            _name = commandName;
        }

        public bool CanExecute(object parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            GestureData gestureData = parameter as GestureData;
            return CanExecute(gestureData);
        }

        public void Execute(object parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            GestureData gestureData = parameter as GestureData;
            Execute(gestureData);
        }

        /// <summary>
        /// The parameterless constructor leaves _name null, so ToString falls back to the type name
        /// while Name reports an empty string.
        /// </summary>
        public override string ToString()
        {
            if (_name != null)
            {
                return _name;
            }

            return base.ToString();
        }

        bool CanExecute(GestureData gestureData)
        {
            var bindings = GetCommandBindings(gestureData);

            if (bindings != null)
            {
                // The loop returns on its first pass, so only the first binding decides. With
                // bindings [A, B], only A's OnCanExecute is asked, and an empty or missing list
                // gives false.
                foreach (ToolCommandBinding binding in bindings)
                {
                    var eventArgs = new CanExecuteToolEventArgs(this, gestureData);
                    return binding.OnCanExecute(this, eventArgs);
                }
            }

            return false;
        }

        void Execute(GestureData data)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            var bindings = GetCommandBindings(data);
            if (bindings != null)
            {
                ToolCommandBinding binding;
                for (int i = 0; i < bindings.Count; i++)
                {
                    binding = bindings[i];
                    // data.Handled is checked again before each binding, so a handler that marks
                    // the gesture handled makes later bindings run only if they set
                    // HandledCommandsToo. Each binding that runs gets its own event args.
                    if (!data.Handled || binding.HandledCommandsToo)
                    {
                        var eventArgs = new ExecutedToolEventArgs(this, data);
                        binding.OnExecute(this, eventArgs);
                    }
                }
            }
        }

        private System.Collections.Generic.List<ToolCommandBinding> GetCommandBindings(GestureData data)
        {
            var activeTool = data.ActiveTool;
            if (activeTool != null)
            {
                return activeTool.GetToolCommandBindings(this, data);
            }
            return null;
        }

        #region ICommand Members

        public event EventHandler CanExecuteChanged
        {
            add { _commandCanExecuteChanged += value; }
            remove { _commandCanExecuteChanged -= value; }
        }

        #endregion
    }
}
