namespace Infragistics.Prototypes.Updater.Extensions
{
    /// <summary>
    /// The casing applied to a resource string.
    /// </summary>
    public enum ResXStyle
    {
        /// <summary>
        /// None is the default, and it leaves the resource string's casing unchanged.
        /// </summary>
        None,
        Uppercase,
        Lowercase,
    }
}
