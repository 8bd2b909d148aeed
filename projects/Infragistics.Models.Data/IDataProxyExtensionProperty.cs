namespace Infragistics.Models.Data
{
    /// <summary>
    /// A property of a proxy whose value is kept beside the target object rather than in it, so
    /// setting it does not modify the target.
    /// </summary>
    public interface IDataProxyExtensionProperty
    {
        /// <summary>
        /// Gets the value kept for <paramref name="target"/>.
        /// </summary>
        object GetExtensionValue(object target);

        /// <summary>
        /// Sets the value kept for <paramref name="target"/>.
        /// </summary>
        void SetExtensionValue(object target, object value);
    }
}
