namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Provides an abstract base class for command visitor implementations.
    /// </summary>
    /// <typeparam name="TArg">The argument type of the visitor.</typeparam>
    public abstract class CommandVisitor<TArg> : ICommandVisitor<TArg>
    {
        /// <summary>
        /// Visits the specified command.
        /// </summary>
        /// <param name="command">The command to visit.</param>
        /// <param name="arg">The custom argument for the visit.</param>
        public virtual void Visit(CommandApply command, TArg arg)
        {
        }
        /// <summary>
        /// Visits the specified command.
        /// </summary>
        /// <param name="command">The command to visit.</param>
        /// <param name="arg">The custom argument for the visit.</param>
        public virtual void Visit(CommandNavigate command, TArg arg)
        {
        }
        /// <summary>
        /// Visits the specified command.
        /// </summary>
        /// <param name="command">The command to visit.</param>
        /// <param name="arg">The custom argument for the visit.</param>
        public virtual void Visit(CommandNext command, TArg arg)
        {
        }

        /// <summary>
        /// Visits the specified command.
        /// </summary>
        /// <param name="command">The command to visit.</param>
        /// <param name="arg">The custom argument for the visit.</param>
        public virtual void Visit(CommandSwitchTo command, TArg arg)
        {
        }

        /// <summary>
        /// Visits the specified command.
        /// </summary>
        /// <param name="command">The command to visit.</param>
        /// <param name="arg">The custom argument for the visit.</param>
        public virtual void Visit(CommandRevert command, TArg arg)
        {
        }

        /// <summary>
        /// Visits the specified command.
        /// </summary>
        /// <param name="command">The command to visit.</param>
        /// <param name="arg">The custom argument for the visit.</param>
        public virtual void Visit(CommandGoTo command, TArg arg)
        {
        }

        /// <summary>
        /// Visits the specified command.
        /// </summary>
        /// <param name="command">The command to visit.</param>
        /// <param name="arg">The custom argument for the visit.</param>
        public virtual void Visit(CommandOpenUrl command, TArg arg)
        {
        }

        /// <summary>
        /// Visits the specified command.
        /// </summary>
        /// <param name="command">The command to visit.</param>
        /// <param name="arg">The custom argument for the visit.</param>
        public virtual void Visit(CommandBack command, TArg arg)
        {
        }

        /// <summary>
        /// Visits the specified command.
        /// </summary>
        /// <param name="command">The command to visit.</param>
        /// <param name="arg">The custom argument for the visit.</param>
        public virtual void Visit(CommandClose command, TArg arg)
        {
        }

        /// <summary>
        /// Visits the specified command.
        /// </summary>
        /// <param name="command">The command to visit.</param>
        /// <param name="arg">The custom argument for the visit.</param>
        public virtual void Visit(ConditionalCommand command, TArg arg)
        {
            // The default visit goes into the condition first and then into the wrapped command,
            // while every other overload does nothing. An override that does not call the base
            // stops this traversal. Both Condition and Command must be set, because neither is
            // checked for null before it is visited.
            command.Condition.Visit(this, arg);
            command.Command.Visit(this, arg);
        }

        /// <summary>
        /// Visits the specified condition.
        /// </summary>
        /// <param name="condition">The condition to visit.</param>
        /// <param name="arg">The custom argument for the visit.</param>
        public virtual void Visit(CommandCondition condition, TArg arg)
        {
        }
    }
}
