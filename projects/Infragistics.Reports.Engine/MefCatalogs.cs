namespace Infragistics.Reports.Engine
{
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;
    using System.Reflection;

    /// <summary>
    /// The MEF catalogs of the engine: its own assembly and the common reports library (the services and the control
    /// factories), the report's assembly (its providers), and the application's entry assembly.
    /// </summary>
    internal sealed class MefCatalogs : IMefCatalogs
    {
        public MefCatalogs(Assembly reportAssembly)
        {
            this.SystemCatalog = new AggregateCatalog(new AssemblyCatalog(typeof(MefCatalogs).Assembly), new AssemblyCatalog(typeof(Report).Assembly));
            this.ReportCatalog = reportAssembly == null ? (ComposablePartCatalog)new TypeCatalog() : new AssemblyCatalog(reportAssembly);
            var entryAssembly = Assembly.GetEntryAssembly();
            this.UserCatalog = entryAssembly == null ? (ComposablePartCatalog)new TypeCatalog() : new AssemblyCatalog(entryAssembly);
        }

        public ComposablePartCatalog SystemCatalog { get; private set; }

        public ComposablePartCatalog ReportCatalog { get; private set; }

        public ComposablePartCatalog UserCatalog { get; private set; }

        public void Dispose()
        {
            this.SystemCatalog.Dispose();
            this.ReportCatalog.Dispose();
            this.UserCatalog.Dispose();
        }
    }
}
