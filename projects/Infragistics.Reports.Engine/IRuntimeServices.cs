namespace Infragistics.Reports.Engine
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The providers that the report's own assembly exports (report URI resolvers, runtime data sources).
    /// </summary>
    internal interface IRuntimeServices : IEngineService, IDisposable
    {
        IEnumerable<Lazy<T, TM>> ResolveAll<T, TM>();
    }
}
