namespace Infragistics.Prototypes.Updater
{
    /// <summary>
    /// The kind of update experience shown to the user.
    /// </summary>
    public enum UpdateExperience
    {
        /// <summary>
        /// Normal is the default value of this enum.
        /// </summary>
        Normal,
        UpdateToV2,
    }
}
