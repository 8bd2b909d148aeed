using System;
using System.Reflection;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// The <see cref="DataType"/> of the proxies of a target type: its members are the properties
    /// a <see cref="DataObjectProxy{T}"/> exposes for the target.
    /// </summary>
    public class DataProxyType : DataType
    {
        private readonly Type _targetType;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataProxyType"/> class.
        /// </summary>
        /// <param name="ns">The namespace that contains this type.</param>
        /// <param name="name">The name of the type.</param>
        /// <param name="targetType">The type of the objects that are proxied.</param>
        /// <param name="loadMembersAction">Adds the proxy properties when the member collection is first created.</param>
        public DataProxyType(string ns, string name, Type targetType, Action<DataType, DataCollection<DataMember>> loadMembersAction)
            : base(ns, name, DataTypeKind.CompositeType, typeof(DataObjectProxy<>).MakeGenericType(targetType), typeof(DataObject),
                null, CreateNewProxy, loadMembersAction)
        {
            _targetType = targetType;
        }

        /// <summary>
        /// Gets a value indicating whether the proxied objects are values, whose proxies hold a copy.
        /// </summary>
        public bool IsProxyValueType
        {
            get { return _targetType.IsValueType; }
        }

        /// <summary>
        /// Creates a proxy of this type for an existing <paramref name="value"/>.
        /// </summary>
        public IDataProxy CreateProxy(object value)
        {
            return CreateProxy(value, false);
        }

        private IDataProxy CreateProxy(object value, bool newValue)
        {
            return (IDataProxy)Activator.CreateInstance(InstanceType, BindingFlags.Instance | BindingFlags.NonPublic, null,
                new object[] { this, value, newValue }, null);
        }

        /// <summary>
        /// CreateInstance makes a new target through its default constructor, and a proxy marked as new.
        /// </summary>
        private static object CreateNewProxy(DataType type)
        {
            DataProxyType proxyType = (DataProxyType)type;
            return proxyType.CreateProxy(Activator.CreateInstance(proxyType._targetType), true);
        }
    }
}
