using System;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// Provides support for proxied versions of data objects.
    /// </summary>
    /// <typeparam name="T">The target type of the proxied object.</typeparam>
    public class DataObjectProxy<T> : DataObject, IDataProxy<T>
    {
        /// <summary>
        /// Returned from GetDataType, so every property lookup on this object uses the proxy type's
        /// definition.
        /// </summary>
        private readonly DataProxyType _type;
        /// <summary>
        /// Proxies that hold this one as a property value; modifications are passed up to them.
        /// </summary>
        private DataProxyReference[] _proxyParents;
        /// <summary>
        /// Proxies already read from this object's properties, used to report each property's first
        /// read only once.
        /// </summary>
        private DataProxyReference[] _proxyPropertyValues;
        private Boolean _isModified;
        /// <summary>
        /// Not readonly, because ModifyProxyTarget can replace the target by reference, which
        /// matters when T is a value type.
        /// </summary>
        private T _proxyTarget;

        /// <summary>
        /// Constructs awn instance of the <see cref="DataObjectProxy{T}"/> class.
        /// </summary>
        /// <param name="type">The type of the proxy. This usually derives from the type included in the
        /// <typeparamref name="T">target type</typeparamref>.</param>
        /// <param name="value">The target object this instance proxies.</param>
        /// <param name="newValue">A value indicating whether this proxy has been created for a new value that
        /// did not exist in the original model.</param>
        internal DataObjectProxy(DataProxyType type, T value, Boolean newValue)
        {
            // The fields are set before Initialize runs, so any work it does can already see the
            // target and the type.
            _type = type;
            _proxyTarget = value;
            DataProxyImpl.Initialize(this, type, newValue);
        }

        /// <summary>
        /// Gets the target object that is being proxied.
        /// </summary>
        /// <value><Para>The object that is the target of the proxy.</Para>
        /// <Para><see langword="null"/> if the proxy has been disposed of.</Para></value>
        public Object TargetObject { get { return _proxyTarget; } }

        /// <summary>
        /// Gets the typed instance of the proxy target.
        /// </summary>
        /// <value><Para>The object that is the target of the proxy, with the proxy target type.</Para>
        /// <Para><see langword="null"/> if the proxy has been disposed of.</Para></value>
        public T Target { get { return _proxyTarget; } }

        /// <summary>
        /// Gets a value indicating whether the value underlying this proxied object
        /// has been modified.
        /// </summary>
        /// <value><see langword="true"/> if the underlying value has been modified; otherwise, <see langword="false"/></value>
        public Boolean IsModified { get { return _isModified; } }

        /// <summary>
        /// Gets the <see cref="DataType"/> that applies to this data object.
        /// </summary>
        /// <returns>An instance of the <see cref="DataType"/> class or subclass that describes
        /// the properties that apply to an instance of this data object type.</returns>
        public override DataType GetDataType()
        {
            return _type;
        }

        /// <summary>
        /// Marks the proxied object as being modified.
        /// </summary>
        public void MarkModified()
        {
            // The guard stops the walk up to the parents once this proxy is already marked, so
            // shared or cyclic parent links are not visited again.
            if (!_isModified)
            {
                _isModified = true;
                DataProxyImpl.MarkParentsModified(_proxyParents);
            }
        }
        
        Boolean IDataProxy.RegisterParentProxy(IDataProxy parent, DataProperty parentProperty)
        {
            return DataProxyImpl.RegisterParentProxy(parent, parentProperty, this, ref _proxyParents);
        }

        void IDataProxy.UnregisterParentProxy(IDataProxy parent, DataProperty parentProperty)
        {
            DataProxyImpl.UnregisterParentProxy(parent, parentProperty, ref _proxyParents);
        }

        void IDataProxy.RegisterGetProxyFromProperty(IDataProxy value, DataProperty property)
        {
            // The event is raised only when the registration reports the value as new, which means
            // once per property value rather than on every read.
            if (DataProxyImpl.RegisterGetProxyFromProperty(value, property, this, ref _proxyPropertyValues) && ProxyPropertyFirstGet != null)
            {
                ProxyPropertyFirstGet(this, new DataProxyPropertyGetEventArgs(this, property, value));
            }
        }

        void IDataProxy.MarkProxyPropertyModified(DataProperty property)
        {
            DataProxyImpl.MarkProxyPropertyModified<T>(this, property);
        }

        internal void ModifyProxyTarget<TValue>(IDataObjectProxyTargetModifier<T, TValue> modifier, TValue value)
        {
            // The target is passed by reference so the modifier can replace it, for example a new
            // copy of a struct.
            modifier.ModifyProxyTarget(ref _proxyTarget, value);
        }
        
        protected override Object GetValue(DataProperty property, bool createDefaultInstance)
        {
            // Proxy properties are checked first, then reference and extension properties;
            // anything else is stored on the base data object.
            DataProxyProperty<T> proxyProperty = property as DataProxyProperty<T>;
            if (proxyProperty != null)
            {
                return DataProxyImpl.GetValue(this, proxyProperty);
            }
            IDataProxyReferenceProperty<T> referenceProperty = property as IDataProxyReferenceProperty<T>;
            if (referenceProperty != null)
            {
                return DataProxyImpl.GetValue(this, referenceProperty);
            }
            IDataProxyExtensionProperty extensionProperty = property as IDataProxyExtensionProperty;
            if (extensionProperty != null)
            {
                return DataProxyImpl.GetValue(this, extensionProperty);
            }
            return base.GetValue(property, createDefaultInstance);
        }

        protected override void SetValue(DataProperty property, object value)
        {
            // Uses the same dispatch order as GetValue, so a property is written through the same
            // path it is read from.
            DataProxyProperty<T> proxyProperty = property as DataProxyProperty<T>;
            if (proxyProperty != null)
            {
                DataProxyImpl.SetValue(this, proxyProperty, value);
                return;
            }
            IDataProxyReferenceProperty<T> referenceProperty = property as IDataProxyReferenceProperty<T>;
            if (referenceProperty != null)
            {
                DataProxyImpl.SetValue(this, referenceProperty, value);
                return;
            }
            IDataProxyExtensionProperty extensionProperty = property as IDataProxyExtensionProperty;
            if (extensionProperty != null)
            {
                DataProxyImpl.SetValue(this, extensionProperty, value);
                return;
            }
            base.SetValue(property, value);
        }

        /// <summary>
        /// Occurs when a property is accessed for the first time on a proxy object.
        /// </summary>
        public event EventHandler<DataProxyPropertyGetEventArgs> ProxyPropertyFirstGet;
    }
}
