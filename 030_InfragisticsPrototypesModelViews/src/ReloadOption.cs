namespace Infragistics.Prototypes.Model.Views.Interactions
{
    /// <summary>
    /// Describedd which part of the scene to reload when transitioning to the scene.
    /// </summary>
    public enum ReloadOption
    {
        /// <summary>
        /// Do not reload any objects and simply applay the operations.
        /// </summary>
        None = 0,

        /// <summary>
        /// Reload the in the current key frameInstance and apply the operations.
        /// </summary>
        KeyFrame = 1,

        /// <summary>
        /// Reload the entire scene for the new scene instance and apply the operations.
        /// </summary>
        Scene = 2,

        /// <summary>
        /// Reload the entire scene and key frame for the transition.
        /// </summary>
        All = 3
    }
}
