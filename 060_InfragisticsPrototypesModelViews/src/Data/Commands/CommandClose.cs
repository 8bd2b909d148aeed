/*
 * Closes through the scene manager, with the source element as the starting point, and always
 * reports success.
 */
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    using Infragistics.Models.Data;

    public partial class CommandClose : Command
    {
        public override void Visit<T>(ICommandVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }

        public override bool Execute(CommandExecuteContext context)
        {
            // A direct cast, so a source that is not a ViewElement throws here.
            var source = (ViewElement)context.Source;

            Interactions.SceneManager.Close(source, this);

            return true;
        }

        public override bool Matches(Command command)
        {
            return command is CommandClose;
        }
    }
}
