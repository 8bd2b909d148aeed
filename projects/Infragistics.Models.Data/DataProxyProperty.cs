using System;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// A property of a <see cref="DataObjectProxy{T}"/> read from and written to its target.
    /// </summary>
    /// <typeparam name="T">The target type of the proxied object.</typeparam>
    public class DataProxyProperty<T> : DataProperty, IDataObjectProxyTargetModifier<T, object>
    {
        private readonly Func<T, object> _getValue;
        private readonly Func<T, object, T> _setValue;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataProxyProperty{T}"/> class.
        /// </summary>
        /// <param name="ownerDataType">The proxy type this property is a member of.</param>
        /// <param name="name">The name of the property.</param>
        /// <param name="instanceType">The type of the property value.</param>
        /// <param name="getValue">Reads the value from the target.</param>
        /// <param name="setValue">Writes the value and returns the target: the same object for a class,
        /// the changed copy for a value type. <see langword="null"/> makes the property read only.</param>
        public DataProxyProperty(DataProxyType ownerDataType, string name, Type instanceType, Func<T, object> getValue, Func<T, object, T> setValue)
            : base(ownerDataType, name, instanceType, null, null, setValue == null ? DataPropertyFlags.ReadOnly : DataPropertyFlags.None)
        {
            _getValue = getValue;
            _setValue = setValue;
        }

        internal object GetTargetValue(T target)
        {
            return _getValue(target);
        }

        void IDataObjectProxyTargetModifier<T, object>.ModifyProxyTarget(ref T target, object value)
        {
            target = _setValue(target, value);
        }
    }
}
