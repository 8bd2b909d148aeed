using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    /// <summary>
    /// Represets an error caused by an invalid reference to a scene via the <see cref="Scene.ParentScene"/> property.
    /// </summary>
    public class InvalidParentReference : ErrorDescription
    {
        /// <summary>
        /// Raised when the parent id names no scene in the view; that scene is then removed.
        /// </summary>
        public InvalidParentReference(Scene sourceScene, string referenceId)
            : base(ErrorKind.InvalidParentReference, SR.ErrorDescriptionInvalidParentReference(sourceScene.Title, referenceId))
        {
            SourceScene = sourceScene;
            ReferenceId = referenceId;
        }

        /// <summary>
        /// The scene whose parent id failed to resolve, which is removed together with scenes based
        /// on it.
        /// </summary>
        public Scene SourceScene { get; private set; }
        public string ReferenceId { get; private set; }
    }
}
