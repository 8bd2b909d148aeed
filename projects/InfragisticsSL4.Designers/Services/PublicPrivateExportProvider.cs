/*
 * Exposes private-container exports through a separate provider, but only for contracts on the
 * ContainerManager's private-public type list.
 */
namespace Infragistics.Designers.Services
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition.Hosting;
    using System.ComponentModel.Composition.Primitives;

    internal class PublicPrivateExportProvider : ExportProvider
    {
        ContainerManager _container;

        internal PublicPrivateExportProvider(ContainerManager container)
        {
            _container = container;
        }

        protected override IEnumerable<Export> GetExportsCore(ImportDefinition definition, AtomicComposition atomicComposition)
        {
            // Any other contract gets an empty list, so the private exports stay hidden from it.
            if (this._container.IsTypeOnPrivatePublicTypeList(definition.ContractName))
            {
                return this._container.PrivateContainer.GetExports(definition, atomicComposition);
            }

            return new List<Export>();
        }
    }
}
