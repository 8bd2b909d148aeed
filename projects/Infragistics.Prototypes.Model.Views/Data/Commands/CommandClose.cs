using Infragistics.Models.Data;
using Infragistics.Models.Data.Serialization;
using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Data.Commands
{
    /// <summary>
    /// Represents a command which request to close the isntance.
    /// </summary>
    public class CommandClose : Command
    {
        /// <summary>
        /// Provide string representation
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "Close";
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

            // SceneManager.Close's return value is ignored, so the command always reports that it
            // was handled.
            SceneManager.Close(viewElement, this);

            return true;
        }

        /// <summary>
        /// Called to determine if this command matches another command
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public override bool Matches(Command command)
        {
            CommandClose cmd = command as CommandClose;
            // Any two Close commands match, because they carry no state.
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
        public static readonly DataType DataTypeInstance = new DataType("Infragistics.Prototypes.Model.Views.Data.Commands", "CommandClose", DataTypeKind.Class,
            typeof(CommandClose), typeof(Command), null, t => new CommandClose(), null, null);
    }
}
