using System;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// Provides the ability to obtain proxies to values of any type.
    /// </summary>
    public static class DataProxyMapper
    {
        /// <summary>
        /// Gets a proxy for the specified value.
        /// </summary>
        /// <typeparam name="T">The type of the value to proxy.</typeparam>
        /// <param name="value">The value to proxy.</param>
        /// <returns><Para>A data object proxy service for the <paramref name="value"/> object.</Para>
        /// <Para>If the given object does not require proxying, an instance of <see cref="IDataProxy{T}"/>
        /// referring to <paramref name="value"/> is returned as well.</Para></returns>
        public static IDataProxy<T> GetProxy<T>(T value)
        {
            return GetProxy(value, null);
        }

        /// <summary>
        /// Gets a proxy for the specified value.
        /// </summary>
        /// <typeparam name="T">The type of the value to proxy.</typeparam>
        /// <param name="value">The value to proxy.</param>
        /// <param name="proxyType">The proxy type for which a proxy should be obtained.</param>
        /// <returns><Para>A data object proxy service for the <paramref name="value"/> object.</Para>
        /// <Para>If the given object does not require proxying, an instance of <see cref="IDataProxy{T}"/>
        /// referring to <paramref name="value"/> is returned as well.</Para></returns>
        public static IDataProxy<T> GetProxy<T>(T value, DataProxyType proxyType)
        {
            // A null value has no proxy; null is returned instead of throwing.
            if (value == null)
            {
                return null;
            }
            // A single lock covers both cache lookup and proxy creation, so two threads cannot
            // build separate proxies for the same object.
            lock (_ProxyCache)
            {
                // Dependency objects keep their proxy in an attached property; other objects go
                // through the weak table, which does not keep the target alive.
                DependencyObject dependencyObject = value as DependencyObject;
                if (dependencyObject != null)
                {
                    Object cachedValue = dependencyObject.GetValue(ProxyCacheProperty);
                    if (cachedValue != null)
                    {
                        return (IDataProxy<T>)cachedValue;
                    }
                }
                else
                {
                    IDataProxy cachedProxy;
                    if (_ProxyCache.TryGetValue(value, out cachedProxy))
                    {
                        return (IDataProxy<T>)cachedProxy;
                    }
                }
                Type valueType = value.GetType();
                if (proxyType == null)
                {
                    // When no proxy type is given, it is looked up from the value's run-time type;
                    // a non-proxy data type leaves it null and leads to the exception below.
                    DataType dataType = DataTypeCatalog.GetProxyDataType(valueType);
                    proxyType = dataType as DataProxyType;
                }
                if (proxyType != null)
                {
                    // Value-type proxies are never cached, because a boxed copy has no stable
                    // identity to key on; each call builds a new proxy.
                    if (proxyType.IsProxyValueType)
                    {
                        // A proxy can only be built directly when the run-time type is exactly T;
                        // a derived run-time type is created by the proxy type instead.
                        if (valueType == typeof(T))
                        {
                            return new DataObjectProxy<T>(proxyType, value, false);
                        }
                        else
                        {
                            return (IDataProxy<T>)proxyType.CreateProxy(value);
                        }
                    }
                    else
                    {
                        IDataProxy newProxy = proxyType.CreateProxy(value);
                        // Reference proxies are cached, so later calls for the same object return
                        // this instance.
                        RegisterProxyInCache(newProxy, proxyType);
                        return (IDataProxy<T>)newProxy;
                    }
                }
                else
                {
                    throw new InvalidOperationException(SR.ValueDoesntNeedProxy(value.GetType().FullName));
                }
            }
        }

        /// <summary>
        /// Retrieves the original target object pointed to by the specified proxy object.
        /// </summary>
        /// <typeparam name="T">The target type of the proxied object.</typeparam>
        /// <param name="proxy">The proxy object for which to retrieve its target.</param>
        /// <returns>The target object of the specified proxy object.</returns>
        public static T GetTarget<T>(IDataProxy proxy)
        {
            // The cast throws if the target is not a T, and a null target of a value type T also
            // throws.
            return (T)proxy.TargetObject;
        }

        /// <summary>
        /// Retrieves the original target object pointed to by the specified proxy object.
        /// </summary>
        /// <typeparam name="T">The target type of the proxied object.</typeparam>
        /// <param name="proxy">The proxy object for which to retrieve its target.</param>
        /// <returns>The target object of the specified proxy object.</returns>
        public static T GetTarget<T>(IDataProxy<T> proxy)
        {
            return proxy.Target;
        }

        internal static void RegisterProxyInCache(IDataProxy value, DataProxyType proxyType)
        {
            // Checked again here because this method is internal and can be called without going
            // through GetProxy.
            if (!proxyType.IsProxyValueType)
            {
                Object targetObject = value.TargetObject;
                DependencyObject targetDependencyObject = targetObject as DependencyObject;
                if (targetDependencyObject != null)
                {
                    targetDependencyObject.SetValue(ProxyCacheProperty, value);
                }
                else
                {
                    // ConditionalWeakTable.Add throws if the target already has an entry, so this
                    // must only run for targets that are not yet cached.
                    _ProxyCache.Add(targetObject, value);
                }
            }
        }
        
        /// <summary>
        /// The property to map proxied objects to their proxies.
        /// </summary>
        public static readonly DependencyProperty ProxyCacheProperty = DependencyProperty.RegisterAttached("ProxyCache", typeof(Object), typeof(IDataProxy), null);

        /// <summary>
        /// Weak keys let a proxied object be collected once nothing else refers to it; the proxy is
        /// dropped together with it.
        /// </summary>
        private static readonly ConditionalWeakTable<Object, IDataProxy> _ProxyCache = new ConditionalWeakTable<object, IDataProxy>();
    }
}
