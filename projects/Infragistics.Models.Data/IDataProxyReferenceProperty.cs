namespace Infragistics.Models.Data
{
    /// <summary>
    /// A property of a <see cref="DataObjectProxy{T}"/> whose value is an object of the target that
    /// is proxied in turn. Reading gives the proxy of that object; writing a proxy stores its target.
    /// </summary>
    /// <typeparam name="T">The target type of the owning proxy.</typeparam>
    public interface IDataProxyReferenceProperty<T> : IDataObjectProxyTargetModifier<T, object>
    {
        /// <summary>
        /// Gets the proxy of the object <paramref name="target"/> holds in this property, or <see langword="null"/>.
        /// </summary>
        IDataProxy GetProxy(T target);
    }
}
