namespace Infragistics.Controls.Editors
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media.Animation;

    /// <summary>
    /// Defines XamWebNumericEditor command.
    /// </summary>
    public abstract class XamNumericEditorCommandBase : Infragistics.CommandBase
    {
        /// <summary>
        /// Executes the command provided as parameter for target XamWebNumericEditor.
        /// </summary>
        /// <param name="xamWebNumericEditor">Command target.</param>
        protected abstract void ExecuteCommand(XamNumericEditor xamWebNumericEditor);

        /// <summary>
        /// Checks if the specified command can be executed on the target XamWebNumericEditor.
        /// </summary>
        /// <param name="xamWebNumericEditor">Command target.</param>
        /// <returns>True if the command can be executed, otherwise False.</returns>
        protected abstract bool CanExecuteCommand(XamNumericEditor xamWebNumericEditor);

        /// <summary>
        /// Determines whether the command can execute in its current state.
        /// </summary>
        /// <param name="parameter">Data used by the command. If the command does not require data to be passed, this object can be set to a null reference</param>
        /// <returns>True if this command can be executed; otherwise false</returns>
        public override bool CanExecute(object parameter)
        {
            XamNumericEditor receiver = parameter as XamNumericEditor;
            if (receiver != null)
            {
                return CanExecuteCommand(receiver);
            }
            return base.CanExecute(parameter);
        }

        /// <summary>
        /// Executes the command on the specified parameter for the current command source target.
        /// </summary>
        /// <param name="parameter">Parameter hosting the Command Source target and related CommandParameter.</param>
        public override void Execute(object parameter)
        {
            // Handled is set only after an editor was actually changed. The base Execute still
            // runs in both cases.
            XamNumericEditor receiver = parameter as XamNumericEditor;
            if (receiver != null)
            {
                ExecuteCommand(receiver);
                this.CommandSource.Handled = true;
            }
            base.Execute(parameter);
        }
    }

    /// <summary>
    /// Defines implementation for Increase command.
    /// </summary>
    public class IncreaseCommand : XamNumericEditorCommandBase
    {
        /// <summary>
        /// Executes the command provided as parameter for target XamWebNumericEditor.
        /// </summary>
        /// <param name="xamWebNumericEditor">Command target.</param>
        protected override void ExecuteCommand(XamNumericEditor xamWebNumericEditor)
        {
            xamWebNumericEditor.IncreaseValue();
        }

        /// <summary>
        /// Checks if the Increase command can be executed on the target XamWebNumericEditor.
        /// </summary>
        /// <param name="xamWebNumericEditor">Command target.</param>
        /// <returns>True if the Increase command can be executed, otherwise False.</returns>
        protected override bool CanExecuteCommand(XamNumericEditor xamWebNumericEditor)
        {
            // Disabled when there is no value, or when one full step would pass Maximum. Example:
            // value 9, increment 2, maximum 10 gives 11 > 10, so the command is off. The value is
            // converted with the invariant culture.
            return xamWebNumericEditor.Value != null &&
                Convert.ToDouble(xamWebNumericEditor.Value, System.Globalization.CultureInfo.InvariantCulture) + xamWebNumericEditor.Increment<= xamWebNumericEditor.Maximum;
        }
    }

    /// <summary>
    /// Defines implementation for the Decrease command.
    /// </summary>
    public class DecreaseCommand : XamNumericEditorCommandBase
    {
        /// <summary>
        /// Executes the command provided as parameter for target XamWebNumericEditor.
        /// </summary>
        /// <param name="xamWebNumericEditor">Command target.</param>
        protected override void ExecuteCommand(XamNumericEditor xamWebNumericEditor)
        {
            xamWebNumericEditor.DecreaseValue();
        }

        /// <summary>
        /// Checks if the Decrease command can be executed on the target XamWebNumericEditor.
        /// </summary>
        /// <param name="xamWebNumericEditor">Command target.</param>
        /// <returns>True if the Decrease command can be executed, otherwise False.</returns>
        protected override bool CanExecuteCommand(XamNumericEditor xamWebNumericEditor)
        {
            // Mirrors Increase. Example: value 1, increment 2, minimum 0 gives -1 < 0, so the
            // command is off. A null value also disables it.
            return xamWebNumericEditor.Value != null &&
                Convert.ToDouble(xamWebNumericEditor.Value, System.Globalization.CultureInfo.InvariantCulture) - xamWebNumericEditor.Increment >= xamWebNumericEditor.Minimum;
        }
    }
}
