namespace Infragistics.Models.Data
{
    /// <summary>
    /// Changes the target of a <see cref="DataObjectProxy{T}"/>. The target is passed by reference,
    /// so the modifier can replace it, as it must when <typeparamref name="T"/> is a value type.
    /// </summary>
    /// <typeparam name="T">The target type of the proxied object.</typeparam>
    /// <typeparam name="TValue">The type of the value written into the target.</typeparam>
    public interface IDataObjectProxyTargetModifier<T, in TValue>
    {
        /// <summary>
        /// Writes <paramref name="value"/> into <paramref name="target"/>.
        /// </summary>
        void ModifyProxyTarget(ref T target, TValue value);
    }
}
