using System;

namespace Infragistics.Models.Data
{
    /// <summary>
    /// Arguments of the event raised when a proxy value is first read from a property of a proxy.
    /// </summary>
    public class DataProxyPropertyGetEventArgs : EventArgs
    {
        public DataProxyPropertyGetEventArgs(IDataProxy proxy, DataProperty property, IDataProxy value)
        {
            Proxy = proxy;
            Property = property;
            Value = value;
        }

        /// <summary>
        /// Gets the proxy whose property was read.
        /// </summary>
        public IDataProxy Proxy { get; private set; }

        /// <summary>
        /// Gets the property that was read.
        /// </summary>
        public DataProperty Property { get; private set; }

        /// <summary>
        /// Gets the proxy read from the property.
        /// </summary>
        public IDataProxy Value { get; private set; }
    }
}
