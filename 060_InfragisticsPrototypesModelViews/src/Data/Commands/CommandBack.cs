/*
 * Navigates back from the source element. The scene manager is tried first, and the view host is
 * used only when the scene manager does not handle it.
 */
namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    using System;
    using Infragistics.Models.Data;

    public partial class CommandBack : Command
    {
        public override void Visit<T>(ICommandVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }

        public override bool Execute(CommandExecuteContext context)
        {
            var source = (ViewElement)context.Source;

            // When the scene manager returns false, the view host must exist; if it does not, an
            // ArgumentException is thrown.
            if (!Interactions.SceneManager.Back(source, this))
            {
                var viewHost = context.ViewHost;

                if (viewHost == null)
                    throw new ArgumentException(EX.ViewMustBeContainedInAViewHostToSupportNavigation);

                viewHost.Back();
            }

            return true;
        }

        public override bool Matches(Command command)
        {
            // Back has no settings, so any two Back commands match.
            return command is CommandBack;
        }
    }
}
