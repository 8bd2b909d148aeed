/*
 * Supplies pooled MarginAdorner instances for the items in ExplicitSelectionPolicy; each adorner
 * decides for itself whether to show.
 */
using Infragistics.Designers;
using Infragistics.Prototypes.Documents.Adorners;
using Infragistics.Prototypes.Documents.Policies;

namespace Infragistics.Prototypes.Documents.Views.Adorners.Bootstrap
{
    [UsesItemPolicy(typeof(ExplicitSelectionPolicy))]
    public class MarginAdornerProvider : ReusableAdornerProvider<MarginAdorner>
	{
        public MarginAdornerProvider(DesignerServices services) : base(services, 200)
        { }

        protected override MarginAdorner CreatePooledAdorner()
        {
            return new MarginAdorner(Services);
        }
    }
}
