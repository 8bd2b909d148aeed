/*
 * Turns a type's attribute list into feature providers: each FeatureAttribute's
 * FeatureProviderType is resolved through the container services, cast to FeatureProvider and
 * sorted into the adorner and context-menu lists, while other attributes are skipped.
 */
using System.Collections.Generic;
using Infragistics.Designers.Features;
using Infragistics.Designers.Services;

namespace Infragistics.Designers.Metadata
{
    public class TypeMetadataInstance
    {
        internal TypeMetadataInstance(IEnumerable<DesignerAttribute> attributes, IContainerServices containerServices)
        {
            AdornerProviders = new List<AdornerProvider>();
            ContextMenuProviders = new List<ContextMenuProvider>();

            foreach (var attribute in attributes)
            {
                FeatureAttribute feature = attribute as FeatureAttribute;
                if (feature != null) 
                {
                    // The direct cast throws InvalidCastException if the resolved value is not a
                    // FeatureProvider; a null value passes the cast and is then dropped because
                    // both type tests in ProcessFeature fail.
                    ProcessFeature((FeatureProvider) containerServices.GetExportedValue(feature.FeatureProviderType));
                }
            }   

        }

        public IList<AdornerProvider> AdornerProviders { get; private set; }

        public IList<ContextMenuProvider> ContextMenuProviders { get; private set; }
        
        /// <summary>
        /// Providers that are neither kind are ignored.
        /// </summary>
        private void ProcessFeature(FeatureProvider feature)
        {
            var adornerProvider =  feature as AdornerProvider;
            if (adornerProvider != null)
                AdornerProviders.Add(adornerProvider);

            var contextMenuProvider = feature as ContextMenuProvider;
            if (contextMenuProvider != null)
                ContextMenuProviders.Add(contextMenuProvider);
        }

    }
}
