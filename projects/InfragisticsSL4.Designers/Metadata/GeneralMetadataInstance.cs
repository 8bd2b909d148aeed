/*
 * Builds designer-wide settings from the general attribute list: each context-menu renderer
 * attribute's BaseType is resolved through the container services and the result is kept as the
 * renderer, while other attributes are ignored.
 */
using System.Collections.Generic;
using Infragistics.Designers.Features;
using Infragistics.Designers.Services;

namespace Infragistics.Designers.Metadata
{
    /// <summary>
    /// Metadata applied to designer as a whole.
    /// </summary>
    public class GeneralMetadataInstance
    {
        internal GeneralMetadataInstance(IEnumerable<DesignerAttribute> attributes, IContainerServices containerServices)
        {
            foreach (var attribute in attributes)
            {
                var contextMenuRendererAttribute = attribute as ContextMenuRendererAttribute;
                if (contextMenuRendererAttribute != null)
                {
                    // With several renderer attributes, each one overwrites the previous, so the
                    // last wins; with none, the property stays null.
                    ContextMenuRenderer = (IContextMenuRenderer)containerServices.GetExportedValue(contextMenuRendererAttribute.BaseType);
                }
                
            }
        }
        public IContextMenuRenderer ContextMenuRenderer { get; private set; }
    }
}
