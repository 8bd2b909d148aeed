namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
	/// <summary>
	/// Provided an implementation of <see cref="ICommandVisitor{TArg}"/> and descents from it to pass control when visiting subcommands.
	/// </summary>
	/// <remarks>
	/// This class can be descended from and its virtual methods overriden to provide custom visiting operations. 
	/// Usually all methods should call the <see cref="ICommandVisitor{TArg}"/> interface methods on all subcommands.
	/// </remarks>
	public abstract class CommandVisitor<TArg> : ICommandVisitor<TArg>
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CommandVisitor{TArg}"/> class.
		/// </summary>
		protected CommandVisitor()
		{
		}
		#endregion // Constructor

		#region Visit

		/// <summary>
		/// Visits the specified <see cref="CommandApply"/>.
		/// </summary>
		/// <param name="command">The command to visit.</param>
		/// <param name="arg">The visiting argument.</param>
		public virtual void Visit(CommandApply command, TArg arg)
		{
		}

		/// <summary>
		/// Visits the specified <see cref="CommandNavigate"/>.
		/// </summary>
		/// <param name="command">The command to visit.</param>
		/// <param name="arg">The visiting argument.</param>
		public virtual void Visit(CommandNavigate command, TArg arg)
		{
		}

		/// <summary>
		/// Visits the specified <see cref="CommandNext"/>.
		/// </summary>
		/// <param name="command">The command to visit.</param>
		/// <param name="arg">The visiting argument.</param>
		public virtual void Visit(CommandNext command, TArg arg)
		{
		}

		/// <summary>
		/// Visits the specified <see cref="CommandSwitchTo"/>.
		/// </summary>
		/// <param name="command">The command to visit.</param>
		/// <param name="arg">The visiting argument.</param>
		public virtual void Visit(CommandSwitchTo command, TArg arg)
		{
		}

        /// <summary>
        /// Visits the specified <see cref="CommandRevert"/>.
        /// </summary>
        /// <param name="command">The command to visit.</param>
        /// <param name="arg">The visiting argument.</param>
        public virtual void Visit(CommandRevert command, TArg arg)
        {
        }

		/// <summary>
		/// Visits the specified <see cref="CommandGoTo"/>.
		/// </summary>
		/// <param name="command">The command to visit.</param>
		/// <param name="arg">The visiting argument.</param>
		public virtual void Visit(CommandGoTo command, TArg arg)
		{
		}

		/// <summary>
		/// Visits the specified <see cref="CommandOpenUrl"/>.
		/// </summary>
		/// <param name="command">The command to visit.</param>
		/// <param name="arg">The visiting argument.</param>
		public virtual void Visit(CommandOpenUrl command, TArg arg)
		{
		}

		/// <summary>
		/// Visits the specified <see cref="CommandBack"/>.
		/// </summary>
		/// <param name="command">The command to visit.</param>
		/// <param name="arg">The visiting argument.</param>
		public virtual void Visit(CommandBack command, TArg arg)
		{
		}

		/// <summary>
		/// Visits the specified <see cref="CommandClose"/>.
		/// </summary>
		/// <param name="command">The command to visit.</param>
		/// <param name="arg">The visiting argument.</param>
		public virtual void Visit(CommandClose command, TArg arg)
		{
		}

		/// <summary>
		/// Visits the specified <see cref="ConditionalCommand"/>.
		/// </summary>
		/// <param name="command">The command to visit.</param>
		/// <param name="arg">The visiting argument.</param>
		/// <remarks>
		/// This desendant implementation visits the subcommands.
		/// </remarks>
		public virtual void Visit(ConditionalCommand command, TArg arg)
		{
			// The condition is visited before the inner command. Overrides that keep the walk
			// should keep this order. Both must be non-null, because neither call is guarded.
			command.Condition.Visit(this, arg);
			// A nested ConditionalCommand dispatches back here, so chains of conditions are walked
			// recursively.
			command.Command.Visit(this, arg);
		}

		/// <summary>
		/// Visits the specified <see cref="CommandCondition"/>.
		/// </summary>
		/// <param name="condition">The condition to visit.</param>
		/// <param name="arg">The visiting argument.</param>
		public virtual void Visit(CommandCondition condition, TArg arg)
		{
		}
		#endregion // Visit
	}
}
