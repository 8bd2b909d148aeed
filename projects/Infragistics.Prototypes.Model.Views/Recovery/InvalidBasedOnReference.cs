using Infragistics.Prototypes.Model.Views.Interactions;

namespace Infragistics.Prototypes.Model.Views.Recovery
{
    /// <summary>
    /// Represets an error caused by an invalid reference to a scene via the <see cref="Scene.BasedOn"/> property.
    /// </summary>
    public class InvalidBasedOnReference : ErrorDescription
    {
        /// <summary>
        /// The message text reuses the parent-reference wording with the scene title and the
        /// missing id.
        /// </summary>
        public InvalidBasedOnReference(Scene sourceScene, string referenceId)
            : base(ErrorKind.InvalidBasedOnReference, SR.ErrorDescriptionInvalidParentReference(sourceScene.Title, referenceId))
        {
            SourceScene = sourceScene;
            ReferenceId = referenceId;
        }

        /// <summary>
        /// The scene holding the unresolved based-on id; the id is kept as given, since no scene
        /// matches it.
        /// </summary>
        public Scene SourceScene { get; private set; }
        public string ReferenceId { get; private set; }
    }
}
