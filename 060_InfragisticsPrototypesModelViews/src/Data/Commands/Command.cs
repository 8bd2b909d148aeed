/*
 * Base type for view commands that run when a data event fires. Invoke borrows a pooled execute
 * context, fills it, hands it to the subclass's Execute and returns the context to the pool.
 * Condition matching lets only conditional commands narrow which commands match.
 */
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    using System;
    using System.Windows;
    using DataObject = Infragistics.Models.Data.DataObject;
    using System.CodeDom.Compiler;
    using Infragistics.Models.Data;
    using Infragistics.Models.Data.Serialization;

    /// <summary>
    /// The base class for all view commands.
    /// </summary>
    public abstract partial class Command : ViewElement, IDataEventCommand
    {
        public abstract void Visit<T>(ICommandVisitor<T> visitor, T arg);
        public abstract bool Execute(CommandExecuteContext context);
        public abstract bool Matches(Command command);

        bool IDataEventCommand.Invoke(DataEvent dataEvent, DataObject source, object args)
        {
            // The context comes from the pool, so it is reset before it is released and keeps no
            // references to this run.
            var context = DataPool.Get<CommandExecuteContext>();
            context.Prepare(dataEvent, this, source, args);

            var result = this.Execute(context);

            context.Reset();
            DataPool.Release(context);

            return result;
        }

        public virtual bool MatchesCondition(CommandCondition condition)
        {
            // The base type matches only when there is no condition.
            return condition == null;
        }

        public virtual bool MatchesCondition(Command command)
        {
            var conditional = command as ConditionalCommand;

            // Any command that is not conditional matches; a conditional one is checked against
            // its Condition.
            return conditional == null || this.MatchesCondition(conditional.Condition);
        }

        partial void OnInitialized()
        {
            // Ticks 0 is the same as DateTime.MinValue, which is also the Created property's
            // default.
            this.Created = new DateTime(0);
        }
    }
}
