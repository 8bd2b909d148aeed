namespace Infragistics.Reports.Engine
{
    using System;
    using System.ComponentModel.Composition.Primitives;

    /// <summary>
    /// The MEF catalogs the engine composes from: its own parts, the report's assembly, and the application's.
    /// </summary>
    internal interface IMefCatalogs : IEngineService, IDisposable
    {
        ComposablePartCatalog SystemCatalog { get; }

        ComposablePartCatalog ReportCatalog { get; }

        ComposablePartCatalog UserCatalog { get; }
    }
}
