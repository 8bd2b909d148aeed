namespace Infragistics.Models.Data
{
    /// <summary>
    /// A link between proxies: the proxy at the other end, and the property through which they are joined.
    /// </summary>
    internal struct DataProxyReference
    {
        public readonly IDataProxy Proxy;
        public readonly DataProperty Property;

        public DataProxyReference(IDataProxy proxy, DataProperty property)
        {
            Proxy = proxy;
            Property = property;
        }
    }
}
