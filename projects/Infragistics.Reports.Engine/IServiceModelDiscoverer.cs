namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Discovers the exported engine services of type <c>T</c>, with their export metadata.
    /// </summary>
    internal interface IServiceModelDiscoverer : IEngineService, IDisposable
    {
        void Initialize(IServiceModelManager serviceModel);

        IEnumerable<Lazy<T, IDictionary<String, Object>>> Discover<T>();
    }
}
