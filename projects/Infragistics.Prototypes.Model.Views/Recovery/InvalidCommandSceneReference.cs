using Infragistics.Prototypes.Model.Views.Data.Commands;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    /// <summary>
    /// Represents an error caused by an invalid reference to a scene by a specified command.
    /// </summary>
    public class InvalidCommandSceneReference : ErrorDescription
    {
        /// <summary>
        /// The command still holding the id is kept so the report can point at the element that
        /// gets removed.
        /// </summary>
        public InvalidCommandSceneReference(Command command, string referenceId)
            : base(ErrorKind.InvalidReferenceFromCommand, SR.ErrorDescriptionInvalidCommandTarget)
        {
            Command = command;
            ReferenceId = referenceId;
        }

        public Command Command { get; private set; }
        /// <summary>
        /// Either an id matching no scene, or the id of a scene removed in the same fix.
        /// </summary>
        public string ReferenceId { get; private set; }
    }
}
