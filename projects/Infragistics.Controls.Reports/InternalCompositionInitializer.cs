namespace Infragistics.Controls.Reports
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition.Hosting;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// The assemblies in which the viewer looks for the MEF parts of its exporters (the PDF and Excel rendering surfaces
    /// and their item renderers).
    /// </summary>
    internal static class InternalCompositionInitializer
    {
        internal static readonly IList<Assembly> SystemAssemblies = new List<Assembly>();

        /// <summary>
        /// A catalog of the parts in the registered assemblies.
        /// </summary>
        internal static AggregateCatalog CreateCatalog()
        {
            return new AggregateCatalog(SystemAssemblies.Distinct().Select(assembly => new AssemblyCatalog(assembly)));
        }
    }
}
