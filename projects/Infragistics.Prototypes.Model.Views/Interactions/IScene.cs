namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Abstracts the scene definition.
    /// </summary>
    public interface IScene
    {
        /// <summary>
        /// Identifier of the scene. Navigation passes it to the scene manager when no state is
        /// given.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// Gets or sets the state group to which this scene belongs.
        /// </summary>
        string StateGroup { get; set; }


        /// <summary>
        /// Defines the element used as a reference point for all relative scene-aware
        /// lookup operations, such as finding a <see cref="KeyFrame"/> or looking up a
        /// relative <see cref="DataReference"/>.
        /// </summary>
        ViewElement Owner { get; }

    }
}
