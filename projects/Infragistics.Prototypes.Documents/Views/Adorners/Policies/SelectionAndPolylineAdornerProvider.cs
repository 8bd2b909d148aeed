/*
 * Combines the view selection adorner provider and the polyline edition adorner provider into one
 * AggregatedAdornerProvider, passing both, along with the designer services, to the base.
 */
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Adorners.Policies;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Policies
{
    public class SelectionAndPolylineAdornerProvider : AggregatedAdornerProvider
    {
        public SelectionAndPolylineAdornerProvider(DesignerServices services, ViewSelectionAdornerProvider selection, PolylineEditionAdornerProvider polylineEdition)
            : base(services, selection, polylineEdition)
        {
        }
    }
}
