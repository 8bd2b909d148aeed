using System;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// The work behind <see cref="DataObjectProxy{T}"/>: reading and writing the target, and the
    /// links between proxies that carry modifications up to the proxies holding them.
    /// </summary>
    internal static class DataProxyImpl
    {
        /// <summary>
        /// A proxy made for a new value is a change to the original model; it is cached here
        /// because DataProxyMapper.GetProxy did not create it.
        /// </summary>
        public static void Initialize<T>(DataObjectProxy<T> proxy, DataProxyType type, Boolean newValue)
        {
            if (newValue)
            {
                proxy.MarkModified();
                DataProxyMapper.RegisterProxyInCache(proxy, type);
            }
        }

        public static void MarkParentsModified(DataProxyReference[] parents)
        {
            if (parents == null)
                return;

            for (int i = 0; i < parents.Length; i++)
                parents[i].Proxy.MarkProxyPropertyModified(parents[i].Property);
        }

        /// <summary>
        /// A proxy is never its own parent, and each link is kept once.
        /// </summary>
        public static Boolean RegisterParentProxy(IDataProxy parent, DataProperty parentProperty, IDataProxy proxy, ref DataProxyReference[] parents)
        {
            if (parent == proxy || IndexOf(parents, parent, parentProperty) >= 0)
                return false;

            Add(ref parents, new DataProxyReference(parent, parentProperty));
            return true;
        }

        public static void UnregisterParentProxy(IDataProxy parent, DataProperty parentProperty, ref DataProxyReference[] parents)
        {
            int index = IndexOf(parents, parent, parentProperty);
            if (index < 0)
                return;

            DataProxyReference[] array = new DataProxyReference[parents.Length - 1];
            Array.Copy(parents, array, index);
            Array.Copy(parents, index + 1, array, index, array.Length - index);
            parents = array.Length == 0 ? null : array;
        }

        /// <summary>
        /// Returns true the first time <paramref name="value"/> is read from <paramref name="property"/>;
        /// the value is then linked to <paramref name="proxy"/> so its modifications reach it.
        /// </summary>
        public static Boolean RegisterGetProxyFromProperty(IDataProxy value, DataProperty property, IDataProxy proxy, ref DataProxyReference[] values)
        {
            if (IndexOf(values, value, property) >= 0)
                return false;

            Add(ref values, new DataProxyReference(value, property));
            value.RegisterParentProxy(proxy, property);
            return true;
        }

        /// <summary>
        /// A change inside a property's value is a change of the proxy holding it, and whatever
        /// reads that property is updated.
        /// </summary>
        public static void MarkProxyPropertyModified<T>(DataObjectProxy<T> proxy, DataProperty property)
        {
            proxy.MarkModified();
            proxy.UpdateDependencies(property.Name);
        }

        public static Object GetValue<T>(DataObjectProxy<T> proxy, DataProxyProperty<T> property)
        {
            return property.GetTargetValue(proxy.Target);
        }

        public static void SetValue<T>(DataObjectProxy<T> proxy, DataProxyProperty<T> property, Object value)
        {
            Object oldValue = property.GetTargetValue(proxy.Target);
            if (Equals(oldValue, value))
                return;

            proxy.ModifyProxyTarget<Object>(property, value);
            proxy.MarkModified();
            proxy.NotifyPropertyChanged(property, oldValue, value);
        }

        public static Object GetValue<T>(DataObjectProxy<T> proxy, IDataProxyReferenceProperty<T> property)
        {
            IDataProxy value = property.GetProxy(proxy.Target);
            if (value != null)
                ((IDataProxy)proxy).RegisterGetProxyFromProperty(value, (DataProperty)property);

            return value;
        }

        /// <summary>
        /// The value is a proxy, or null; its target is what is stored in the proxy's target.
        /// </summary>
        public static void SetValue<T>(DataObjectProxy<T> proxy, IDataProxyReferenceProperty<T> property, Object value)
        {
            IDataProxy oldValue = property.GetProxy(proxy.Target);
            IDataProxy newValue = (IDataProxy)value;
            if (oldValue == newValue)
                return;

            // The old value's changes no longer concern this proxy.
            if (oldValue != null)
                oldValue.UnregisterParentProxy(proxy, (DataProperty)property);

            proxy.ModifyProxyTarget<Object>(property, newValue == null ? null : newValue.TargetObject);
            proxy.MarkModified();
            proxy.NotifyPropertyChanged((DataProperty)property, oldValue, newValue);
        }

        public static Object GetValue<T>(DataObjectProxy<T> proxy, IDataProxyExtensionProperty property)
        {
            return property.GetExtensionValue(proxy.TargetObject);
        }

        /// <summary>
        /// The value is kept beside the target, so the proxy is not marked modified.
        /// </summary>
        public static void SetValue<T>(DataObjectProxy<T> proxy, IDataProxyExtensionProperty property, Object value)
        {
            Object oldValue = property.GetExtensionValue(proxy.TargetObject);
            property.SetExtensionValue(proxy.TargetObject, value);
            proxy.NotifyPropertyChanged((DataProperty)property, oldValue, value);
        }

        private static int IndexOf(DataProxyReference[] references, IDataProxy proxy, DataProperty property)
        {
            if (references != null)
            {
                for (int i = 0; i < references.Length; i++)
                {
                    if (references[i].Proxy == proxy && references[i].Property == property)
                        return i;
                }
            }

            return -1;
        }

        private static void Add(ref DataProxyReference[] references, DataProxyReference reference)
        {
            int count = references == null ? 0 : references.Length;
            Array.Resize(ref references, count + 1);
            references[count] = reference;
        }
    }
}
