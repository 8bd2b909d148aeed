using System;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// A data object that stands for a target object which is not a data object itself.
    /// Proxies form a tree: a proxy read from a property of another proxy reports its
    /// modifications up to that parent.
    /// </summary>
    public interface IDataProxy
    {
        /// <summary>
        /// Gets the target object that is being proxied.
        /// </summary>
        Object TargetObject { get; }

        /// <summary>
        /// Links this proxy to a parent proxy that holds it as the value of <paramref name="parentProperty"/>.
        /// </summary>
        /// <returns><see langword="true"/> if the link is new.</returns>
        Boolean RegisterParentProxy(IDataProxy parent, DataProperty parentProperty);

        /// <summary>
        /// Removes a link made by <see cref="RegisterParentProxy"/>.
        /// </summary>
        void UnregisterParentProxy(IDataProxy parent, DataProperty parentProperty);

        /// <summary>
        /// Records that <paramref name="value"/> was read from <paramref name="property"/> of this proxy.
        /// </summary>
        void RegisterGetProxyFromProperty(IDataProxy value, DataProperty property);

        /// <summary>
        /// Called by a child proxy read from <paramref name="property"/> when it has been modified.
        /// </summary>
        void MarkProxyPropertyModified(DataProperty property);
    }

    /// <summary>
    /// A proxy whose target has the type <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">The target type of the proxied object.</typeparam>
    public interface IDataProxy<T> : IDataProxy
    {
        /// <summary>
        /// Gets the typed instance of the proxy target.
        /// </summary>
        T Target { get; }
    }
}
