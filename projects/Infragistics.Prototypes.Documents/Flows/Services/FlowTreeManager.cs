/*
 * Builds the data-object tree for flows by giving the base tree manager flow-specific parent and
 * bounds resolvers. ParentResolver makes a FlowItem's parent its Flow, and its position is its
 * index in Flow.Items. BoundsResolver measures steps by their view's thumbnail panel, connectors
 * by their own bounds rectangle, and any other object through the model view services.
 */
using Infragistics.Designers.Services;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Flows.Controls;
using Infragistics.Prototypes.Documents.Services;
using Infragistics.Prototypes.Model.Flows;
using System.Windows;

namespace Infragistics.Prototypes.Documents.Flows.Services
{
    public class FlowTreeManager : DataObjectTreeManager
    {
        public FlowTreeManager(INotifyChangesService notifyChangesService, IModelViewServices modelViewServices)
            : base(notifyChangesService, modelViewServices, new ParentResolver(), new BoundsResolver(modelViewServices))
        {
        }

        class BoundsResolver : IDataObjectBoundsResolver
        {
            private readonly IModelViewServices _services;

            public BoundsResolver(IModelViewServices services)
            {
                _services = services;
            }

            public Rect GetBounds(DataObject o)
            {
                Step step = o as Step;
                if (step == null)
                {
                    Connector ret = o as Connector;
                    if (ret != null)
                        return ret.GetBoundsRect().ToNative();

                    return _services.GetBounds(o);
                }

                // The step's view must be a FlowStep. Its bounds come from ThumbnailPanel rather
                // than from the whole view.
                FlowStep thumb = (FlowStep)_services.GetViewFor(step);
                return _services.GetBounds(thumb.ThumbnailPanel);
            }
        }

        class ParentResolver : IDataObjectParentResolver
        {
            public DataObject GetParent(DataObject o)
            {
                FlowItem flowItem = o as FlowItem;
                if (flowItem == null) { return null; }
                return flowItem.Flow;
            }

            public int GetPositionInParent(DataObject o)
            {
                Flow parent = GetParent(o) as Flow;
                // Returns -1 when the object is not a FlowItem or its Flow is null.
                if (parent == null) { return -1; }
                return parent.Items.IndexOf((FlowItem)o);
            }
        }
    }
}
