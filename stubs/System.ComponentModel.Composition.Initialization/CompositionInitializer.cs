// Stands in for Silverlight's System.ComponentModel.Composition CompositionInitializer and Hosting.CompositionHost: one application-wide MEF container.
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;

namespace System.ComponentModel.Composition.Hosting
{
    public static class CompositionHost
    {
        internal static CompositionContainer Container;

        /// <summary>Sets up the application's container over the catalogs; only once per application.</summary>
        public static CompositionContainer Initialize(params ComposablePartCatalog[] catalogs)
        {
            if (Container != null) throw new InvalidOperationException("The composition host is already initialized.");
            Container = new CompositionContainer(new AggregateCatalog(catalogs));
            return Container;
        }
    }
}

namespace System.ComponentModel.Composition
{
    public static class CompositionInitializer
    {
        /// <summary>Fills the imports of an object from the application's container.</summary>
        public static void SatisfyImports(object attributedPart)
        {
            if (CompositionHost.Container == null) throw new InvalidOperationException("CompositionHost.Initialize has not been called.");
            CompositionHost.Container.SatisfyImportsOnce(attributedPart);
        }
    }
}
