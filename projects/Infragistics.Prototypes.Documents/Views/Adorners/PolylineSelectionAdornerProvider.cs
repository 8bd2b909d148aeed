/*
 * Pooled selection-adorner provider under the explicit-selection policy. Its CreatePooledAdorner
 * factory returns a PolylineSelectionAdorner built with the provider's services and a reference
 * back to this provider.
 */
using Infragistics.Designers;
using Infragistics.Designers.Features;
using Infragistics.Models.Data;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;
using Infragistics.Prototypes.Documents.Views.Services;

namespace Infragistics.Prototypes.Documents.Views.Adorners
{
    [UsesItemPolicy(typeof(ExplicitSelectionPolicy))]
    public class PolylineSelectionAdornerProvider : ReusableAdornerProvider<SelectionAdorner>
    {
        public PolylineSelectionAdornerProvider(ViewDesignerServices services) : base(services)
        {
        }

        protected sealed override SelectionAdorner CreatePooledAdorner()
        {
            return new PolylineSelectionAdorner(Services, this);
        }
    }
}
