using System;
using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Represents a command which request backwards navigation.
    /// </summary>
    public class CommandBack : Command
    {
        /// <summary>
        /// Provide string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Back";
        }

        /// <summary>
        /// Called to have the visitor visit this type
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="visitor"></param>
        /// <param name="arg"></param>
        public override void Visit<T>(ICommandVisitor<T> visitor, T arg)
        {
            visitor.Visit(this, arg);
        }

        /// <summary>
        /// Invoked the command in the current context
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override bool Execute(CommandExecuteContext context)
        {
            // get the current view host, and call the navigation commands
            ViewElement viewElement = (ViewElement)context.Source;

            // SceneManager gets the first chance to handle the back request. The view host is used
            // only when SceneManager.Back returns false.
            if (!SceneManager.Back(viewElement, this))
            {
                ViewHost viewHost = context.ViewHost;

                // Falling back needs a view host; without one the command throws instead of
                // silently doing nothing.
                if (viewHost == null)
                {
                    throw new ArgumentException(EX.ViewMustBeContainedInAViewHostToSupportNavigation);
                }

                viewHost.Back();
            }

            // The command always reports that it was handled once it gets this far.
            return true;
        }

        /// <summary>
        /// Called to determine if this command matches another command
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public override bool Matches(Command command)
        {
            CommandBack cmd = command as CommandBack;
            // Any two Back commands match, because they carry no state.
            return cmd != null;
        }

        /// <summary>
        /// Returns the definition of the type
        /// </summary>
        public override DataType GetDataType()
        {
            return DataTypeInstance;
        }

        /// <summary>
        /// Defines the <see cref="DataType"/> for the class.
        /// </summary>
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "CommandBack", DataTypeKind.Class,
            typeof(CommandBack), typeof(Command), null, t => new CommandBack(), null, null);
    }
}
